/*
 * Fragment that binds the Layouts_EditableObjectTabs layout to IUserInteraction's
 * CurrentPopoverViewModel. That value is read once, at view creation.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Layouts : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;
            return this.BindingInflate(Resource.Layout.Layouts_EditableObjectTabs, null);
        }
    }
}    
