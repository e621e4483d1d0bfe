// Стенд-ин вида SlideMenuLayout из Java-библиотеки com.jkb.slidemenu (в привязке RalneVik).
// Первый дочерний вид: левое меню, показанное только пока оно открыто; второй: содержимое.
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Com.Jkb.Slidemenu
{
    [Register("com/jkb/slidemenu/SlideMenuLayout")]
    public class SlideMenuLayout : ViewGroup, ISlideMenuAction
    {
        public SlideMenuLayout(Context context) : base(context)
        {
        }

        public bool IsLeftSlideOpen { get; private set; }
        public bool IsRightSlideOpen { get; private set; }
        public int SlideMode { get; private set; }
        public int SlidePadding { get; private set; }
        public float ContentAlpha { get; private set; }
        public int ContentShadowColor { get; private set; }
        public int SlideTime { get; private set; }
        public bool ParallaxSwitch { get; private set; }
        public bool ContentToggle { get; private set; }

        public View SlideLeftView => GetChildAt(0);
        public View SlideContentView => GetChildAt(1);
        public View SlideRightView => GetChildAt(2);

        public void OpenLeftSlide() => IsLeftSlideOpen = true;
        public void CloseLeftSlide() => IsLeftSlideOpen = false;
        public void ToggleLeftSlide() => IsLeftSlideOpen = !IsLeftSlideOpen;
        public void OpenRightSlide() => IsRightSlideOpen = true;
        public void CloseRightSlide() => IsRightSlideOpen = false;
        public void ToggleRightSlide() => IsRightSlideOpen = !IsRightSlideOpen;
        /// <summary>
        /// These setters only store their values here, and nothing reads them; in the library they
        /// set how the menu slides and how the content is drawn while it is open.
        /// </summary>
        public void SetSlideMode(int mode) => SlideMode = mode;
        public void SetSlidePadding(int paddingWidth) => SlidePadding = paddingWidth;
        public void SetContentAlpha(float contentAlpha) => ContentAlpha = contentAlpha;
        public void SetContentShadowColor(int contentShadowColor) => ContentShadowColor = contentShadowColor;
        public void SetSlideTime(int slideTime) => SlideTime = slideTime;
        public void SetParallaxSwitch(bool isShow) => ParallaxSwitch = isShow;
        public void SetContentToggle(bool isOpen) => ContentToggle = isOpen;

        protected override bool IsChildShown(View child)
        {
            if (child == SlideLeftView)
                return IsLeftSlideOpen;
            if (child == SlideRightView)
                return IsRightSlideOpen;
            return true;
        }
    }
}
