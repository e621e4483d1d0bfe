using Android.Runtime;
using Android.Views;
using System;

namespace Com.Jkb.Slidemenu
{
    /// <summary>
    /// Implementers define an action interface for an SlideMenu.
    /// </summary>
    [Register("com/jkb/slidemenu/SlideMenuAction", "", "Com.Jkb.Slidemenu.ISlideMenuActionInvoker")]
    public interface ISlideMenuAction : IJavaObject, IDisposable
    {
        /// <summary>
        /// Opens the left slide.
        /// </summary>
        [Register("openLeftSlide", "()V", "GetOpenLeftSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void OpenLeftSlide();

        /// <summary>
        /// Toggles the left slide.
        /// </summary>
        [Register("toggleLeftSlide", "()V", "GetToggleLeftSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void ToggleLeftSlide(); //切换左边菜单状态

        /// <summary>
        /// Closes the left slide.
        /// </summary>
        [Register("closeLeftSlide", "()V", "GetCloseLeftSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void CloseLeftSlide();//关闭左边菜单
    

        /// <summary>
        /// Opens the right slide.
        /// </summary>
        [Register("openRightSlide", "()V", "GetOpenRightSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void OpenRightSlide();

        /// <summary>
        /// Toggles the right slide.
        /// </summary>
        [Register("toggleRightSlide", "()V", "GetToggleRightSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void ToggleRightSlide();

        /// <summary>
        /// Closes the right slide.
        /// </summary>
        [Register("closeRightSlide", "()V", "GetCloseRightSlideHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void CloseRightSlide();

      

        /// <summary>
        /// Gets a value indicating whether this instance is left slide open.
        /// </summary>
        /// <value><c>true</c> if this instance is left slide open; otherwise, <c>false</c>.</value>
        bool IsLeftSlideOpen
        {
            // The Java side exposes this as a method, so the Register attribute goes on the
            // getter, not on the property. "()Z" is the JNI signature for a no-argument method
            // returning a Java boolean. The connector names a handler getter on
            // ISlideMenuActionInvoker in the RalneVik assembly, so renaming that type or assembly
            // breaks dispatch.
            [Register("isLeftSlideOpen", "()Z", "GetIsLeftSlideOpenHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is right slide open.
        /// </summary>
        /// <value><c>true</c> if this instance is right slide open; otherwise, <c>false</c>.</value>
        bool IsRightSlideOpen
        {
            // Mirrors isLeftSlideOpen: a Java getter with signature "()Z", bound through the
            // getter accessor.
            [Register("isRightSlideOpen", "()Z", "GetIsRightSlideOpenHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
            get;
        }

        /// <summary>
        /// Sets the slide mode.
        /// </summary>
        /// <param name="mode">Mode.</param>
        [Register("setSlideMode", "(I)V", "GetSetSlideMode_IHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetSlideMode([IntDef(Type = "Com.Jkb.Slidemenu.ISlideMenuAction", Fields = new string[] { "SlideModeLeft", "SlideModeRight", "SlideModeLeftRight", "SlideModeNone" })] int mode);

        /// <summary>
        /// Sets the padding.
        /// </summary>
        /// <param name="paddingWidth">Padding width.</param>
        [Register("setSlidePadding", "(I)V", "GetSetSlidePadding_IHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetSlidePadding(int paddingWidth);

        /// <summary>
        /// Sets the Alpha of the Content.
        /// </summary>
        /// <param name="contentAlpha">Content alpha.</param>
        [Register("setContentAlpha", "(F)V", "GetSetContentAlpha_FHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetContentAlpha(float contentAlpha);

        /// <summary>
        /// Sets the color of the shadow.
        /// </summary>
        /// <param name="contentShadowColor">Content shadow color.</param>
        [Register("setContentShadowColor", "(I)V", "GetSetContentShadowColor_IHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetContentShadowColor(int contentShadowColor);

        /// <summary>
        /// Sets the time of slide animation.
        /// </summary>
        /// <param name="slideTime">Slide time.</param>
        [Register("setSlideTime", "(I)V", "GetSetSlideTime_IHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetSlideTime(int slideTime);

        /// <summary>
        /// "(Z)V" maps the bool argument to a Java boolean and returns void. The connector's "_Z"
        /// suffix encodes that parameter type, so changing the parameter type means changing the
        /// signature and the handler name together.
        /// </summary>
        [Register("setParallaxSwitch", "(Z)V", "GetSetParallaxSwitch_ZHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetParallaxSwitch(bool isShow);

        /// <summary>
        /// Same "(Z)V" shape as setParallaxSwitch. The Java method name here is setContentToggle,
        /// and that name, not the C# one, is what the binding looks up.
        /// </summary>
        [Register("setContentToggle", "(Z)V", "GetSetContentToggle_ZHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
        void SetContentToggle(bool isOpen);
        /// <summary>
        /// Gets the content view.
        /// </summary>
        /// <value>The content view.</value>
        View SlideContentView
        {
            // "()Landroid/view/View;" means a no-argument method returning android.view.View. The
            // Java name and signature must match the Java class exactly, or the JNI method lookup
            // fails at run time.
            [Register("getSlideContentView", "()Landroid/view/View;", "GetGetSlideContentViewHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
            get;
        }

        /// <summary>
        /// Gets the left slide view.
        /// </summary>
        /// <value>The left view.</value>
        View SlideLeftView
        {
            // Same binding shape as getSlideContentView, returning the left slide view.
            [Register("getSlideLeftView", "()Landroid/view/View;", "GetGetSlideLeftViewHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
            get;
        }

        /// <summary>
        /// Gets the right slide view.
        /// </summary>
        /// <value>The right view.</value>
        View SlideRightView
        {
            // Same binding shape as getSlideContentView, returning the right slide view.
            [Register("getSlideRightView", "()Landroid/view/View;", "GetGetSlideRightViewHandler:Com.Jkb.Slidemenu.ISlideMenuActionInvoker, RalneVik")]
            get;
        }

    }
}
