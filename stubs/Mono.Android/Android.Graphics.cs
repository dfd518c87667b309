// Stand-in for Android.Graphics of the Android host (see README). A plain stand-in: there is no
// renderer, so bitmaps keep only their size (decoded bitmaps: from the PNG header) and canvas drawing
// paints nothing.
using System;
using System.Globalization;
using System.IO;
using Android.Runtime;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        public int Width { get; internal set; }
        public int Height { get; internal set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap { Width = width, Height = height };
        }
    }

    public struct Color
    {
        public int Argb;

        public static Color Transparent
        {
            get { return new Color(); }
        }

        /// <summary>
        /// Only hex strings parse here, and a colour name throws FormatException, unlike Android,
        /// which also accepts names such as "red".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            uint value = uint.Parse(colorString.TrimStart('#'), NumberStyles.HexNumber);
            if (colorString.Length == 7)
            {
                value |= 0xff000000;
            }
            return new Color { Argb = unchecked((int)value) };
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            using (var s = File.OpenRead(pathName))
            {
                return Decode(s);
            }
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            using (var s = Host.App.GetManifestResourceStream("Resources/drawable/" + Host.Drawables[id] + ".png"))
            {
                return Decode(s);
            }
        }

        // The size from a PNG header, else a fixed size: there are no pixels.
        static Bitmap Decode(Stream s)
        {
            // A missing file throws from DecodeFile, and bytes that are not a PNG still give a 100
            // by 100 bitmap, unlike Android, which returns null when it can't decode.
            var h = new byte[24];
            bool png = s != null && s.Read(h, 0, 24) == 24 && h[1] == 'P' && h[2] == 'N' && h[3] == 'G';
            Func<int, int> at = i => h[i] << 24 | h[i + 1] << 16 | h[i + 2] << 8 | h[i + 3];
            return new Bitmap { Width = png ? at(16) : 100, Height = png ? at(20) : 100 };
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }

        public Xfermode SetXfermode(Xfermode xfermode)
        {
            return xfermode;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF(Rect r)
        {
            Left = r.Left; Top = r.Top; Right = r.Right; Bottom = r.Bottom;
        }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { SrcIn }
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawARGB(int a, int r, int g, int b)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }
    }
}
