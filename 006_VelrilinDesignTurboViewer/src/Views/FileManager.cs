using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.CustomControls;

namespace Velrilin.Design.TurboViewer.Views
{
    /// <summary>
    /// SingleInstance keeps one file manager activity in its own task, so starting it again brings
    /// the existing instance forward.
    /// </summary>
    [Activity(
        LaunchMode = LaunchMode.SingleInstance, Theme="@style/FileManagerTheme"
        )]
    public class FileManager : MvxFragmentActivity
    {
        public FileManagerViewModel FileManagerViewModel => (FileManagerViewModel)ViewModel;

        protected override void OnViewModelSet()
        {
            SetContentView(Resource.Layout.FileManagerView);
            var files = (VelrilinMvxGridView)FindViewById(Resource.Id.ListView);
            // After a refresh or a page of the preview the view model scrolls the list to the item.
            FileManagerViewModel.SetSelectedItemAction = files.SetSelection;
            // In edit mode a tap checks or unchecks the item, as a list in multiple-choice mode does.
            files.ItemClick = new Command(items =>
            {
                var item = (FileManagerItemModel)items[0];
                if (FileManagerViewModel.IsEditing)
                    item.Checked = !item.Checked;
                else
                    FileManagerViewModel.ItemClickCommand.Execute(item);
            });
        }

        /// <summary>
        /// Every menu item opens the settings activity, because the only item added is the settings
        /// entry; a second item would need a check on its id.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.StartActivity(new Android.Content.Intent(this, typeof(SettingsActivity)));
            return true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Group 0, item id 1, order 0.
            menu.Add(0, 1, 0, "Application Settings");
            base.OnCreateOptionsMenu(menu);
            return true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs after the base resume so the view model reacts once the activity is back in the
            // foreground.
            FileManagerViewModel.OnResume();
        }

    }
}
