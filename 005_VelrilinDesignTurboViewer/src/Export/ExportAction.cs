/*
 * Builds HTML email bodies for sharing a file, posting a cloud link or inviting viewers, and hands
 * each one to Android's share chooser. Each public send method builds a subject and an HTML body
 * and then calls Sender. The file and cloud bodies end with the footer from GetMailFooter, while
 * the invitation body fills template tokens from the static Tokens table plus one per-call entry.
 * Sender builds an ActionSend intent on the application's synchronization context and starts a
 * chooser from the current top activity, resolved through Mvx.
 */
using Android.App;
using Android.Content;
using Android.Text;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using System.IO;
using System.Collections.Generic;
using Stream = Android.Net.Uri;

namespace Velrilin.Design.TurboViewer.Export
{
    public class ExportAction : IExportAction
    {
        #region Properties

        /// <summary>
        /// Maps token names to the values TemplateParser substitutes for {%=name%} placeholders;
        /// the table is static and shared, so callers copy it before adding per-call entries.
        /// </summary>
        protected static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>
        {
            {"applicationtitle", AppEdition.GetApplicationTitle},
            {"appstore", AppEdition.GetApplicationViewerUrl},
            {"acadurl", "http://plugins.example/autocad"},
            {"reviturl", "http://plugins.example/revit"}
        };

        #endregion Properties

        #region Methods

        public void SendEmail(List<string> emailList = null)
        {
            // With an empty subject and body and no recipients or attachment, the mail app opens
            // blank for the user to fill in.
            Sender(string.Empty, string.Empty);
        }

        public void SendEmailInvitation(List<string> emails)
        {
            var parser = new TemplateParser();

            // The two placeholders become, for example, "award-winning <title>" when
            // IsTurboViewerFamily is true, or just "<title>" otherwise, because the token value
            // carries its own trailing space.
            var toViewers = "Adding you to my mobile viewing network, powered by " + "{%=awardwinning%}" + "{%=applicationtitle%}.";

            string footer =
                string.Format(
                    "<p>{0}<br>{1}</p>" +
                    "<p>{2}<br>{3}</p>" +
                    "<p>{4}<br>{5}</p>" +
                    "<p>{6}<br>{7}</p>",
                    "To view my designs on iOS Mobile: ", "<a href='https://apps.example/ios/viewer'>https://apps.example/ios/viewer</a>",
                    "To view on Android Mobile: ", "<a href='https://apps.example/android/viewer'>https://apps.example/android/viewer</a>",
                    "For AutoCAD: ", "<a href='https://plugins.example/autocad'>https://plugins.example/autocad</a>",
                    "For Revit: ", "<a href='https://plugins.example/revit'>https://plugins.example/revit</a>"
                );

            // Copying keeps the added awardwinning entry out of the shared static table; adding it
            // to Tokens directly would throw on the second invitation because the key would
            // already exist.
            var tokens = new Dictionary<string, string>(Tokens);
            tokens.Add("awardwinning", (AppEdition.IsTurboViewerFamily ? "award-winning " : string.Empty));

            string modifiedFooter = toViewers + footer;
            string message = parser.ReplaceTokens(modifiedFooter, tokens);

            // Invitees go into Bcc, so recipients don't see one another's addresses.
            Sender("Invitation", message, emails);
        }

        public void SendEmail(FileInfo fileInfo, List<string> emailList)
        {
            var subject = "Sharing: " + fileInfo.Name;
            string footer = string.Format("<p>{0}: <b>{1}</b> ({2})</p>{3}",
                "Sending you the following file", fileInfo.Name, fileInfo.Size(),
                GetMailFooter());
            // The full path lets Sender attach the file as a file Uri.
            Sender(subject, footer, emailList, fileInfo.FullName);
        }

        public void SendEmail(ICloudFileTransferProcess process, string link, List<string> emailList)
        {
            var subject = string.Format("Posting {0} to {1}.", process.FileName, process.CloudType);
            string footer = string.Format("<p>{0} {1}: <b><a href='{2}'>{3}</a></b></p>{4}",
                "Posted the following file to", process.CloudType, link, process.FileName,
                GetMailFooter());
            Sender(subject, footer);
        }

        public string GetMailFooter()
        {
            return string.Format(
                "<p>{0}<br>{1}</p>" +
                "<p>{2}<br>{3}</p>" +
                "<p>{4}<br>{5}</p>" +
                "<p>{6}<br>{7}</p>" +
                " <p>{8} &nbsp; <i>{9}.</i></p>",
                "To view on iOS Mobile: ", "<a href='https://apps.example/ios/viewer'>https://apps.example/ios/viewer</a>",
                "To view on Android Mobile: ", "<a href='https://apps.example/android/viewer'>https://apps.example/android/viewer</a>",
                "For AutoCAD: ", "<a href='https://plugins.example/autocad'>https://plugins.example/autocad</a>",
                "For Revit: ", "<a href='https://plugins.example/revit'>https://plugins.example/revit</a>",
                (AppEdition.IsTurboViewerFamily ? "Powered by award-winning" : "Powered by"), AppEdition.GetApplicationTitle
                );
        }

        // Private methods

        private static void Sender(string subject, string message, List<string> emailList = null, string filePath = null)
        {
            var synchronizationContext = Application.SynchronizationContext;
            // Send runs the delegate synchronously on the application's context, so a caller on a
            // worker thread waits until the chooser has been started, and the intent and activity
            // calls happen there rather than on the calling thread.
            synchronizationContext.Send(ignored =>
            {
                var email = new Intent(Intent.ActionSend);
                // The mail MIME type limits the chooser to apps that handle email.
                email.SetType("message/rfc822");

                email.PutExtra(Intent.ExtraSubject, subject);

                // A null or empty list adds no Bcc extra, leaving recipients to the user.
                if (emailList != null && emailList.Count > 0)
                {
                    string[] mailArray = emailList.ToArray();
                    email.PutExtra(Intent.ExtraBcc, mailArray);
                }
                // Converting the HTML to styled text makes the tags render as formatting instead
                // of appearing literally in the body.
                var body = Html.FromHtml(message);
                email.PutExtra(Intent.ExtraText, body);

                // Stream is an alias for Android.Net.Uri here, so the attachment is passed in
                // ExtraStream as a file Uri.
                if (filePath != null)
                    email.PutExtra(Intent.ExtraStream, Stream.FromFile(new Java.IO.File(filePath)));

                // The chooser is started from whichever activity is on top at send time, as
                // resolved from the MvvmCross container.
                var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

                activity.StartActivity(Intent.CreateChooser(email, "Send mail"));
            }, null);
        }

        #endregion Methods
    }
}
