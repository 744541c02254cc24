// Stand-in for Android's Android.Graphics (and Android.Text.TextPaint): plain objects that keep what the
// app reads back from them. Canvas draws nothing. A bitmap keeps its size and pixels (those given to CreateBitmap;
// crops and scales follow them); Compress writes them as a PNG file whatever the format asked for;
// BitmapFactory reads a PNG's size (its pixels stay blank) and gives null for other files.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;
using Java.Nio;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static Color LightBlue => new Color(unchecked((int)0xFFADD8E6));

        public static Color LimeGreen => new Color(unchecked((int)0xFF32CD32));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return Argb(0xFF, red, green, blue);
        }

        public int ToArgb()
        {
            return A << 24 | R << 16 | G << 8 | B;
        }

        public static implicit operator int(Color color)
        {
            return color.ToArgb();
        }
    }

    public enum SaveFlags
    {
        All = 31
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public class RectF : Java.Lang.Object
    {
        /// <summary>
        /// The coordinates are dropped in this stub, unlike Android, whose RectF keeps them as
        /// fields.
        /// </summary>
        public RectF(float left, float top, float right, float bottom)
        {
        }
    }

    public class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y)
        {
        }

        public void LineTo(float x, float y)
        {
        }

        public void Close()
        {
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float ScaleX { get; private set; } = 1;

        internal float ScaleY { get; private set; } = 1;

        public bool PostScale(float sx, float sy)
        {
            ScaleX *= sx;
            ScaleY *= sy;
            return true;
        }
    }

    /// <summary>Text is measured as half an em per character, one em high.</summary>
    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public Align TextAlign { get; set; }

        public float TextSize { get; set; } = 12;

        public void SetARGB(int a, int r, int g, int b)
        {
            Color = Color.Argb(a, r, g, b);
        }

        /// <summary>
        /// The style is not kept here, while Android's Paint stores it for later drawing.
        /// </summary>
        public void SetStyle(Style style)
        {
        }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            // The bounds use only the character count and TextSize, not the glyphs or typeface as
            // on Android: 4 characters at size 12 give left 0, top -9, right 24, bottom 3.
            bounds.Left = 0;
            bounds.Top = -(int)Math.Round(TextSize * 0.75f);
            bounds.Right = (int)Math.Round((end - start) * TextSize * 0.5f);
            bounds.Bottom = (int)Math.Round(TextSize * 0.25f);
        }

        public FontMetrics GetFontMetrics()
        {
            return new FontMetrics { Ascent = -0.928f * TextSize, Descent = 0.244f * TextSize };
        }

        public enum Align
        {
            Center
        }

        public enum Style
        {
            Fill,
            Stroke
        }

        public class FontMetrics : Java.Lang.Object
        {
            public float Ascent { get; set; }

            public float Descent { get; set; }

            public float Leading { get; set; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        private readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public Rect ClipBounds => new Rect(0, 0, _bitmap?.Width ?? 0, _bitmap?.Height ?? 0);

        public Matrix Matrix { get; set; }

        /// <summary>
        /// Drawing calls do nothing in this stub, unlike Android, where a canvas over a bitmap
        /// paints into its pixels, so a bitmap keeps only the pixels it was made with.
        /// </summary>
        public void DrawColor(Color color)
        {
        }

        public void DrawPath(Path path, Paint paint)
        {
        }

        public void DrawRect(Rect rect, Paint paint)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
        }

        public void Translate(float dx, float dy)
        {
        }

        public int SaveLayerAlpha(float left, float top, float right, float bottom, int alpha, SaveFlags saveFlags)
        {
            // Always 1 here; Android returns the save count to pass to RestoreToCount.
            return 1;
        }

        public void Restore()
        {
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        private readonly int[] _pixels;

        private Bitmap(int width, int height, int[] pixels)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            Width = width;
            Height = height;
            _pixels = pixels ?? new int[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, null);
        }

        /// <summary>Colours are ARGB; RGB_565 drops the alpha, as on Android.</summary>
        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            var pixels = new int[width * height];
            Array.Copy(colors, pixels, pixels.Length);
            for (var i = 0; config == Config.Rgb565 && i < pixels.Length; i++)
            {
                pixels[i] |= unchecked((int)0xFF000000);
            }
            return new Bitmap(width, height, pixels);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height)
            {
                throw new ArgumentException("the area must lie within the bitmap");
            }
            var pixels = new int[width * height];
            for (var row = 0; row < height; row++)
            {
                Array.Copy(source._pixels, (y + row) * source.Width + x, pixels, row * width, width);
            }
            return new Bitmap(width, height, pixels);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var crop = CreateBitmap(source, x, y, width, height);
            return CreateScaledBitmap(crop, (int)Math.Round(width * m.ScaleX), (int)Math.Round(height * m.ScaleY), filter);
        }

        /// <summary>Nearest-neighbour scaling.</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var pixels = new int[Math.Max(0, dstWidth * dstHeight)];
            for (var i = 0; i < pixels.Length; i++)
            {
                pixels[i] = src._pixels[i / dstWidth * src.Height / dstHeight * src.Width + i % dstWidth * src.Width / dstWidth];
            }
            return new Bitmap(dstWidth, dstHeight, pixels);
        }

        /// <summary>Four bytes per pixel in memory order R, G, B, A (ARGB_8888).</summary>
        public void CopyPixelsToBuffer(ByteBuffer dst)
        {
            var bytes = new byte[_pixels.Length * 4];
            for (var i = 0; i < _pixels.Length; i++)
            {
                var pixel = _pixels[i];
                bytes[i * 4] = (byte)(pixel >> 16);
                bytes[i * 4 + 1] = (byte)(pixel >> 8);
                bytes[i * 4 + 2] = (byte)pixel;
                bytes[i * 4 + 3] = (byte)(pixel >> 24);
            }
            dst.Put(bytes);
        }

        /// <summary>Writes the pixels as an RGBA PNG (for JPEG too).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Quality is ignored here; Android uses it for JPEG output.
            var rows = new byte[Height * (Width * 4 + 1)];
            for (var y = 0; y < Height; y++)
            {
                for (var x = 0; x < Width; x++)
                {
                    var pixel = _pixels[y * Width + x];
                    var at = y * (Width * 4 + 1) + 1 + x * 4;
                    rows[at] = (byte)(pixel >> 16);
                    rows[at + 1] = (byte)(pixel >> 8);
                    rows[at + 2] = (byte)pixel;
                    rows[at + 3] = (byte)(pixel >> 24);
                }
            }
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                zlib.Write(rows);
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, Width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Height);
            header[8] = 8;
            header[9] = 6;
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(stream, "IHDR", header);
            WriteChunk(stream, "IDAT", data.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
            return true;
        }

        internal static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height, null);
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            var crc = 0xFFFFFFFF;
            for (var i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
            stream.Write(chunk);
        }

        public enum Config
        {
            Argb8888,
            Rgb565
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName))
            {
                return null;
            }
            using var stream = File.OpenRead(pathName);
            return DecodeStream(stream, null, null);
        }

        /// <summary>A PNG of the stream's size (divided by InSampleSize); null when it is no PNG.</summary>
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            var header = new byte[24];
            var read = 0;
            for (int count; read < header.Length && (count = stream.Read(header, read, header.Length - read)) > 0;)
            {
                read += count;
            }
            if (read < header.Length || header[0] != 137 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
            {
                return null;
            }
            // The size is divided plainly, while Android rounds InSampleSize down to a power of 2:
            // with sample 3 a 300-pixel-wide PNG gives width 100 here and 150 on Android; InScaled
            // is ignored.
            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            return Bitmap.Blank(BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)) / sample, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)) / sample);
        }

        public class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }

            public bool InScaled { get; set; } = true;
        }
    }
}

namespace Android.Text
{
    public class TextPaint : Android.Graphics.Paint
    {
    }
}
