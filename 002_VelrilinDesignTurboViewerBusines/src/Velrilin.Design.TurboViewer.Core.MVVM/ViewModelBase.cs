using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.IoC;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// Base of the app's view models: the services container, the title shown above the screen or
    /// popover, the view lifecycle hooks and closing the popover that hosts the view model.
    /// </summary>
    public class ViewModelBase : MvxViewModel, IDataChanged
    {
        private string _titleText;

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                if (_titleText == value)
                {
                    return;
                }

                _titleText = value;
                RaisePropertyChanged(() => TitleText);
            }
        }

        protected InstanceContainer InstanceResolver
        {
            get { return ApplicationBase.InstanceResolver; }
        }

        /// <summary>
        /// Closes the popover that shows this view model. The parameter is not read.
        /// </summary>
        public virtual void ClosePopover(object parameter = null)
        {
            Mvx.Resolve<IUserInteraction>().CloseCurrentPopover();
        }

        public virtual void DataChanged()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
