/*
 * Writes objects to XML files and reads them back through XmlSerializer, and reads a single
 * version string from an XML file. Failures never reach the caller: saving logs them to the error
 * console, while loading returns null. CreatePathIfNeeded lets SaveXml create the target folder
 * when no file exists there yet.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework
{
    public static class CommonHelper
    {
        /// <summary>
        /// LoadXml holds this for its whole read, so loads through it run one at a time; SaveXml
        /// and LoadVersion do not take it.
        /// </summary>
        private static readonly object _locker = new object();

        public static void SaveXml(string path, Object item)
        {
            if (item == null)
                return;

            var xmlSaver = new XmlSerializer(item.GetType());
            FileStream stream = null;

            try
            {
                // The object is serialised into memory first, so a failing serialisation leaves an
                // existing file in place; the error is only logged.
                var buffer = new MemoryStream();
                var writer = new XmlTextWriter(buffer, Encoding.UTF8);
                xmlSaver.Serialize(writer, item);
                writer.Flush();

                // An existing file is deleted before the write, and the folder is checked only
                // when no file exists at that path.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                else
                {
                    CreatePathIfNeeded(Path.GetDirectoryName(path));
                }

                stream = new FileStream(path, FileMode.Create, FileAccess.Write);

                // The buffered output is copied to the file; it is flushed by the stream disposal below.
                buffer.WriteTo(stream);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error saving file: {0}", e);
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }

        public static void CreatePathIfNeeded(String directory)
        {
            // Null or empty input is skipped, and that covers a bare file name:
            // Path.GetDirectoryName("a.xml") gives an empty string, so the file lands in the
            // current directory.
            if (!String.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        public static String LoadVersion(String path)
        {
            var doc = new XmlDocument();
            // With no resolver, the loader fetches no external DTDs or entities.
            doc.XmlResolver = null;
            FileStream sr = null;
            try
            {
                sr = new FileStream(path, FileMode.Open, FileAccess.Read);
                doc.Load(sr);
                // With no Version element the indexer gives null and InnerText then throws, so the
                // catch returns null; a missing or malformed file ends the same way.
                var node = (XmlElement)doc.GetElementsByTagName("Version")[0];
                return node.InnerText;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (sr != null) sr.Dispose();
            }
        }

        [CanBeNull]
        public static object LoadXml(string path, [NotNull] Type type)
        {
            lock (_locker)
            {
                if (path == null)
                    return null;

                var xmlSaver = new XmlSerializer(type);
                FileStream stream = null;
                try
                {
                    stream = new FileStream(path, FileMode.Open, FileAccess.Read);

                    return xmlSaver.Deserialize(stream);
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    if (stream != null) stream.Dispose();
                }
            }
        }
    }
}
