/*
 * Perspective views tab that inflates its layout with bindings, reporting ViewPerspective as its
 * kind and "Perspective" as its title.
 */
using Android.Os;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class ViewsDialogPerspectiveTabFragment : BaseTabControlFragment
    {
        #region Overrides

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
            // No view model is assigned here, so the layout binds to whatever ViewModel the
            // fragment already holds when it is inflated.
            return this.BindingInflate(Resource.Layout.ViewsDialogPerspectiveTabView, null);
        }

        #endregion
    }
}
