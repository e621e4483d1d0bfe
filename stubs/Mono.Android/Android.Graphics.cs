// Стенд-ин пакетов Android.Graphics и Android.Graphics.Drawables из Mono.Android.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b)
        {
            ToArgb = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
        }

        public int ToArgb { get; }

        public static Color White => new Color(255, 255, 255);

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
