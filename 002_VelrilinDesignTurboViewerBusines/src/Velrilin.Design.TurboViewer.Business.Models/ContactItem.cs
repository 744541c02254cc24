using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Framework.Contacts;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of a contact list. FixedDisplayName and CurrentTitleGroup are the names the list's
    /// search, sort and grouping read. The row's remove button raises the pseudo-property
    /// "RemoveContact" for the list to act on.
    /// </summary>
    public class ContactItem : MvxNotifyPropertyChanged
    {
        private readonly ContactWrapper _wrapper;
        private string _text;
        private bool _editMode;
        private bool _checked;
        private ICommand _removeContactCommand;

        public ContactItem(ContactWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        public Contact Tag
        {
            get { return _wrapper.ContactInstance; }
        }

        public string FixedDisplayName
        {
            get { return _wrapper.FixedDisplayName; }
        }

        public string CurrentTitleGroup
        {
            get { return _wrapper.CurrentTitleGroup; }
        }

        /// <summary>
        /// True for a group's placeholder row, which has no contact.
        /// </summary>
        public bool IsEmpty
        {
            get { return _wrapper.IsEmpty; }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                {
                    return;
                }

                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                if (_editMode == value)
                {
                    return;
                }

                _editMode = value;
                RaisePropertyChanged(() => EditMode);
            }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                RaisePropertyChanged(() => Checked);
            }
        }

        public ICommand RemoveContactCommand
        {
            get { return _removeContactCommand ?? (_removeContactCommand = new Command(args => RaisePropertyChanged("RemoveContact"))); }
        }
    }
}
