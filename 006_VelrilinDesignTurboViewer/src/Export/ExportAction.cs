/*
 * Builds email messages for sharing and hands them to Android's mail chooser. Each public send
 * method assembles a subject and an HTML body, and all of them finish in Sender. The file and
 * cloud variants append the store-link block from GetMailFooter. The invitation instead fills
 * placeholders from the static Tokens table. Sender runs on the UI thread through the
 * application's synchronization context, turns the HTML into styled text, puts recipients in BCC,
 * optionally attaches a file and starts a chooser from the current top activity.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.Net;
using Android.Text;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;

using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

using Java.IO;

namespace Velrilin.Design.TurboViewer.Export
{
    /// <summary>
    /// Holds no per-instance state; only the static Tokens table is shared.
    /// </summary>
    public class ExportAction : IExportAction
    {
        /// <summary>
        /// Values are read once, when the type is initialized, so later changes to the edition's
        /// title or viewer URL are not picked up. The table is shared by every instance, so
        /// SendEmailInvitation copies it rather than adding to it.
        /// </summary>
        protected static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>
        {
            {"applicationtitle", AppEdition.GetApplicationTitle},
            {"appstore", AppEdition.GetApplicationViewerUrl},
            {"acadurl", "http://apps.exchange.autodesk.com/ACD/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforautocad:en"},
            {"reviturl", "http://apps.exchange.autodesk.com/RVT/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforrevit2014:en"}
        };        

        /// <summary>
        /// The mail opens with an empty subject and body.
        /// </summary>
        public void SendEmail(List<string> emailList = null)
        {
            // Sends with no attachment; recipients, if any, still go to BCC.
            Sender(string.Empty, string.Empty, emailList);
        }

        public void SendEmailInvitation(List<string> emails)
        {
            var parser = new TemplateParser();

            // The {%=name%} placeholders are handed to TemplateParser.ReplaceTokens together with
            // the tokens dictionary built below.
            const string inviteMessage = "Adding you to my mobile viewing network, powered by {%=awardwinning%}{%=applicationtitle%}.";
            var appStoreMessage =
                string.Format("<p>{0}<br>{1}</p><p>{2}<br>{3}</p><p>{4}<br>{5}</p><p>{6}<br>{7}</p>",
                              "To view my designs on iOS Mobile: ",
                              "<a href='https://itunes.apple.com/us/app/turbosite-standard/id569258399?mt=8'>https://itunes.apple.com/us/app/turbosite-standard/id569258399?mt=8</a>",
                              "To view on Android Mobile: ",
                              "<a href='https://play.google.com/store/apps/details?id=com.velrilin.TurboViewer.Free'>https://play.google.com/store/apps/details?id=com.velrilin.TurboViewer.Free</a>",
                              "For AutoCAD: ",
                              "<a href='https://apps.exchange.autodesk.com/ACD/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforautocad:en'>https://apps.exchange.autodesk.com/ACD/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforautocad:en</a>",
                              "For Revit: ",
                              "<a href='https://apps.exchange.autodesk.com/RVT/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforrevit2014:en'>https://apps.exchange.autodesk.com/RVT/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforrevit2014:en</a>");

            // The copy is needed because adding "awardwinning" to the shared static table would
            // make a second invitation throw on the duplicate key.
            var tokens = new Dictionary<string, string>(Tokens);
            // The trailing space keeps the words apart, giving "award-winning <title>". For other
            // editions the empty value leaves just "<title>" after "by ".
            tokens.Add("awardwinning", AppEdition.IsTurboViewerFamily ? "award-winning " : string.Empty);

            // The store-link paragraphs follow the sentence and pass through the parser with it.
            var raw = inviteMessage + appStoreMessage;
            var body = parser.ReplaceTokens(raw, tokens);

            Sender("Invitation", body, emails);
        }

        public void SendEmail(FileInfo fileInfo, List<string> emailList)
        {
            // For a file named plan.pdf the subject is "Sharing: plan.pdf".
            var subject = "Sharing: " + fileInfo.Name;

            var body = string.Format("<p>{0}: <b>{1}</b> ({2})</p>{3}",
                "Sending you the following file",
                fileInfo.Name,
                fileInfo.Size(),
                GetMailFooter());

            // The full path is what Sender turns into the attachment Uri.
            Sender(subject, body, emailList, fileInfo.FullName);
        }

        /// <summary>
        /// Shares a cloud link rather than the file itself.
        /// </summary>
        public void SendEmail(ICloudFileTransferProcess process, string link, List<string> emailList)
        {
            // CloudType is formatted through its ToString, e.g. "Posting plan.pdf to <cloud>.". No
            // attachment is sent, only the link, which becomes the href with the file name as its
            // text.
            var subject = string.Format("Posting {0} to {1}.", process.FileName, process.CloudType);
            var message = string.Format("<p>{0} {1}: <b><a href='{2}'>{3}</a></b></p>{4}",
                 "Posted the following file to",
                 process.CloudType,
                 link,
                 process.FileName,
                 GetMailFooter());

            Sender(subject, message, emailList);
        }

        public string GetMailFooter()
        {
            // Produces four label/link paragraphs followed by a "Powered by" line with the title
            // in italics and a closing period. The award-winning wording depends on the edition.
            var result = string.Format("<p>{0}<br>{1}</p><p>{2}<br>{3}</p><p>{4}<br>{5}</p><p>{6}<br>{7}</p> <p>{8} &nbsp; <i>{9}.</i></p>",
                         "To view on iOS Mobile: ",
                         "<a href='https://itunes.apple.com/us/app/turbosite-standard/id569258399?mt=8'>https://itunes.apple.com/us/app/turbosite-standard/id569258399?mt=8</a>",
                         "To view on Android Mobile: ",
                         "<a href='https://play.google.com/store/apps/details?id=com.velrilin.TurboViewer.Free'>https://play.google.com/store/apps/details?id=com.velrilin.TurboViewer.Free</a>",
                         "For AutoCAD: ",
                         "<a href='https://apps.exchange.autodesk.com/ACD/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforautocad:en'>https://apps.exchange.autodesk.com/ACD/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforautocad:en</a>",
                         "For Revit: ",          
                         "<a href='https://apps.exchange.autodesk.com/RVT/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforrevit2014:en'>https://apps.exchange.autodesk.com/RVT/en/Detail/Index?id=appstore.exchange.autodesk.com:turbositeplug-inforrevit2014:en</a>",
                         AppEdition.IsTurboViewerFamily ? "Powered by award-winning" : "Powered by",
                         AppEdition.GetApplicationTitle);
            return result;
        }

        /// <summary>
        /// Every send ends here. The recipient list and file path are optional; a null or empty
        /// list means no recipients are prefilled, and a null path means no attachment.
        /// </summary>
        private static void Sender(string subject, string message, List<string> emailList = null , string filePath = null)
        {
            // Send blocks the caller until the UI thread has built the intent and started the
            // chooser.
            Application.SynchronizationContext.Send(ignored =>
            {

                var emailIntent = new Intent(Intent.ActionSend);
                // The message/rfc822 MIME type steers the chooser toward mail clients.
                emailIntent.SetType("message/rfc822");
                emailIntent.PutExtra(Intent.ExtraSubject, subject);

                if (emailList != null && emailList.Count > 0)
                {
                    var array = emailList.ToArray();
                    // Addresses go in BCC, so recipients do not see each other.
                    emailIntent.PutExtra(Intent.ExtraBcc, array);
                }

                // Html.FromHtml turns the HTML body into styled text, so links and bold survive in
                // clients that accept rich text.
                var fromHtml = Html.FromHtml(message);
                emailIntent.PutExtra(Intent.ExtraText, (Java.Lang.ICharSequence) fromHtml);

                if (filePath != null)
                {
                    // Builds a file Uri from the full path; the receiving app reads the attachment
                    // through it.
                    var uri = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
                    emailIntent.PutExtra(Intent.ExtraStream, uri);
                }

                // The chooser is started from whichever activity MvvmCross reports as on top, so
                // one must exist when this runs.
                var currentActivity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                currentActivity.StartActivity(Intent.CreateChooser(emailIntent , "Send mail"));

            }, null);
        }
    }
}
