/*
 * Tab page of type ViewPerspective with the title Perspective. It inflates the
 * ViewDialogPerspectiveTab layout with binding and assigns no view model here, so its bindings
 * resolve against whatever ViewModel the fragment already holds.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class ViewsDialogPerspectiveTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.ViewPerspective; }
        }

        public override string Title
        {
            get { return "Perspective"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.ViewDialogPerspectiveTab, null);
        }
    }
}    
