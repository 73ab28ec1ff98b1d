/*
 * Holds a colour as red, green and blue doubles in the 0 to 1 range, built from a 24-bit 0xRRGGBB
 * integer, and converts it to Xamarin.Forms or Android colours. The implicit conversion from int
 * lets the static palette below be written as plain hex literals.
 */
namespace Fenrito.TV.App.Helpers
{
    using System;
    using Xamarin.Forms;

    public class TVColor
    {
        public static readonly TVColor FenritoYellow = 0xF8ED37;
        public static readonly TVColor Yellow = 0xEDE339;
        public static readonly TVColor Green = 0x32CD32;
        public static readonly TVColor Grey = 0xe6e7e8;
        public static readonly TVColor DarkGrey = 0xcccccc;
        public static readonly TVColor Red = 0x990000;


        public double R;
        public double G;
        public double B;

        public static TVColor FromHex(int hex)
        {
            // Shifts the wanted byte down and masks it, so for 0x32CD32 col(16) is 0x32 (50, R
            // about 0.196) and col(8) is 0xCD (205); bits above the lowest 24 are ignored.
            Func<int, int> col = offset => (hex >> offset) & 0xFF;

            return new TVColor
            {
                R = col(16) / 255.0,
                G = col(8) / 255.0,
                B = col(0) / 255.0,
            };
        }

        public static implicit operator TVColor(int hex)
        {
            return FromHex(hex);
        }

        public Color ToFormsColor()
        {
            // Scales each channel back to 0 to 255, and the int cast truncates toward zero; the
            // result is fully opaque.
            return Color.FromRgb(
                (int)(255.0 * R),
                (int)(255.0 * G),
                (int)(255.0 * B));
        }

        public global::Android.Graphics.Color ToAndroidColour()
        {
            return global::Android.Graphics.Color.Rgb(
                (int)(255.0 * R),
                (int)(255.0 * G),
                (int)(255.0 * B));
        }

        public static implicit operator global::Android.Graphics.Color(TVColor colour)
        {
            return colour.ToAndroidColour();
        }
    }
}
