using System;

namespace Velrilin.Design.TurboViewer.Business.Export
{
    /// <summary>
    /// The content type of attachments of the marked kind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class AttachedFileAttribute : Attribute
    {
        public AttachedFileAttribute(string contentType)
        {
        }
    }
}
