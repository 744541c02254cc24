using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.MVVM;

namespace Velrilin.Design.TurboViewer.Business
{
	/// <summary>
	/// Main application class, defines the first screen of the app's user interface
	/// </summary>
	public class App:ApplicationBase
	{		
		public override void InitializeStartViewModel()
		{		
			// Startup always opens the splash screen first; point this at another view model to
			// start the app elsewhere.
			base.RegisterAppStart<SplashStickersViewModel>();
		}	
	}
}
