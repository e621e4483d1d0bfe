// Стенд-ин пакетов Android.Content, Android.Content.PM и Android.Content.Res из Mono.Android.
using System;
using System.Collections.Generic;
using Android.Host;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string VibratorService = "vibrator";
        public const string ConnectivityService = "connectivity";
        public const string PowerService = "power";

        public virtual Context ApplicationContext => AndroidHost.Current?.Application ?? this;

        public Context BaseContext => this;

        public Res.Resources Resources { get; } = new Res.Resources();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                case VibratorService:
                    return new Vibrator();
                case ConnectivityService:
                    return new ConnectivityManager();
                case PowerService:
                    return new PowerManager();
            }
            return null;
        }

        /// <summary>
        /// The id is ignored and an empty list always comes back in this stub, whereas Android
        /// throws Resources.NotFoundException for an id that is not defined.
        /// </summary>
        public Res.ColorStateList GetColorStateList(int id)
        {
            return new Res.ColorStateList();
        }

        /// <summary>Приёмник получает broadcast только от отправителя с этим разрешением.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, string broadcastPermission, Handler scheduler)
        {
            AndroidHost.Current?.Register(this, receiver, filter, broadcastPermission);
            // The scheduler argument is ignored and null always comes back here, whereas Android
            // returns the sticky broadcast that matches the filter, if there is one.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            AndroidHost.Current?.Unregister(receiver);
        }
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        /// <summary>
        /// The action is dropped in this stub, whereas Android's Intent keeps it and gives it back
        /// through its Action property.
        /// </summary>
        public Intent(string action)
        {
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public bool HasExtra(string name)
        {
            return extras.ContainsKey(name);
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out var value) ? value : null;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        internal string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Permission { get; set; }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>Телефон: 1080 x 1920 пикселей при 420 dpi.</summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Xdpi = 420,
            Ydpi = 420
        };

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
    }
}
