/*
 * An Android WebView that can be driven through bindable properties: setting Request loads a URL,
 * and LoadFinishedCommand and OverrideUrlLoad are stored on one CustomWebViewClient that both
 * constructors attach.
 */
using Android.Content;
using Android.Util;
using Android.Webkit;
using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class BindableWebView : WebView
    {
        private string _request;

        private readonly CustomWebViewClient _customWebViewClient = new CustomWebViewClient();

        public BindableWebView(Context context, IAttributeSet attributes) : base(context, attributes) { Init(); }

        public BindableWebView(Context context) : base(context) { Init(); }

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
                // Null or empty values are ignored, so the current page stays loaded and the
                // getter keeps returning the last accepted request.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                _request = value;
                // GuessUrl turns loose input, such as a bare host name, into a full URL before it
                // is loaded.
                LoadUrl(URLUtil.GuessUrl(_request));
            }
        }

        public bool OverrideUrlLoad
        {
            set { _customWebViewClient.OverrideUrlLoad = value; }
        }
        
        /// <summary>
        /// Both constructors call this, so the shared client receives this view's navigation
        /// callbacks whichever constructor the layout inflater uses.
        /// </summary>
        private void Init()
        {
            SetWebViewClient(_customWebViewClient);

            Settings.JavaScriptEnabled = true;
            // Overview mode together with a wide viewport zooms pages out to fit the view's width.
            Settings.LoadWithOverviewMode = true;
            Settings.UseWideViewPort = true;
        }
    }
}
