/*
 * Builds the alert dialog shown for the app's user-interaction service. The layout id and title
 * come from the fragment arguments; the bound view model and the button callbacks come from the
 * service resolved through Mvx. Each button runs its action and then clears the service's current
 * dialog view model. The service must hold the actions and the dialog type before the fragment
 * creates its dialog, because they are read at that point.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Android.Text;
using Android.Content;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Core.ViewModels;
using Cirrious.MvvmCross.ViewModels;

namespace Velrilin.Design.TurboViewer.CustomControls.Dialogs
{
    public class CustomDialog : MvxDialogFragment
    {
        public override Android.App.Dialog OnCreateDialog(Bundle savedState)
        {
            // The binding context has to exist before BindingInflate below, which inflates the
            // layout through it.
            EnsureBindingContextSet(savedState);

            SetStyle(Android.Support.V4.App.DialogFragment.StyleNormal, 0);  

            var view = this.BindingInflate(Arguments.GetInt("LayoutId"), null);

            var alert = new AlertDialog.Builder(Activity);
            alert.SetView(view);

            alert.SetTitle(Arguments.GetString("Title"));

            var userInteraction = Mvx.Resolve<IUserInteraction>();

            // The actions are copied into locals that the button handlers capture, so a later
            // change on the service does not alter buttons already built.
            var retryAction = userInteraction.CustomDialogRetryAction;
            var skipAction = userInteraction.CustomDialogSkipAction;
            var cancelAction = userInteraction.CustomDialogCancelAction;
            var okAction = userInteraction.CustomDialogOkAction;
           
            var positiveButtonLabel = "Ok";
            var negativeButtonLabel = "Cancel";

            // For save-to-file dialogs, the same two actions get the label Save as... on the
            // positive button and Overwrite on the negative one.
            if (userInteraction.CurrentDialogType == DialogTypes.SaveToFile)
            {
                positiveButtonLabel = "Save as...";
                negativeButtonLabel = "Overwrite";
            }

            /// Set the current viewmodel for the dialog, so it always get rebinded on config changes.
            ViewModel = userInteraction.CurrentDialogViewModel;
                
            if (retryAction != null)
            {
                alert.SetPositiveButton("Retry", (s, a) =>
                                        {
                                            retryAction();
                                            userInteraction.CurrentDialogViewModel = null;
                                        });
            }

            if (userInteraction.CustomDialogSkipAction != null)
            {
                alert.SetNeutralButton("Skip", (s, a) =>
                                       {
                                           skipAction();
                                           userInteraction.CurrentDialogViewModel = null;
                                       });
            }

            if (userInteraction.CustomDialogCancelAction != null)
            {
                alert.SetNegativeButton(negativeButtonLabel, (s, a) =>
                                        {
                                            cancelAction();
                                            userInteraction.CurrentDialogViewModel = null;
                                        });
            }

            // The builder holds one positive button, so when both the Retry and Ok actions are
            // present this later call replaces Retry with Ok.
            if (okAction != null)
            {
                alert.SetPositiveButton(positiveButtonLabel, (s, a) =>
                                        {
                                            okAction();
                                            userInteraction.CurrentDialogViewModel = null;
                                        });
            }

            return alert.Create(); 
        }
    }
}
