using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Framework.IoC;

namespace Velrilin.Design.TurboViewer.Core
{
    /// <summary>
    /// The MvvmCross application: its start names the first view model. InstanceResolver is the
    /// container of the application built last, through which the setup registers the app's
    /// services and the view models reach them.
    /// </summary>
    public abstract class ApplicationBase : MvxApplication
    {
        protected ApplicationBase()
        {
            InstanceResolver = new InstanceContainer();
        }

        public static InstanceContainer InstanceResolver { get; private set; }

        public override void Initialize()
        {
            InitializeStartViewModel();
        }

        public abstract void InitializeStartViewModel();
    }
}
