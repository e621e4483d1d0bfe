// Стенд-ин пакетов Android.OS, Android.Net, Android.Util и Android.Media из Mono.Android.
using System;
using Android.Content;
using Android.Host;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    /// <summary>Поток, в котором приёмник получает broadcast; здесь всегда главный.</summary>
    public class Handler : Java.Lang.Object
    {
    }

    public enum WakeLockFlags
    {
        ScreenBright = 10
    }

    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            // The level and flags are ignored here, whereas Android checks them and throws
            // IllegalArgumentException for a wake lock level it does not know.
            return new WakeLock(tag);
        }

        public class WakeLock : Java.Lang.Object
        {
            readonly string tag;
            bool referenceCounted = true;

            internal WakeLock(string tag)
            {
                this.tag = tag;
                AndroidHost.Current?.Track(this);
            }

            /// <summary>Счётчик захватов: блокировка держится, пока он больше нуля.</summary>
            public int Count { get; private set; }

            public bool IsHeld => Count > 0;

            /// <summary>Без счёта захватов блокировка просто держится или нет, и одно освобождение её снимает.</summary>
            public void SetReferenceCounted(bool value)
            {
                referenceCounted = value;
            }

            public void Acquire()
            {
                Count = referenceCounted ? Count + 1 : 1;
            }

            public void Release()
            {
                if (!referenceCounted)
                    Count = 0;
                else if (--Count < 0)
                    throw new Java.Lang.Exception("WakeLock under-locked " + tag);
            }
        }
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds)
        {
            AndroidHost.Current?.Report("vibrate: " + milliseconds + " ms");
        }
    }
}

namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>Активная сеть устройства; null, когда сети нет.</summary>
        public NetworkInfo ActiveNetworkInfo => AndroidHost.Current?.IsConnected == true ? new NetworkInfo { IsConnected = true } : null;
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    public static class Log
    {
        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine("E/" + tag + ": " + msg);
            // Always 0 in this stub, whereas Android's Log.e returns the number of bytes it wrote
            // to the log.
            return 0;
        }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        readonly string name;
        bool released;

        MediaPlayer(string name)
        {
            this.name = name;
        }

        public static MediaPlayer Create(Context context, int resid)
        {
            return new MediaPlayer(AppResources.NameOf("raw", resid));
        }

        /// <summary>Звук доигран; приходит в главный поток.</summary>
        public event EventHandler Completion;

        public void SetVolume(float leftVolume, float rightVolume)
        {
        }

        public void Start()
        {
            if (released)
                throw new Java.Lang.IllegalStateException("MediaPlayer released");
            AndroidHost.Current?.Report("sound: " + name);
            // Звук-заглушка беззвучен и короток: он доигран сразу
            AndroidHost.Current?.Post(() => Completion?.Invoke(this, EventArgs.Empty));
        }

        public void Release()
        {
            released = true;
        }
    }
}
