using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    /// <summary>
    /// Asks, item by item, for a name under which a new copy of the item can be saved beside it:
    /// the name must be valid and free (the item's own name counts as taken). Nothing is changed
    /// on disk; the caller saves under the accepted name when the task completes.
    /// </summary>
    public sealed class SaveAsFilesTask : RenameFilesTask
    {
        public SaveAsFilesTask([NotNull] List<IFileSystemItem> items)
            : base(items)
        {
        }

        protected override bool RenamesItem
        {
            get { return false; }
        }

        public override string GetTaskName()
        {
            return "Save As";
        }
    }
}
