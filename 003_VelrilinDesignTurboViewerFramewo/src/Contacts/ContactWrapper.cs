/*
 * Wraps an optional address-book contact together with a group title and a display name chosen
 * when the wrapper is built. A wrapper made without a contact is empty and carries only a group
 * name. The static properties hand out the names of instance properties as strings.
 */
using System.Linq;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer.Framework.Contacts
{
    public class ContactWrapper
    {
        public ContactWrapper(Contact newContact, string titleGroup)
        {
            ContactInstance = newContact;
            CurrentTitleGroup = titleGroup;
            // ContactInstance may be null, so the display name is read only when the wrapper is
            // not empty.
            FixedDisplayName = !IsEmpty ? ContactInstance.DisplayName : string.Empty;
            if (IsEmpty)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(FixedDisplayName))
            {
                return;
            }

            // With a blank display name, the first phone number is used, then the first email
            // address, then an empty string. A contact with no name, no phone and one email shows
            // that email.
            var phone = ContactInstance.Phones.FirstOrDefault();
            if (phone != null)
            {
                FixedDisplayName = phone.Number;
            }
            else
            {
                var e = ContactInstance.Emails.FirstOrDefault();
                FixedDisplayName = e != null ? e.Address : string.Empty;
            }
        }

        public ContactWrapper(Contact newContact)
            : this(newContact, string.Empty)
        {
        }

        public ContactWrapper()
            : this(null, string.Empty)
        {
        }

        public ContactWrapper(string groupName)
            : this(null, groupName)
        {
        }

        public static string NameProperty
        {
            get { return "FixedDisplayName"; }
        }

        public static string GroupNameProperty
        {
            get { return "CurrentTitleGroup"; }
        }

        public static string HasOwnerProperty
        {
            get { return "HasOwner"; }
        }

        public static string IsEmptyProperty
        {
            get { return "IsEmpty"; }
        }

        public Contact ContactInstance { get; private set; }

        public string CurrentTitleGroup { get; private set; }

        public string FullName
        {
            get
            {
                // Joins all six parts with single spaces even when some are null or empty, so a
                // contact with only FirstName "Ann" and LastName "Lee" yields " Ann  Lee  ".
                return
                    !IsEmpty
                        ? ContactInstance.Prefix + " " + ContactInstance.FirstName + " " +
                          ContactInstance.MiddleName + " " + ContactInstance.LastName + " " + ContactInstance.Suffix +
                          " " + ContactInstance.Nickname
                        : string.Empty;
            }
        }

        public string FixedDisplayName { get; private set; }

        public string HasOwner
        {
            // Decides membership only from whether CurrentTitleGroup is null or empty.
            get { return string.IsNullOrEmpty(CurrentTitleGroup) ? "Outside the group" : "In the group"; }
        }

        public bool IsEmpty
        {
            get { return ContactInstance == null; }
        }

        public void SetForcedCurrentTitleGroup(string newTitle)
        {
            CurrentTitleGroup = newTitle;
        }
    }
}
