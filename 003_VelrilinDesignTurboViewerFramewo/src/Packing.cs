/*
 * Builds and reads zip archives with SharpZipLib. PackDirectory streams loose files, entries
 * copied out of other archives and recursively walked folders into one archive, naming entries
 * relative to each item's parent folder. UnpackDirectory, UnpackSourceFile and GetSourceFileName
 * read an archive forward-only through ZipInputStream and share WriteZipEntry to write files.
 * ExtractZipFile uses random-access ZipFile with an optional password. IsInsideFolder keeps
 * UnpackDirectory and ExtractZipFile from writing outside their target folder, and the static
 * ProgressService, when set, receives the busy start, per-file steps and stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSLib.Net.Annotations;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Velrilin.Design.TurboViewer.Framework
{
    public static class Packing
    {
        /// <summary>
        /// Optional progress sink shared by all calls in this class; every use checks it for null
        /// first.
        /// </summary>
        [CanBeNull]
        public static IProgressService ProgressService { get; set; }

        /// <summary>
        /// Writes one archive in three passes: the files in filePath, then the entries of the
        /// archives in zipPath, then the folders in directoryPath, where missing folders are
        /// skipped. Inside folders, a file whose path contains dataPath is packed only if
        /// existingData lists it.
        /// </summary>
        public static void PackDirectory(string packFile, IEnumerable<string> filePath, IEnumerable<string> directoryPath, IEnumerable<string> zipPath, string dataPath, List<string> existingData)
        {
            // This sets a library-wide static that governs how entry names are encoded, so it also
            // applies to every later zip operation in the process.
            ZipConstants.DefaultCodePage = 0;
            FileStream fileStream = null;
            ZipOutputStream zipStream = null;

            try
            {
                // The busy total is existingData.Count, while CompressFile steps the progress once
                // for each file it writes from any of the three sources.
                if (ProgressService != null)
                    ProgressService.StartBusy(ProgressState.Unpacking, existingData.Count);

                fileStream = File.Create(packFile);
                // IsStreamOwner makes closing zipStream close fileStream too; the separate close
                // in finally covers a failure before zipStream is created.
                zipStream = new ZipOutputStream(fileStream) { IsStreamOwner = true };
                zipStream.SetLevel(9);

                foreach (string path in filePath)
                {
                    // The offset is the length of the file's parent folder, so only the file's own
                    // name remains. C:\work\a.txt gives offset 7, the remainder \a.txt, and after
                    // CleanName the entry a.txt.
                    var directoryName = Path.GetDirectoryName(path);
                    CompressFile(zipStream, directoryName == null ? 0 : directoryName.Length, path);
                }

                foreach (string path in zipPath)
                {
                    CompressAdd(zipStream, path);
                }
                
                foreach (string path in directoryPath)
                {
                    // Here the offset is the folder's parent, so the folder name stays in each
                    // entry: C:\work\proj with file C:\work\proj\a.txt yields entry proj/a.txt.
                    var directoryName = Path.GetDirectoryName(path);
                    if (Directory.Exists(path))
                        CompressFolder(path, zipStream, directoryName == null ? 0 : directoryName.Length, dataPath, existingData);
                }
            }
            finally
            {
                // Closing in finally releases the archive and ends the busy state even when a file
                // fails to open or copy.
                if (zipStream != null)
                    zipStream.Close();

                if (fileStream != null)
                    fileStream.Close();

                if (ProgressService != null)
                    ProgressService.StopBusy();
            }
        }

        /// <summary>
        /// Extracts every file entry into path, renaming each one by replacing every occurrence of
        /// sourceName with destName. It returns silently when packFile is missing, and an empty
        /// path writes relative to the current directory.
        /// </summary>
        public static void UnpackDirectory(string packFile, string path, string sourceName, string destName, bool overwrite, Action<string> callback = null)
        {
            if (!File.Exists(packFile))
                return;

            if (!string.IsNullOrEmpty(path))
                Directory.CreateDirectory(path);
            else
                path = string.Empty;

            FileStream fileStream = null;
            ZipInputStream zipStream = null;
            ZipFile tempStream = null;

            try
            {
                fileStream = File.OpenRead(packFile);
                zipStream = new ZipInputStream(fileStream);

                // A second, random-access open of the same file only supplies the entry count for
                // the progress total, since the forward-only ZipInputStream has no count.
                tempStream = new ZipFile(File.OpenRead(packFile));
                var count = tempStream.Count;
                tempStream.Close();

                if (ProgressService != null)
                    ProgressService.StartBusy(ProgressState.Unpacking, count);

                ZipEntry entry;

                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (string.IsNullOrEmpty(entry.Name))
                        continue;

                    // The entry named exactly sourceName is skipped here, and UnpackSourceFile
                    // extracts it alone. Folder entries are skipped because WriteZipEntry creates
                    // parent folders on demand.
                    if (entry.Name == sourceName || entry.IsDirectory)
                        continue;

                    // string.Replace throws on an empty sourceName. With sourceName plan.dwg and
                    // destName copy.dwg, entry plan.dwg.data/a.bin lands at
                    // path/copy.dwg.data/a.bin.
                    var fullPath = Path.Combine(path, entry.Name.Replace(sourceName, destName));

                    // Entry names with .. segments, or rooted names that resolve outside path, are
                    // skipped instead of written.
                    if (!IsInsideFolder(path, fullPath))
                        continue;

                    WriteZipEntry(zipStream, fullPath, overwrite);

                    // The callback and the progress step run even when WriteZipEntry kept an
                    // existing file because overwrite was false.
                    if (callback != null)
                        callback(fullPath);

                    if (ProgressService != null)
                        ProgressService.IncrementProgress();
                }
            }
            finally
            {
                if (zipStream != null)
                    zipStream.Close();

                if (fileStream != null)
                    fileStream.Close();

                if (tempStream != null)
                    tempStream.Close();

                if (ProgressService != null)
                    ProgressService.StopBusy();
            }
        }

        /// <summary>
        /// Extracts every file entry into outFolder through random-access ZipFile, applying
        /// password only when it is non-empty. File.Create overwrites any existing file of the same
        /// name.
        /// </summary>
        public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;     
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    String entryFileName = zipEntry.Name;
                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    String fullPath = Path.Combine(outFolder, entryFileName);
                    // Applies the same containment rule as UnpackDirectory: targets that resolve
                    // outside outFolder are passed over.
                    if (!IsInsideFolder(outFolder, fullPath))
                    {
                        continue;
                    }
                    String directoryName = Path.GetDirectoryName(fullPath);
                    if (!String.IsNullOrEmpty(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    using (FileStream streamWriter = File.Create(fullPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally 
            {
                if (zf != null)
                {
                    // Marking the ZipFile as stream owner makes Close release fs as well.
                    zf.IsStreamOwner = true;
                    zf.Close();                 
                }
            }
        }


        /// <summary>
        /// Looks for the first entry named exactly sourceName, writes it as destName under path and
        /// stops there, ignoring every other entry.
        /// </summary>
        public static void UnpackSourceFile(string packFile, string path, string sourceName, string destName, bool overwrite)
        {
            if (!File.Exists(packFile))
                return;
            
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(path);
            else
                path = string.Empty;

            FileStream fileStream = null;
            ZipInputStream zipStream = null;
            
            try
            {
                fileStream = File.OpenRead(packFile);
                zipStream = new ZipInputStream(fileStream);

                ZipEntry entry;

                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (string.IsNullOrEmpty(entry.Name))
                        continue;

                    if (entry.Name != sourceName)
                        continue;

                    var fullPath = Path.Combine(path, destName);

                    WriteZipEntry(zipStream, fullPath, overwrite);
                    break;
                }
            }
            finally
            {
                if (zipStream != null)
                    zipStream.Close();

                if (fileStream != null)
                    fileStream.Close();
            }
        }
    
        /// <summary>
        /// Returns the shortest entry name, or null when packFile is missing or has no named
        /// entries. Ties keep the earliest, and folder entries take part too. Entries plan.dwg and
        /// plan.dwg.data/a.bin give plan.dwg.
        /// </summary>
        [CanBeNull]
        public static string GetSourceFileName([NotNull] string packFile)
        {
            if (!File.Exists(packFile))
                return null;

            FileStream fileStream = null;
            ZipInputStream zipStream = null;

            try
            {
                fileStream = File.OpenRead(packFile);
                zipStream = new ZipInputStream(fileStream);
                ZipEntry entry;
                string minimum = null;

                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (string.IsNullOrEmpty(entry.Name))
                        continue;

                    // An empty minimum means nothing has been chosen yet, so the first named entry
                    // seeds it.
                    if (string.IsNullOrEmpty(minimum) || entry.Name.Length < minimum.Length)
                        minimum = entry.Name;
                }

                return minimum;
            }
            finally
            {
                if (zipStream != null)
                    zipStream.Close();

                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Resolves both paths to full form and tests for a prefix, with an empty folder standing
        /// for the current directory. The added separator stops C:\out from matching C:\output\x.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fullPath)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            var separator = Path.DirectorySeparatorChar.ToString();
            if (!basePath.EndsWith(separator, StringComparison.Ordinal))
                basePath += separator;

            // The ordinal comparison is case-sensitive, so a target that differs from folder only
            // in letter case counts as outside.
            return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// Copies the rest of the current entry to fullPath in 4096-byte chunks and creates the
        /// parent folder if needed. An existing file is deleted and rewritten when overwrite is
        /// true; otherwise it is left alone and the entry's data is not read.
        /// </summary>
        private static void WriteZipEntry(Stream zipStream, string fullPath, bool overwrite)
        {   
            if (File.Exists(fullPath))
            {
                if (overwrite)
                    File.Delete(fullPath);
                else
                    return;
            }

            var folder = Path.GetDirectoryName(fullPath);
            
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            FileStream output = File.Create(fullPath);

            var data = new byte[4096];
            
            while (true)
            {
                // Read returns zero at the end of the current entry, not at the end of the
                // archive.
                var count = zipStream.Read(data, 0, data.Length);
                
                if (count <= 0)
                    break;
                
                output.Write(data, 0, count);
            }

            output.Close();
        }

        /// <summary>
        /// Adds the files of path, then recurses into subfolders with the same folderOffset, so
        /// entry names keep their path below the top folder's parent.
        /// </summary>
        private static void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset, string dataPath, [NotNull] ICollection<string> existingData)
        {
            string[] files = Directory.GetFiles(path);

            // With dataPath Data, C:\work\proj\Data\x.bin is packed only when existingData holds
            // that exact path, and C:\work\proj\a.txt is packed regardless. An empty dataPath is
            // contained in every path, so then only listed files are packed.
            foreach (string filename in
                files.Where(filename => !filename.Contains(dataPath) || existingData.Contains(filename)))
            {
                CompressFile(zipStream, folderOffset, filename);
            }

            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset, dataPath, existingData);
            }
        }

        /// <summary>
        /// Names the entry by the part of filename after folderOffset, which CleanName turns into
        /// forward slashes with no leading slash, and records the file's last write time and size.
        /// </summary>
        private static void CompressFile(ZipOutputStream zipStream, int folderOffset, string filename)
        {
            FileInfo fi = new FileInfo(filename);

            string entryName = filename.Substring(folderOffset);
            entryName = ZipEntry.CleanName(entryName);

            ZipEntry newEntry = new ZipEntry(entryName)
            {
                DateTime = fi.LastWriteTime
                , Size = fi.Length
            };

            zipStream.PutNextEntry(newEntry);


            byte[] buffer = new byte[4096];
            using (FileStream streamReader = File.OpenRead(filename))
            {
                StreamUtils.Copy(streamReader, zipStream, buffer);
            }
            // CloseEntry completes this entry so the next PutNextEntry starts a new one.
            zipStream.CloseEntry();

            if (ProgressService != null)
                ProgressService.IncrementProgress();
        }

        /// <summary>
        /// Copies every entry of the archive at packFile into zipStream, decompressing through
        /// ZipInputStream and compressing again into the output.
        /// </summary>
        private static void CompressAdd(ZipOutputStream zipStream, string packFile)
        {
            FileStream fileStream = null;
            ZipInputStream innerZipStream = null;
            try
            {

                fileStream = File.OpenRead(packFile);
                innerZipStream = new ZipInputStream(fileStream);

                ZipEntry entry;
                while ((entry = innerZipStream.GetNextEntry()) != null)
                {
                    // The entry object comes from the source archive. Setting its compressed size
                    // to -1 marks it as unknown, so the output stream records the size it
                    // produces.
                    entry.CompressedSize = -1;
                    zipStream.PutNextEntry(entry);

                    byte[] buffer = new byte[4096];
                    StreamUtils.Copy(innerZipStream, zipStream, buffer);
                    zipStream.CloseEntry();
                }
            }
            finally
            {
                if (innerZipStream != null)
                    innerZipStream.Close();

                if (fileStream != null)
                    fileStream.Close();
            }
        }
    }
}
