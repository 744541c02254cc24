/*
 * Rotates a web banner through local HTML files named ad_1.html, ad_2.html and so on in the banner
 * folder. A thread timer sets Request to the next file's URI every ten seconds, and the sequence
 * starts again at the first file when the next one is missing.
 */
namespace Velrilin.Design.TurboViewer.Business.ViewModels
{
	using System;
	using System.IO;
	using System.Threading;
	using Velrilin.Design.TurboViewer.Core.MVVM;
	using Velrilin.Design.TurboViewer.Framework;
	using Velrilin.Design.TurboViewer.Framework.FileSystem;

	/// <summary>
	/// Web banner view model.
	/// </summary>
	public class WebBannerViewModel : WebViewModelBase
	{
		private const int _delayForUpdateAdMs = 10000;
		private int _currentIndex;
		private readonly Timer _timer;

		public WebBannerViewModel(Action<CloudFileSystemBase> callBack, bool overrideUrlLoad)
			:base(callBack)
		{
			OverrideUrlLoad = overrideUrlLoad;

			TimerCallback timerDelegate = UpdateBanner;
			// The first callback comes after ten seconds, then one follows every ten seconds.
			_timer = new Timer(timerDelegate, new AutoResetEvent(false), _delayForUpdateAdMs, _delayForUpdateAdMs);
			Request = GetNextBanner();
		}

		protected override CloudFileSystemBase FileSystem
		{
			get
			{
				return null;
			}
		}

		protected override string MessageError
		{
			get
			{
				return null;
			}
		}

		protected override void OnLoadFinishedCommand(string result)
		{
		}

		public void UpdateBanner(object obj)
		{
			Request = GetNextBanner();
		}

		private string GetNextBanner()
		{
			string folderForWebBanner = new LocalFileSystem().GetWebBannerFolderPath();
			var fileName = Path.Combine(folderForWebBanner, string.Format("ad_{0}.html", ++_currentIndex));

			// For example, with ad_1 and ad_2 present, index 3 misses, resets to 0, and the
			// recursion returns ad_1. If ad_1 is missing, index 1 skips this reset and an empty
			// string results, so the recursion ends.
			if (_currentIndex > 1 && !File.Exists(fileName))
			{
				_currentIndex = 0;
				return GetNextBanner();
			}

			return File.Exists(fileName) ? new Uri(fileName).AbsoluteUri : string.Empty;
		}
	}
}
