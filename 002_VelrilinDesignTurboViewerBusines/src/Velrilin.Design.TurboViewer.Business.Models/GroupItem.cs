/*
 * A list of contact rows under one key that raises PropertyChanged itself. Checked is computed on
 * read, so the owner calls SubscribeContactChanging to have a contact's Checked change forwarded
 * as the group's Checked. UnsubscribeContactChanging detaches those handlers. EditMode notifies on
 * change, and RemoveGroupCommand raises "RemoveGroup" for a listener to handle.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Velrilin.Design.TurboViewer.Core.Commands;

namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A group of a contact list with its contacts. It is checked when it has contacts and all of
    /// them are checked; while subscribed to its contacts it raises Checked as they change. The
    /// group's remove button raises the pseudo-property "RemoveGroup".
    /// </summary>
    public class GroupItem : List<ContactItem>, INotifyPropertyChanged
    {
        private bool _editMode;
        private ICommand _removeGroupCommand;

        public GroupItem(IGrouping<string, ContactItem> grouping)
            : base(grouping)
        {
            Key = grouping.Key;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Key { get; private set; }

        public bool Checked
        {
            // An empty group is never checked. For example, 3 contacts with 2 checked give false,
            // and all 3 checked give true.
            get { return Count > 0 && this.All(contact => contact.Checked); }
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
                OnPropertyChanged("EditMode");
            }
        }

        public ICommand RemoveGroupCommand
        {
            // The command is created on first read and cached, so every binding gets the same
            // instance.
            get { return _removeGroupCommand ?? (_removeGroupCommand = new Command(args => OnPropertyChanged("RemoveGroup"))); }
        }

        public void SubscribeContactChanging()
        {
            foreach (var contact in this)
            {
                // Calling this twice attaches the handler twice, which forwards each change twice.
                // Unsubscribing walks the items present at that time.
                contact.PropertyChanged += OnContactPropertyChanged;
            }
        }

        public void UnsubscribeContactChanging()
        {
            foreach (var contact in this)
            {
                contact.PropertyChanged -= OnContactPropertyChanged;
            }
        }

        private void OnContactPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Checked is forwarded; changes to a contact's Text or EditMode do not reach the
            // group's listeners.
            if (e.PropertyName == "Checked")
            {
                OnPropertyChanged("Checked");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot lead to invoking null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
