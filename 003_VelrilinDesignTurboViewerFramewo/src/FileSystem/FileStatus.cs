/*
 * Holds a file's name, path, date, size and page number, and compares two such records by name,
 * path, date and size.
 */
using System; using CSLib.Net.Annotations;  
namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public class FileStatus
    {
        [NotNull]
        public string Name { get; set; }

        public DateTime Date { get; set; }

        [NotNull]
        public string Path { get; set; }

        public long Size { get; set; }

        public int PageNumber { get; set; }

        /// <summary>
        /// Name and Path use ordinal, case-sensitive string comparison; PageNumber is never
        /// compared, so records differing only in page count as equal.
        /// </summary>
        public bool Equals(FileStatus other)
        {
            if (other.Name.Equals(Name) && other.Path.Equals(Path))
            {
                if (other.Date.Equals(Date))
                {
                    return other.Size.Equals(Size);
                }
            }
            return false;
        }
    }
}
