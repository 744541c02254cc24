/*
 * Builds the object properties popover. On each view creation it removes a leftover child
 * fragment, puts a new TabControl into the tab frame and inflates the Properties layout that holds
 * that frame. No view model is assigned here.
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
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Android.Support.V4.App;


namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class EditableObjectProperties : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // A non-null list means a child was added before, such as on recreation, and only its
            // first entry is removed.
            if (this.ChildFragmentManager.Fragments != null)
            {
                var fragment2 = this.ChildFragmentManager.Fragments[0];
                if (fragment2 != null)
                {
                    var transaction2 = this.ChildFragmentManager.BeginTransaction();
                    transaction2.Remove(fragment2);
                    transaction2.Commit();
                }
            }

            var fragment = new TabControl();

            var transaction = this.ChildFragmentManager.BeginTransaction();
            // Replace clears whatever sits in tabControlFrame. The frame belongs to the layout
            // inflated below and is looked up when the committed transaction runs, not now.
            transaction.Replace(Resource.Id.tabControlFrame, fragment, "TabControl");
            transaction.Commit();

            return this.BindingInflate(Resource.Layout.Properties, null);

        }
    }
}
