/*
 * Holds a person's first, last and company names, an icon byte array and a list of contacts, with
 * copying, ordering and equality for them. Ordering uses all three names, while equality and the
 * display text use only the first and last names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework.Calling
{
    public class UserDescription : ICloneable, IComparable, IEquatable<UserDescription>
    {
        public UserDescription()
        {
            Contacts = new List<ContactInfo>();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one starts the contact list with one blank
        /// ContactInfo entry.
        /// </summary>
        public UserDescription(string first, string last, string company)
        {
            FirstName = first;
            LastName = last;
            CompanyName = company;
            Contacts = new List<ContactInfo> { new ContactInfo() };
        }
        public String CompanyName { get; set; }
        public List<ContactInfo> Contacts { get; set; }
        public String FirstName { get; set; }
        public Byte[] IconData { get; set; }
        public String LastName { get; set; }

        /// <summary>
        /// Null parts concatenate as empty text, so first "Ann", last null and company "Acme" give
        /// "Ann  Acme".
        /// </summary>
        private String FullDescription { get { return FirstName + " " + LastName + " " + CompanyName; } }

        public object Clone()
        {
            var clone = new UserDescription();

            if (FirstName != null)
                clone.FirstName = (String)FirstName.Clone();

            if (LastName != null)
                clone.LastName = (String)LastName.Clone();

            if (CompanyName != null)
                clone.CompanyName = (String)CompanyName.Clone();

            if (IconData != null)
                clone.IconData = (Byte[])IconData.Clone();

            // The list is rebuilt with matching capacity and each entry is replaced by its own
            // Clone result, so the copy never shares the source's list object.
            clone.Contacts = new List<ContactInfo>(Contacts.Count);

            Contacts.ForEach(item => clone.Contacts.Add((ContactInfo)item.Clone()));

            return clone;
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            UserDescription otherUser = obj as UserDescription;
            // Ordinal comparison goes by character code, so uppercase sorts before lowercase:
            // "Zed" comes before "ann".
            if (otherUser != null)
                return string.Compare(FullDescription, otherUser.FullDescription, StringComparison.Ordinal);
            else
                throw new ArgumentException("Object is not a UserDescription");
        }

        public override String ToString()
        {
            // Missing parts are dropped: (null, "Lee") gives "Lee", and two nulls give an empty
            // string.
            if (FirstName == null)
            {
                return LastName ?? String.Empty;
            }

            return LastName == null ? FirstName : String.Format("{0} {1}", FirstName, LastName);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            UserDescription user = obj as UserDescription;
            if (user == null)
                return false;
            else
                return Equals(user);
        }

        public bool Equals(UserDescription other)
        {
            if (other == null)
                return false;

            // Two null names count as a match, and company, icon and contacts play no part, so
            // users who differ only by company are equal.
            return ((FirstName == null && other.FirstName == null) || (FirstName != null && FirstName.Equals(other.FirstName)))
                        && ((LastName == null && other.LastName == null) || (LastName != null && LastName.Equals(other.LastName)));
        }
    }
}
