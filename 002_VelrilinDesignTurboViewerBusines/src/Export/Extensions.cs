namespace Velrilin.Design.TurboViewer.Business.Export
{
    using System.Globalization;
    using System.IO;
    using CSLib.Net.Annotations;

    public static class Extensions
    {
        private const long KiloByte = 1024L;
        private const long MegaByte = 1048576L;
        private const long GigaByte = 1073741824L;

        /// <summary>
        /// Converts the length of file to readable string.
        /// </summary>
        /// <param name="fileInfo">The file info.</param>
        /// <returns>The size.</returns>
        [NotNull]
        public static string Size([NotNull] this FileInfo fileInfo)
        {
            return Size(fileInfo.Length);
        }

        /// <summary>
        /// Converts the length of file to readable string.
        /// </summary>
        /// <param name="length">File length.</param>
        /// <returns>Length of the specified file in human readable form.</returns>
        [NotNull]
        public static string Size(this long length)
        {
            var size = string.Empty;
            var formatInfo = CultureInfo.InvariantCulture;

            // Units are binary. Negative lengths also land here, so -5 gives "-5 bytes".
            if (length < KiloByte)
            {
                size = string.Format(formatInfo, "{0:D} bytes", length);
            }
            else if (length >= KiloByte && length < MegaByte)
            {
                // Invariant culture always gives a '.' decimal point: 1536 gives "1.5 KB", and
                // 1048576 gives "1.00 MB".
                size = string.Format(formatInfo, "{0:F1} KB", length / (float)KiloByte);
            }
            else if (length >= MegaByte && length < GigaByte)
            {
                size = string.Format(formatInfo, "{0:F2} MB", length / (float)MegaByte);
            }
            else if (length >= GigaByte)
            {
                // Division is done in float, so very large lengths keep only about seven
                // significant digits before rounding.
                size = string.Format(formatInfo, "{0:F3} GB", length / (float)GigaByte);
            }

            // The branches cover every long value, so the result is never empty.
            return size;
        }
    }
}
