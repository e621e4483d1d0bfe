// Стенд-ин ресурсов самого Android (Android.Resource из Mono.Android) и пустых пространств имён,
// которые импортирует приложение (Android.Animation, Android.Webkit, Android.Preferences).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Color
        {
            public const int HoloBlueDark = 17170451;
            public const int HoloRedDark = 17170455;
        }

        public sealed class Id
        {
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Text1 = 16908308;
        }

        public sealed class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

namespace Android.Animation
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public class ValueAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Webkit
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public class WebView : Java.Lang.Object
    {
    }
}

namespace Android.Preferences
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public static class PreferenceManager
    {
    }
}
