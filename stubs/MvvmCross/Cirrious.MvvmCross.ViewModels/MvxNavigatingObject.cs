// Stand-in for MvvmCross's MvxNavigatingObject: ShowViewModel and Close through the view dispatcher.
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected IMvxViewDispatcher ViewDispatcher
        {
            get { return MvxMainThreadDispatcher.Instance as IMvxViewDispatcher; }
        }

        /// <summary>
        /// The public readable properties of parameterValues (an anonymous or any other object) reach the
        /// target's Init methods by name.
        /// </summary>
        protected bool ShowViewModel<TViewModel>(object parameterValues = null) where TViewModel : IMvxViewModel
        {
            IMvxViewDispatcher dispatcher = ViewDispatcher;
            if (dispatcher == null)
            {
                Mvx.Warning("No view dispatcher: cannot show {0}", typeof(TViewModel).Name);
                return false;
            }
            var request = new MvxViewModelRequest(typeof(TViewModel), parameterValues.ToSimplePropertyDictionary(), null);
            return dispatcher.ShowViewModel(request);
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            IMvxViewDispatcher dispatcher = ViewDispatcher;
            if (dispatcher == null)
            {
                Mvx.Warning("No view dispatcher: cannot close {0}", viewModel.GetType().Name);
                return false;
            }
            return dispatcher.Close(viewModel);
        }
    }
}
