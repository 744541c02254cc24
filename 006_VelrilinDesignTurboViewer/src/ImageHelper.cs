/*
 * Static helpers for writing a bitmap to disk and for shrinking one so its longer side matches a
 * given size.
 */
using System.IO;
using Android.Graphics;

namespace Velrilin.Design.TurboViewer
{
    public static class ImageHelper
    {
        public static void SaveBitmapToFile(Bitmap bitmap, string fileName)
        {
            // Null or zero-sized bitmaps are skipped silently, and no file is created.
            if (bitmap == null || bitmap.Height <= 0 || bitmap.Width <= 0)
                return;

            var format = Bitmap.CompressFormat.Png;
            // Any name containing ".jpg", in any letter case, gets JPEG; everything else,
            // including ".jpeg", gets PNG.
            if (fileName.ToLowerInvariant().Contains(".jpg"))
            {
                format = Bitmap.CompressFormat.Jpeg;
            }

            // Create truncates an existing file, so no trailing bytes from a longer image remain.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                bitmap.Compress(format, 100, stream);
            }
        }

        public static Bitmap CreateScaledBitmap(Bitmap source, int size)
        {
            if (source == null)
                return null;

            // The longer side is scaled to size and the aspect ratio is kept. For example,
            // 2000x1000 with size 500 gives ratio 0.25 and a 500x250 result; square sources take
            // the height branch with the same outcome.
            var scaleRatio = source.Width > source.Height
                                 ? (float) size/(float) source.Width
                                 : (float) size/(float) source.Height;

            var matrix = new Matrix();
            matrix.PostScale(scaleRatio, scaleRatio);

            var result = Bitmap.CreateBitmap(source, 0, 0, source.Width, source.Height, matrix, false);

            return result;
        }
    }
}
