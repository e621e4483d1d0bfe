// Стенд-ин пакета Android.Views из Mono.Android: дерево видов, окно, инфлейтер разметки.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Host;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Center = 17
    }

    [Flags]
    public enum SystemUiFlags
    {
        LowProfile = 1,
        HideNavigation = 2,
        Immersive = 2048,
        ImmersiveSticky = 4096
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        ViewStates visibility;
        bool enabled = true;

        public Context Context { get; }
        public int Id { get; set; }

        public ViewStates Visibility
        {
            get { return visibility; }
            set
            {
                CheckThread();
                visibility = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                CheckThread();
                enabled = value;
            }
        }

        public bool Selected { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        internal ViewGroup ParentGroup { get; set; }
        internal bool IsAttached { get; private set; }

        public event EventHandler Click;
        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public void SetBackgroundColor(Color color)
        {
        }

        public void SetBackgroundResource(int resid)
        {
            AppResources.NameOf("drawable", resid);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            // Id starts at 0 here and 0 is not refused, so FindViewById(0) returns the first view
            // whose Id was never set; in Android, ids start at NO_ID (-1) and findViewById(NO_ID)
            // returns null.
            if (Id == id)
                return this;
            foreach (var child in Children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal virtual IReadOnlyList<View> Children => Array.Empty<View>();

        /// <summary>Вид в окне меняют только из главного потока, как в Android (ViewRootImpl.checkThread).</summary>
        internal void CheckThread()
        {
            // The exception type here is Java.Lang.Exception, whereas Android throws
            // ViewRootImpl.CalledFromWrongThreadException with this message.
            if (IsAttached && AndroidHost.Current?.OnMainThread == false)
                throw new Java.Lang.Exception("Only the original thread that created a view hierarchy can touch its views.");
        }

        internal virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Что вид показывает: текст или состояние, для экрана хоста.</summary>
        internal virtual string Describe()
        {
            return "";
        }

        internal void DispatchAttached(bool attached)
        {
            IsAttached = attached;
            if (attached)
                ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
            foreach (var child in Children)
                child.DispatchAttached(attached);
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView)
            {
                AttachedView = attachedView;
            }

            public View AttachedView { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        internal override IReadOnlyList<View> Children => children.ToArray();

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public void AddView(View child)
        {
            if (child.ParentGroup != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            children.Add(child);
            if (IsAttached)
                child.DispatchAttached(true);
        }

        public void RemoveAllViews()
        {
            foreach (var child in children)
            {
                child.ParentGroup = null;
                child.DispatchAttached(false);
            }
            children.Clear();
        }

        /// <summary>Показан ли дочерний вид, когда показана сама группа.</summary>
        protected internal virtual bool IsChildShown(View child)
        {
            return true;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped in this stub, whereas Android keeps them in the params'
            /// Width and Height fields.
            /// </summary>
            public LayoutParams(int width, int height)
            {
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            DecorView = new Android.Widget.FrameLayout(context);
        }

        public View DecorView { get; }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Inflater.Inflate(context, resource);
            // When a root is given but attachToRoot is false, Android still sets layout params on
            // the inflated view from that root; this stub leaves them unset.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }
}
