// Stand-in for the web banner server that WebBannerHelper asks: a small HTTP server on 127.0.0.1 answering
// POST <BaseUrl>Banner/GetCurrentVersion (form Name=...) with "100 <version>" and POST <BaseUrl>Banner/Download
// (form Name=...&Version=...) with the banner zip, named DocumentsWebBanner.zip by its Content-Disposition.
//
// The folder it serves (<device>/banner) holds one folder per banner name, e.g. banner/Test/ with
//   version.txt           the banner's current version (its text, trimmed)
//   DocumentsWebBanner/   the banner's files, zipped on each download with the folder itself at the top.
// A name without such a folder, or a download of another version, is answered 404 Not Found.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BannerServer
{
    public class BannerHttpServer
    {
        private const string _bannerFolderName = "DocumentsWebBanner";

        private string _folder;
        private HttpListener _listener;
        private Thread _thread;

        /// <summary>
        /// The address the requests go to, e.g. http://127.0.0.1:8090/TurboApps/.
        /// </summary>
        public string BaseUrl { get; private set; }

        /// <summary>
        /// Serves the folder on 127.0.0.1 at the port (0: a free port, see <see cref="BaseUrl"/>).
        /// </summary>
        public void Start(string folder, int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }

            _folder = folder;
            BaseUrl = "http://127.0.0.1:" + port + "/TurboApps/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "Banner server" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }

                using (var response = context.Response)
                {
                    // One request a connection, so no client keeps a connection to a server that has stopped.
                    response.KeepAlive = false;
                    Answer(context.Request, response);
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var form = ReadForm(request);
            string name;
            form.TryGetValue("Name", out name);
            var bannerFolder = string.IsNullOrEmpty(name) ? null : Path.Combine(_folder, name);
            var versionFile = bannerFolder == null ? null : Path.Combine(bannerFolder, "version.txt");
            var version = versionFile != null && File.Exists(versionFile) ? File.ReadAllText(versionFile).Trim() : null;
            var action = request.Url.AbsolutePath.Substring(new Uri(BaseUrl).AbsolutePath.Length);

            if (request.HttpMethod != "POST" || version == null)
            {
                response.StatusCode = (int) HttpStatusCode.NotFound;
            }
            else if (action == "Banner/GetCurrentVersion")
            {
                Send(response, Encoding.UTF8.GetBytes("100 " + version), "text/plain; charset=utf-8");
            }
            else if (action == "Banner/Download" && form.ContainsKey("Version") && form["Version"] == version
                && Directory.Exists(Path.Combine(bannerFolder, _bannerFolderName)))
            {
                response.AddHeader("Content-Disposition", "attachment; filename=" + _bannerFolderName + ".zip");
                Send(response, Zip(Path.Combine(bannerFolder, _bannerFolderName)), "application/zip");
            }
            else
            {
                response.StatusCode = (int) HttpStatusCode.NotFound;
            }
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
            }

            return form;
        }

        private static byte[] Zip(string folder)
        {
            var zipFile = Path.GetTempFileName();
            try
            {
                File.Delete(zipFile);
                ZipFile.CreateFromDirectory(folder, zipFile, CompressionLevel.Optimal, true);
                return File.ReadAllBytes(zipFile);
            }
            finally
            {
                File.Delete(zipFile);
            }
        }

        private static void Send(HttpListenerResponse response, byte[] content, string contentType)
        {
            response.ContentType = contentType;
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }
    }
}
