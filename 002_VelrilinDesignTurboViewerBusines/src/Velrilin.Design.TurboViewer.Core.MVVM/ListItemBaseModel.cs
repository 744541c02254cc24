/*
 * A bindable list row: each setter stores its value and then raises PropertyChanged for that
 * property through MvvmCross's notifier.
 */
using Cirrious.MvvmCross.ViewModels;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    public class ListItemBaseModel : MvxNotifyPropertyChanged, IListItemModel
    {
        /// <summary>
        /// Setters raise a change even when the new value equals the old one, unlike TitleText in
        /// ViewModelBase, so a repeated assignment still notifies.
        /// </summary>
        private string _text;
        private string _image;
        private string _details;
        private bool _selected;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                RaisePropertyChanged(() => Image);
            }
        }

        public string Details
        {
            get { return _details; }
            set
            {
                _details = value;
                RaisePropertyChanged(() => Details);
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Setting Selected does not touch any other row.
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }
    }
}
