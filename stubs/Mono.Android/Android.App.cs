// Стенд-ин пакета Android.App из Mono.Android: активити, диалог, атрибуты манифеста.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Application : Context
    {
    }

    public class Activity : Context
    {
        internal AndroidHost Host { get; set; }
        internal bool IsResumed { get; private set; }

        public Window Window { get; internal set; }

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
            IsResumed = true;
        }

        protected virtual void OnPause()
        {
            IsResumed = false;
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// The saved state is always null in this stub, so OnCreate never gets a restored Bundle.
        /// Android, by contrast, passes the state it saved before the activity was recreated.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformDestroy() => OnDestroy();

        public void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, decor, true);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public void RunOnUiThread(Action action)
        {
            Host.RunOnMainThread(action);
        }

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            // Finishing here pauses and destroys the activity, then ends the whole host, so any
            // later input throws. On Android, finish closes only this activity and also calls
            // onStop between pause and destroy.
            Host.Post(() => Host.EndActivity());
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        readonly Context context;
        readonly LinearLayout root;
        View view;
        readonly Dictionary<DialogButtonType, Button> buttons = new Dictionary<DialogButtonType, Button>();

        AlertDialog(Context context)
        {
            this.context = context;
            root = new LinearLayout(context);
        }

        internal View Root => root;

        /// <summary>
        /// This stub ignores the custom title and never shows it. On Android, this view replaces
        /// the dialog's title area.
        /// </summary>
        public void SetCustomTitle(View customTitleView)
        {
        }

        public void SetView(View view)
        {
            this.view = view;
        }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            AddButton(DialogButtonType.Positive, Android.Resource.Id.Button1, text, handler);
        }

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
            AddButton(DialogButtonType.Negative, Android.Resource.Id.Button2, text, handler);
        }

        void AddButton(DialogButtonType which, int id, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(context) { Id = id, Text = text };
            // Нажатие кнопки вызывает её обработчик с диалогом как отправителем, затем закрывает диалог
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)which));
                Dismiss();
            };
            buttons[which] = button;
        }

        public Button GetButton(int whichButton)
        {
            return buttons.TryGetValue((DialogButtonType)whichButton, out var button) ? button : null;
        }

        public View FindViewById(int id)
        {
            return root.FindViewById(id);
        }

        public void Show()
        {
            root.RemoveAllViews();
            if (view != null)
                root.AddView(view);
            foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative })
                if (buttons.TryGetValue(which, out var button))
                    root.AddView(button);
            AndroidHost.Current?.ShowDialog(this);
        }

        public void Dismiss()
        {
            AndroidHost.Current?.DismissDialog(this);
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;

            public Builder(Context context)
            {
                this.context = context;
            }

            public AlertDialog Create()
            {
                return new AlertDialog(context);
            }
        }
    }
}
