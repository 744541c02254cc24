/*
 * Provides name and path comparison helpers whose case sensitivity is fixed at construction.
 * Separators come from System.IO.Path. Paths are compared segment by segment, and names are
 * checked against the platform's invalid file name characters.
 */
using System;
using System.IO;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public abstract class FileSystemBase : IFileSystem
    {
        private readonly bool _isCaseSensitive;

        public abstract IDirectory RootDirectory { get; }

        protected FileSystemBase( bool isCaseSensitive )
        {
           _isCaseSensitive = isCaseSensitive;
        }

        public char AltDirectorySeparatorChar
        {
           get { return Path.AltDirectorySeparatorChar; }
        }

        public char DirectorySeparatorChar
        {
           get { return Path.DirectorySeparatorChar; }
        }

        public bool AreEqualNames ( string name1, string name2 )
        {
           // Ordinal comparison, with case folded only when the file system is case-insensitive.
           return _isCaseSensitive
              ? StringComparer.Ordinal.Equals(name1, name2)
              : StringComparer.OrdinalIgnoreCase.Equals(name1, name2);
        }

        public bool AreEqualPaths ( string path1, string path2 )
        {
           var separators = new char[]
                            {
                               DirectorySeparatorChar,
                               AltDirectorySeparatorChar
                            };

           // Empty segments are discarded, so "/a//b/" and "a\b" both become the segments a and b
           // and compare equal. A leading separator does not make a path different.
           var path1Items = path1.Split(separators, StringSplitOptions.RemoveEmptyEntries);
           var path2Items = path2.Split(separators, StringSplitOptions.RemoveEmptyEntries);

           if ( path2Items.Length != path1Items.Length )
           {
              return false;
           }

           for ( int i = 0; i < path1Items.Length; ++i )
           {
              if ( !AreEqualNames(path1Items[ i ], path2Items[ i ]) )
              {
                 return false;
              }
           }

           return true;
        }

        public bool IsValidName ( string fileSystemItemName )
        {
           var invalidChars = Path.GetInvalidFileNameChars();

           // An empty name passes, because it has no characters to reject.
           return !fileSystemItemName.ToCharArray().Intersect(invalidChars).Any();
        }
    }
}
