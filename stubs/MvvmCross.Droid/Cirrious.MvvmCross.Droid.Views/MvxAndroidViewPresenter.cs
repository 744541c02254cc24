// Stand-in for MvvmCross's IMvxAndroidViewPresenter and MvxAndroidViewPresenter: a view model request starts the
// activity named after the view model; Close finishes the top activity showing that view model.
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter
    {
        void Show(MvxViewModelRequest request);

        void Close(IMvxViewModel viewModel);
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        /// <summary>
        /// The intent carries the request; it is started from the top activity (or the application before there is one).
        /// </summary>
        public virtual void Show(MvxViewModelRequest request)
        {
            Intent intent = Mvx.Resolve<MvxAndroidViewsContainer>().GetIntentFor(request);
            Context starter = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity ?? Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            starter.StartActivity(intent);
        }

        /// <summary>
        /// Does nothing (but trace) unless the top activity shows that very view model.
        /// </summary>
        public virtual void Close(IMvxViewModel viewModel)
        {
            Activity activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            var view = activity as IMvxAndroidView;
            if (view == null || view.ViewModel != viewModel)
            {
                Mvx.Warning("Ignoring close of {0}: it is not the view model of the top activity", viewModel.GetType().Name);
                return;
            }
            activity.Finish();
        }
    }
}
