/*
 * Builds an alert dialog around a bound layout. The layout id and title come from the fragment's
 * arguments, while the view model and button callbacks come from the IUserInteraction service
 * resolved at creation time. ShowCustomDialog in UserInteraction must store those actions and the
 * view model on the service before the fragment is shown, because OnCreateDialog reads them then.
 * Each button runs its action and then clears the service's current dialog view model.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Binding.Droid;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;


namespace Velrilin.Design.TurboViewer.CustomControls.Dialogs
{
    public class CustomDialog : MvxDialogFragment
    {
        public override Dialog OnCreateDialog(Bundle savedState)
        {
            // Sets up the binding context that BindingInflate below needs to inflate the layout
            // with bindings.
            EnsureBindingContextSet(savedState);

            SetStyle(StyleNormal, 0);

            // Arguments must carry the LayoutId and Title keys that ShowCustomDialog puts in; a
            // missing LayoutId reads as 0.
            var view = this.BindingInflate(Arguments.GetInt("LayoutId"), null);

            var builder = new AlertDialog.Builder(Activity);
            builder.SetView(view);
            builder.SetTitle(Arguments.GetString("Title"));

            // Callbacks are read from the shared service, not the bundle, so they are whatever the
            // latest ShowCustomDialog call stored.
            var uiService = Cirrious.CrossCore.Mvx.Resolve<IUserInteraction>();
            var retryAction = uiService.CustomDialogRetryAction;
            var skipAction = uiService.CustomDialogSkipAction;
            var cancelAction = uiService.CustomDialogCancelAction;
            var okAction = uiService.CustomDialogOkAction;

            string okButtonText = "Ok";
            string cancelButtonText = "Cancel";

            // Replace-markups dialogs relabel the same ok and cancel callbacks as save-as and overwrite.
            if (uiService.CurrentDialogType == DialogTypes.ReplaceMarkups)
            {
                okButtonText = "Save as...";
                cancelButtonText = "Overwrite";
            }

            // The view model is handed over through the service as well; the buttons below set it
            // back to null after their action runs.
            ViewModel = uiService.CurrentDialogViewModel;

            // A button is added only when its action is non-null, so a dialog shown with just an
            // ok action has a single button.
            if (retryAction != null)
                builder.SetPositiveButton("Retry", (s, a) =>
                {
                    retryAction();
                    uiService.CurrentDialogViewModel = null;
                });

            if(uiService.CustomDialogSkipAction != null)
                builder.SetNeutralButton("Skip", (s, a) =>
                {
                    skipAction();
                    uiService.CurrentDialogViewModel = null;
                });

            if (uiService.CustomDialogCancelAction != null)
                builder.SetNegativeButton(cancelButtonText, (s, a) =>
                {
                    cancelAction();
                    uiService.CurrentDialogViewModel = null;
                });

            if (okAction != null)
                builder.SetPositiveButton(okButtonText, (s, a) =>
                {
                    okAction();
                    uiService.CurrentDialogViewModel = null;
                });

            return builder.Create();
        }         
    }        
}
