/*
 * Keeps the local web banner folder in step with a banner server. Update first asks the server for
 * the current version. When the version has changed, it downloads a zip into a temporary folder
 * beside the banner folder, extracts it there, and moves the extracted folder into place. It
 * returns the new version only when every step succeeds, and the caller's version otherwise.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Framework
{
    public class WebBannerHelper
    {
        /// <summary>
        /// The banner server's address; the device and the tests point it at the banner server they start.
        /// </summary>
        public static string ServerUrl { get; set; } = "http://127.0.0.1:8090/TurboApps/";

		/// <summary>
		/// Example: the server reports "2" while appBannerVersion is "1". On success "2" is
		/// returned; if any step returns false or throws, "1" comes back.
		/// </summary>
		public static string Update(string appBannerVersion)
		{
			try
			{
				string latestVersion;
			    if (!GetCurrentVersion("Test", ServerUrl, out latestVersion))
                    return appBannerVersion;
			    if (latestVersion.Equals(appBannerVersion))
			        return appBannerVersion;
			    var webBannerPath = new LocalFileSystem().GetWebBannerFolderPath();
                // The temporary folder is a sibling of the banner folder under the same parent.
                // Any leftover file or folder named DocumentsWebBanner in it is removed first, so
                // output from an earlier run does not mix with the new extraction.
                var packageFileFolder = Path.Combine(Directory.GetParent(webBannerPath).FullName, ".WebBannerTemp");
			    var zipPackageFile = Path.Combine(packageFileFolder, "DocumentsWebBanner.zip");
			    var packageFileFolderAfterExtract = Path.Combine(packageFileFolder, "DocumentsWebBanner");
			    if (!Directory.Exists(packageFileFolder))
			        Directory.CreateDirectory(packageFileFolder);
				if (File.Exists(packageFileFolderAfterExtract))
					File.Delete(packageFileFolderAfterExtract);
				if (Directory.Exists(packageFileFolderAfterExtract))
					Directory.Delete(packageFileFolderAfterExtract, true);
				if (!Download("Test", latestVersion, ServerUrl, packageFileFolder)) return appBannerVersion;
				// Download names the file after the server's Content-Disposition header, so a
				// reply whose file name is not DocumentsWebBanner.zip ends the update here with
				// the old version.
				if (File.Exists(zipPackageFile) == false)
					return appBannerVersion;
				// The archive is expected to hold a DocumentsWebBanner folder. That folder
				// replaces the banner folder, and the temporary folder is then removed with
				// everything in it.
				Packing.ExtractZipFile(zipPackageFile, null, packageFileFolder);
				if (Directory.Exists(webBannerPath))
					Directory.Delete(webBannerPath, true);
				Directory.Move(packageFileFolderAfterExtract, webBannerPath);
				if (Directory.Exists(packageFileFolder))
					Directory.Delete(packageFileFolder, true);
				return latestVersion;
			}
			catch
			{
				return appBannerVersion;
			}
		}

        private static bool Download(string bannerName, string bannerVersion, string serverUrl, string outputDir)
        {
            try
            {
                // Sends Name and Version as a form-encoded POST body and waits up to 100000 ms,
                // that is 100 seconds.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverUrl + "Banner/Download");
                request.Method = "POST";
                request.Timeout = 100000;
                request.ContentType = "application/x-www-form-urlencoded";

                string para = "Name=" + bannerName + "&Version=" + bannerVersion;
                byte[] arrByte = Encoding.UTF8.GetBytes(para);
                request.ContentLength = arrByte.Length;

                Stream outstream = request.GetRequestStream();
                outstream.Write(arrByte, 0, arrByte.Length);
                outstream.Close();

                WebResponse response = request.GetResponse();

                // A missing Content-Disposition header makes the ContentDisposition constructor
                // throw, and the catch turns that into false. Path.GetFileName keeps only the last
                // part of the server's file name.
                var contentDispHeader = response.Headers["Content-Disposition"];
                var contentDisp = new ContentDisposition(contentDispHeader);
                var filename = Path.GetFileName(contentDisp.FileName);

                // With no positive ContentLength nothing is written, yet the method still returns
                // true; Update's file existence check then stops the update.
                if (response.ContentLength > 0)
                {
                    using (var fileStream = File.Create(Path.Combine(outputDir, filename)))
                    {
                        byte[] fileBuffer = new byte[1024];
                        using (var stream = response.GetResponseStream())
                        {
                            int bytesRead;
                            while ((bytesRead = stream.Read(fileBuffer, 0, 1024)) != 0)
                                fileStream.Write(fileBuffer, 0, bytesRead);
                        }
                    }
                }
                response.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool GetCurrentVersion(string bannerName, string serverUrl, out string result)
        {
            result = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverUrl + "Banner/GetCurrentVersion");
                request.Method = "POST";
                request.Timeout = 100000;
                request.ContentType = "application/x-www-form-urlencoded";

                string para = "Name=" + bannerName;
                byte[] arrByte = Encoding.UTF8.GetBytes(para);
                request.ContentLength = arrByte.Length;

                Stream outstream = request.GetRequestStream();
                outstream.Write(arrByte, 0, arrByte.Length);
                outstream.Close();

                WebResponse response = request.GetResponse();
                using (Stream instream = response.GetResponseStream())
                {
                    if (response.ContentLength > 0)
                    {
                        var reader = new StreamReader(instream, Encoding.UTF8);
                        result = reader.ReadToEnd();
                    }
                }
                response.Close();

                // The reply must begin with "100", and the version is everything from the fifth
                // character on, so "100 abc" gives "abc". A reply shorter than three characters
                // makes Substring throw and the method return false. That includes the empty
                // result left when ContentLength is not positive.
                if (result.Substring(0, 3) == "100")
                {
                    result = result.Substring(4);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
