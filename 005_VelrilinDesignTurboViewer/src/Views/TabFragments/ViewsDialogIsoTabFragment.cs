/*
 * Tab page of type ViewIso with the title Views that inflates the ViewDialogIsoTab layout. The
 * Views popover creates it when perspective is not allowed and passes the popover view model to it
 * through an initializer.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class ViewsDialogIsoTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.ViewIso; }
        }

        public override string Title
        {
            get { return "Views"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.ViewDialogIsoTab, null);
        }
    }
}    
