/*
 * Hosts the file browser as a single-instance activity. Once MvvmCross attaches the view model, it
 * inflates the file grid and gives the view model the grid's SetSelection. It adds one menu entry
 * that opens the settings activity, and it passes each resume on to the view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.CustomControls;

namespace Velrilin.Design.TurboViewer.Views
{
    [Activity(
        LaunchMode = LaunchMode.SingleInstance, Theme="@style/FileManagerTheme"
        )]
    public class FileManager : MvxFragmentActivity
    {
        /// <summary>
        /// Direct cast of the framework's view model, so another view model type throws here.
        /// </summary>
        public FileManagerViewModel FileManagerViewModel => (FileManagerViewModel)ViewModel;

        protected override void OnViewModelSet()
        {
            SetContentView(Resource.Layout.FileManagerView);
            // After a refresh or a page of the preview the view model scrolls the file list to the item.
            FileManagerViewModel.SetSelectedItemAction = ((VelrilinMvxGridView)FindViewById(Resource.Id.mvx_MvxGridView1)).SetSelection;
        }

        /// <summary>
        /// Any menu item, not only the one added below, opens SettingsActivity and reports the
        /// event as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.StartActivity(new Android.Content.Intent(this, typeof(SettingsActivity)));
            return true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, 1, 0, "Application Settings");
            base.OnCreateOptionsMenu(menu);
            return true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs after the base resume, so the activity is back in the foreground before the
            // view model reacts.
            FileManagerViewModel.OnResume();
        }

    }
}
