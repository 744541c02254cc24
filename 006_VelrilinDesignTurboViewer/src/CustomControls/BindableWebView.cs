/*
 * A WebView that exposes bindable properties: setting Request loads a URL, and LoadFinishedCommand
 * and OverrideUrlLoad are passed on to one CustomWebViewClient instance that both constructors
 * install through Init.
 */
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class BindableWebView : WebView
    {
        private readonly CustomWebViewClient _customWebViewClient = new CustomWebViewClient();
        private string _request;

        public BindableWebView(Context context, IAttributeSet attributes) : base(context, attributes)
        {
            Init();
        }

        public BindableWebView(Context context) : base(context)
        {
            Init();
        }

        /// <summary>
        /// Stored only on the client; when the command runs depends on CustomWebViewClient.
        /// </summary>
        public ICommand LoadFinishedCommand
        {
            get { return _customWebViewClient.LoadFinishedCommand; }
            set { _customWebViewClient.LoadFinishedCommand = value; }
        }

        public string Request
        {
            get { return _request; }
            set
            {
                // Null or empty values are ignored, so clearing the binding keeps the current page
                // and the last request.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                _request = value;
                // GuessUrl normalises loosely typed text into a URL before it is loaded.
                LoadUrl(URLUtil.GuessUrl(_request));
            }
        }

        public bool OverrideUrlLoad
        {
            set { _customWebViewClient.OverrideUrlLoad = value; }
        }

        private void Init()
        {
            SetWebViewClient(_customWebViewClient);
            // Overview mode together with a wide viewport makes pages open zoomed out to fit the
            // view width.
            Settings.JavaScriptEnabled = true;
            Settings.LoadWithOverviewMode = true;
            Settings.UseWideViewPort = true;
        }
    }
}
