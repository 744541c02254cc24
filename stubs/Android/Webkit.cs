// Stand-in for Android's Android.Webkit (WebView, WebViewClient, WebSettings, URLUtil, MimeTypeMap),
// Android.Net.Uri and Android.Net.Http.SslError. The WebView draws no page: LoadUrl reports the page
// finished (WebViewClient.OnPageFinished) on the UI thread's next turn. A file page (file:// address) is
// read for its links (<a href>); a tap on the web view lands on the page's first link, which the client
// sees in ShouldOverrideUrlLoading and, unless it takes it over, is loaded. A sign-in page - an address
// with a redirect_uri parameter, which the SharpBox stand-in gives the whole callback address in - is
// followed straight to that callback as if the user agreed; the client sees the callback in
// ShouldOverrideUrlLoading and, unless it takes it over, in OnPageFinished.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App.StandIn;
using Android.Content;
using Android.Net.Http;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        private WebViewClient _client;
        private List<string> _links = new List<string>();

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>The address of the page shown.</summary>
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            _client = client;
        }

        public void LoadUrl(string url)
        {
            Phone.UiThread.Post(_ => Load(url), null);
        }

        /// <summary>A tap follows the page's first link; without one it is a plain click.</summary>
        public override bool PerformClick()
        {
            var link = _links.FirstOrDefault();
            if (link == null)
            {
                return base.PerformClick();
            }
            if (_client?.ShouldOverrideUrlLoading(this, link) != true)
            {
                LoadUrl(link);
            }
            return true;
        }

        private void Load(string url)
        {
            Url = url;
            _links = Links(url);
            _client?.OnPageFinished(this, url);
            string callback;
            if (Query(url).TryGetValue("redirect_uri", out callback) && _client?.ShouldOverrideUrlLoading(this, callback) != true)
            {
                Load(callback);
            }
        }

        /// <summary>The absolute addresses of a file page's links, in page order; none for other pages.</summary>
        private static List<string> Links(string url)
        {
            System.Uri page;
            if (!System.Uri.TryCreate(url, UriKind.Absolute, out page) || !page.IsFile || !File.Exists(page.LocalPath))
            {
                return new List<string>();
            }
            return Regex.Matches(File.ReadAllText(page.LocalPath), "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase)
                .Select(match => new System.Uri(page, match.Groups[1].Value).AbsoluteUri)
                .ToList();
        }

        private static Dictionary<string, string> Query(string url)
        {
            var start = url.IndexOf('?');
            return start < 0
                ? new Dictionary<string, string>()
                : url.Substring(start + 1).Split('#')[0].Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split('=', 2))
                    .GroupBy(pair => System.Uri.UnescapeDataString(pair[0]))
                    .ToDictionary(group => group.Key, group => System.Uri.UnescapeDataString(group.First().ElementAtOrDefault(1) ?? string.Empty));
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            handler.Cancel();
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool LoadWithOverviewMode { get; set; }

        public bool UseWideViewPort { get; set; }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public void Cancel()
        {
        }
    }

    public static class URLUtil
    {
        /// <summary>An address without a scheme becomes an http one: "example.com" gives "http://example.com/".</summary>
        public static string GuessUrl(string inUrl)
        {
            if (Regex.IsMatch(inUrl, "^[a-zA-Z][a-zA-Z0-9+.-]*:"))
            {
                return inUrl;
            }
            return "http://" + inUrl + (inUrl.Contains('/') ? string.Empty : "/");
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["txt"] = "text/plain", ["htm"] = "text/html", ["html"] = "text/html", ["xml"] = "text/xml",
            ["png"] = "image/png", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["gif"] = "image/gif",
            ["bmp"] = "image/bmp", ["pdf"] = "application/pdf", ["zip"] = "application/zip"
        };

        private MimeTypeMap()
        {
        }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension after the last dot of the address's last segment, "" when none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            var path = url.Split('#')[0].Split('?')[0];
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            var extension = dot < 0 ? string.Empty : name.Substring(dot + 1);
            return Regex.IsMatch(extension, @"^[a-zA-Z_0-9.\-()%]+$") ? extension : string.Empty;
        }

        public string GetMimeTypeFromExtension(string extension)
        {
            return Types.GetValueOrDefault(extension.ToLowerInvariant());
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        /// <summary>"content", "file", "http"...; null for a relative reference.</summary>
        public string Scheme
        {
            get
            {
                var match = Regex.Match(_text, "^([a-zA-Z][a-zA-Z0-9+.-]*):");
                return match.Success ? match.Groups[1].Value : null;
            }
        }

        /// <summary>The decoded path: after the scheme and the authority, before the query and fragment.</summary>
        public string Path
        {
            get
            {
                var rest = Scheme == null ? _text : _text.Substring(Scheme.Length + 1);
                if (rest.StartsWith("//"))
                {
                    var slash = rest.IndexOf('/', 2);
                    rest = slash < 0 ? string.Empty : rest.Substring(slash);
                }
                else if (Scheme != null)
                {
                    return null;
                }
                return System.Uri.UnescapeDataString(rest.Split('#')[0].Split('?')[0]);
            }
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}
