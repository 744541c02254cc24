/*
 * Copies the content an Intent points to into the folder given by
 * LocalFileSystem.GetInboxFolderPath and returns the local path. GetFileFromUri opens the Intent's
 * data through the ContentResolver and builds the target path by appending the URI path to that
 * folder. IsInsideFolder rejects any target that resolves outside the folder. If a file already
 * exists at the target, its path is returned; otherwise the stream is copied there in 1024-byte
 * chunks.
 */
using System;
using System.IO;
using Android.Content;
using Android.Net;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Java.IO;
using InputStream = Java.IO.InputStream;

namespace Velrilin.Design.TurboViewer
{
    public static class AndroidExtensions
    {
        public static string GetFileFromUri(this Intent intent, Context applicationContext)
        {
            Stream inputStream = applicationContext.ContentResolver.OpenInputStream(intent.Data);
            InputStream @is = new BufferedInputStream(inputStream);

            var fileSystem = new LocalFileSystem();
            var inboxFolder = fileSystem.GetInboxFolderPath();
            if (!Directory.Exists(inboxFolder))
            {
                Directory.CreateDirectory(inboxFolder);
            }
            // This is plain concatenation, so a URI path containing ".." could point outside the
            // folder; the check below runs before anything is written.
            var path = inboxFolder + intent.Data.Path;
            if (!IsInsideFolder(path, inboxFolder))
            {
                inputStream.Close();
                throw new UnauthorizedAccessException("The file path lies outside the inbox folder.");
            }

            if (System.IO.File.Exists(path))
            {
                return path;
            }

            // The URI path can contain subfolders, so the file's own parent directory is created,
            // not only the folder itself.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            var output = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            try
            {
                var buffer = new byte[1024];
                int l;
                while ((l = @is.Read(buffer)) > 0)
                {
                    output.Write(buffer, 0, l);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                output.Close();
                // Deletes the partly written file so that a later call does not find it through
                // File.Exists and return truncated content; the exception is then rethrown.
                System.IO.File.Delete(path);
                throw;
            }
            finally
            {
                output.Close();
                inputStream.Close();
            }

            return path;
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // Example: a folder of /a/inbox/ normalises to exactly one trailing separator, so
            // /a/inbox2/f is rejected while /a/inbox/f passes; GetFullPath turns /a/inbox/../f
            // into /a/f, which also fails.
            var fullFolder = System.IO.Path.GetFullPath(folder)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            var fullPath = System.IO.Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.Ordinal);
        }
    }
}
