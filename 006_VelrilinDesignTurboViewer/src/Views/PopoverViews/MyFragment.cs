/*
 * Inflates the MyFragment layout with MvvmCross binding. No view model is assigned here, so it
 * binds to none unless one is set on the fragment from outside.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;


namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class MyFragment : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(layout, container, savedInstanceState);

            return this.BindingInflate(Resource.Layout.MyFragment, null);

        }
    }
}
