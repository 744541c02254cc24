// Stand-in for MvvmCross's MvxAndroidMainThreadDispatcher and MvxAndroidViewDispatcher: the UI thread of the phone,
// and navigation handed to the presenter on it.
using System;
using System.Threading;
using Android.App;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxAndroidViewDispatcher : MvxMainThreadDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxAndroidViewPresenter _presenter;

        public MvxAndroidViewDispatcher(IMvxAndroidViewPresenter presenter)
        {
            _presenter = presenter;
        }

        /// <summary>
        /// On the UI thread the action runs at once; from another thread it is queued on the UI thread.
        /// </summary>
        public bool RequestMainThreadAction(Action action)
        {
            SynchronizationContext ui = Application.SynchronizationContext;
            if (SynchronizationContext.Current == ui)
            {
                action();
            }
            else
            {
                ui.Post(state => action(), null);
            }
            return true;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            return RequestMainThreadAction(() => _presenter.Show(request));
        }

        public bool Close(IMvxViewModel viewModel)
        {
            return RequestMainThreadAction(() => _presenter.Close(viewModel));
        }
    }
}
