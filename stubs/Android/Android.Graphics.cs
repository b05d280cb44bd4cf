// Stand-in for Mono.Android's Android.Graphics (Android cannot run here). Canvas keeps what is
// painted on it instead of drawing pixels; BitmapFactory reads the size of PNG and GIF images.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color Red => new Color(255, 0, 0, 255);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public override string ToString() => $"#{A:x2}{R:x2}{G:x2}{B:x2}";
    }

    public class Shader
    {
        public enum TileMode { Clamp, Repeat, Mirror }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            Start = (x0, y0);
            End = (x1, y1);
            Color0 = color0;
            Color1 = color1;
            Tile = tile;
        }

        public (float x, float y) Start { get; }
        public (float x, float y) End { get; }
        public Color Color0 { get; }
        public Color Color1 { get; }
        public TileMode Tile { get; }
    }

    public class Paint
    {
        public bool Dither { get; set; }
        public Shader Shader { get; private set; }

        public Shader SetShader(Shader shader) => Shader = shader;
    }

    public class Canvas
    {
        public List<Paint> Painted { get; } = new List<Paint>();

        public void DrawPaint(Paint paint) => Painted.Add(paint);
    }

    public class Bitmap
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// The image in the bytes, or null when they hold no image this phone reads (PNG, GIF).
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (length >= 24 && data.AsSpan(offset, 8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }))
                return new Bitmap { Width = BigEndian(data, offset + 16), Height = BigEndian(data, offset + 20) };
            if (length >= 10 && data.AsSpan(offset, 4).SequenceEqual("GIF8"u8))
                return new Bitmap { Width = data[offset + 6] | data[offset + 7] << 8, Height = data[offset + 8] | data[offset + 9] << 8 };
            return null;
        }

        static int BigEndian(byte[] data, int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType { Rectangle, Oval, Line, Ring }

    public class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public Color Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(Color color) => Color = color;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}
