// Stand-in for MvvmCross's MvxAndroidMainThreadDispatcher and MvxAndroidViewDispatcher: the UI thread of the phone,
// and navigation handed to the presenter on it.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Cirrious.CrossCore;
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
        /// On the UI thread the action runs at once; from another thread it is queued on the UI thread. As in
        /// MvvmCross, an exception does not reach the caller: it is traced and thrown again on the UI thread's next
        /// turn, where the phone reports it.
        /// </summary>
        public bool RequestMainThreadAction(Action action)
        {
            SynchronizationContext ui = Application.SynchronizationContext;
            if (SynchronizationContext.Current != ui)
            {
                ui.Post(state => action(), null);
                return true;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Mvx.Error("Exception masked {0}: {1}", e.GetType().Name, e.Message);
                ExceptionDispatchInfo error = ExceptionDispatchInfo.Capture(e);
                ui.Post(state => error.Throw(), null);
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
