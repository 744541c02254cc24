/*
 * Builds the settings dialog. On each view creation it removes the first child fragment if any
 * exist, places a new TabControl in the tab frame and inflates the SettingsDialog layout. No view
 * model is assigned here.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Cirrious.CrossCore;
using Android.Support.V4.App;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Settings : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(layout, container, savedInstanceState);


            // Both transactions are committed in order, so the removal runs before the new
            // TabControl takes the frame.
            if (this.ChildFragmentManager.Fragments != null)
            {
                var fragment2 = this.ChildFragmentManager.Fragments[0];
                var transaction2 = this.ChildFragmentManager.BeginTransaction();
                transaction2.Remove(fragment2);
                transaction2.Commit();
            }

            var fragment = new TabControl();

            var transaction = this.ChildFragmentManager.BeginTransaction();
            // The "TabControl" tag lets the tab host be found by tag after the transaction runs.
            transaction.Replace(Resource.Id.tabControlFrame, fragment, "TabControl");
            transaction.Commit();

            return this.BindingInflate(Resource.Layout.SettingsDialog, null);

        }
    }
}
