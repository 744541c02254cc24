/*
 * Tab page of type LayoutItems with a fixed title. It binds the LayoutDialogItemsTab layout and
 * falls back to CurrentPopoverViewModel only when it has no view model yet.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class LayoutsDialogItemListTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.LayoutItems; }
        }

        public override string Title
        {
            get { return "[not localized LayoutItems]"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // A view model assigned before view creation, for example through an object
            // initializer, is kept. Only a null one is replaced.
            if (this.ViewModel == null)
            {
                IUserInteraction userInteraction = Mvx.Resolve<IUserInteraction>();
                this.ViewModel = userInteraction.CurrentPopoverViewModel;
            }

            return this.BindingInflate(Resource.Layout.LayoutDialogItemsTab, null);
        }
    }
}    
