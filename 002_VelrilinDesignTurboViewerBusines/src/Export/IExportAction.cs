/*
 * Declares an export's mail operations: sending email, optionally with a file or a cloud-transfer
 * link, sending invitations, and building a footer.
 */
using System.Collections.Generic;
using System.IO;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.Export
{
    public interface IExportAction
    {
        /// <summary>
        /// Each SendEmail overload defaults emailList to null, so callers may omit the recipient
        /// list.
        /// </summary>
        void SendEmail(List<string> emailList = null);

        void SendEmail(FileInfo fileInfo, List<string> emailList = null);

        void SendEmailInvitation(List<string> emailsList);

        void SendEmail(ICloudFileTransferProcess process, string link, List<string> emailList = null);

        string GetMailFooter();
    }
}
