using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.Export
{
    /// <summary>
    /// A row of the cloud folder list, carrying the folder or file it shows.
    /// </summary>
    public class CloudListItemModel : ListItemBaseModel
    {
        public IFileSystemItem FileSystemItem { get; set; }

        public bool IsDirectory
        {
            get { return FileSystemItem is IDirectory; }
        }
    }
}
