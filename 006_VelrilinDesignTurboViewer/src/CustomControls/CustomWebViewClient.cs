/*
 * Web view client that passes each finished page URL to a bindable command and cancels loading on
 * certificate errors. When OverrideUrlLoad is set, it hands plain http links to another app
 * instead of loading them in place.
 */
using Android.Content;
using Android.Webkit;
using Android.Net.Http;
using Android.Net;
using Android.Views;
using System.Windows.Input;
namespace Velrilin.Design.TurboViewer.CustomControls
{
	public class CustomWebViewClient: WebViewClient
	{
		public ICommand LoadFinishedCommand
		{
			get;set;
		}

		public bool OverrideUrlLoad
		{
			get;set;
		}

		public override void OnReceivedSslError (WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
		{
			handler.Cancel();
		}

		public override void OnPageFinished (WebView view, string url)
		{
			if (LoadFinishedCommand != null)
			{
				LoadFinishedCommand.Execute(url);
			}
		}

		public override bool ShouldOverrideUrlLoading (WebView view, string url)
		{
			if (OverrideUrlLoad)
			{
				// Only the http scheme matches here, so https and other links still load inside
				// the view.
				if (url != null && url.StartsWith ("http://", System.StringComparison.OrdinalIgnoreCase)) {
					view.Context.StartActivity(new Intent("android.intent.action.VIEW", Uri.Parse(url)));
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
