/*
 * Backs a dialog that shows one local file (its name, date, size and thumbnail) next to a checkbox
 * that starts ticked. The constructor wraps the path in a LocalFile on a new LocalFileSystem, and
 * every displayed property reads from that FileManagerItemModel.
 */
using System.IO;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Dialogs
{
    public class ReplaceMarkupDialogViewModel : DialogViewModel
    {
        #region Fields

        private readonly FileManagerItemModel _currentItemModel;

        private bool _checked;
        private string _newName;
        #endregion

        #region Constructors

        public ReplaceMarkupDialogViewModel(string fileName, bool isNewName)
        {
            // The FileInfo constructor throws for a null or empty path. A path to a file that does
            // not exist does not throw at this point.
            _currentItemModel = new FileManagerItemModel(new LocalFile(new LocalFileSystem(), new FileInfo(fileName)));

            // Uses the setter rather than the field, so the change from the default false raises
            // CheckboxChecked.
            CheckboxChecked = true;
        }
        

        #endregion

        #region Properties

        public string CurrentItemDate
        {
            get { return _currentItemModel.Date; }
        }

        public string CurrentItemName
        {
            get { return _currentItemModel.FileSystemItem.Name; }
        }

        public long CurrentItemSize
        {
            get { return _currentItemModel.FileSystemItem.Length; }
        }

        public string CurrentItemThumbnail
        {
            get { return _currentItemModel.Thumbnail; }
        }

        public bool CheckboxChecked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                this.RaisePropertyChanged(() => CheckboxChecked);
            }
        }
        
        #endregion
    }
}
