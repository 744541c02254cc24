/*
 * Web view client that reports finished page loads through a bindable command. When
 * OverrideUrlLoad is on, it sends plain http links to an outside viewer instead of loading them in
 * place.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.Webkit;
using Java.Net;
using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class CustomWebViewClient : WebViewClient
    {
        public ICommand LoadFinishedCommand { get; set; }
        public bool OverrideUrlLoad { get; set; }

        public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, SslError error)
        {
            // Any certificate error cancels the request, so that page does not load.
            handler.Cancel();
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            if (LoadFinishedCommand != null)
            {
                LoadFinishedCommand.Execute(url);
            }
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            // The prefix match is exact, so an https link returns false and the web view loads it
            // itself.
            if (OverrideUrlLoad && url != null && url.StartsWith("http://", StringComparison.InvariantCulture))
            {
                view.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                return true;
            }

            return false;
        }
    }
}
