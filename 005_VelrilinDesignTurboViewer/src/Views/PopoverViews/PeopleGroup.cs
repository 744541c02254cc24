/*
 * Fragment that binds Popovers_PeopleGroup to CurrentPopoverChildViewModel. When the fragment is
 * destroyed, it forwards the destruction to that view model.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class PeopleGroup : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;
            return this.BindingInflate(Resource.Layout.Popovers_PeopleGroup, null);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The type check skips the call when ViewModel is null or of another type, so only a
            // PeopleGroupViewModel receives OnDestroy.
            if (this.ViewModel is PeopleGroupViewModel)
            {
                ((PeopleGroupViewModel) this.ViewModel).OnDestroy();
            }
        }
    }
}    
