// Stand-in for WPF's PresentationCore on machines without WPF: the colours and the brush that the
// live-queue view models use.
namespace System.Windows.Media
{
    /// <summary>
    /// WPF's SolidColorBrush is a freezable object whose Color is a dependency property; here it is
    /// a plain class with an auto-property.
    /// </summary>
    public struct Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color { A = 255, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color PaleGoldenrod => Color.FromRgb(0xEE, 0xE8, 0xAA);
        public static Color LightCoral => Color.FromRgb(0xF0, 0x80, 0x80);
        public static Color DarkSalmon => Color.FromRgb(0xE9, 0x96, 0x7A);
        public static Color Pink => Color.FromRgb(0xFF, 0xC0, 0xCB);
        public static Color YellowGreen => Color.FromRgb(0x9A, 0xCD, 0x32);
        public static Color MediumOrchid => Color.FromRgb(0xBA, 0x55, 0xD3);
        public static Color PeachPuff => Color.FromRgb(0xFF, 0xDA, 0xB9);
        public static Color DodgerBlue => Color.FromRgb(0x1E, 0x90, 0xFF);
        public static Color SaddleBrown => Color.FromRgb(0x8B, 0x45, 0x13);
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
