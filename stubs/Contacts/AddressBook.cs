// Stand-in for Xamarin.Mobile's Xamarin.Contacts (AddressBook, Contact, Phone, Email): the phone's
// address book, read from <device>/contacts.txt (the device folder is Android.App.StandIn.Phone.DeviceFolder).
//
// contacts.txt: one contact a line, fields separated by tabs, missing trailing fields empty:
//   Id  DisplayName  Prefix  FirstName  MiddleName  LastName  Suffix  Nickname  Phones  Emails
// Phones: numbers separated by ';'. Emails: addresses separated by ';', each optionally typed by a
// "home:", "work:" or "other:" prefix (other when none). An empty Id is the line's row number.
// Blank lines and lines starting with '#' are skipped. A missing file is an empty address book.
// Example:  7<TAB>Ann Lee<TAB><TAB>Ann<TAB><TAB>Lee<TAB><TAB><TAB>+1 555 0100<TAB>work:ann@example.com;ann@home.example
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;

namespace Xamarin.Contacts
{
    public enum EmailType
    {
        Home,
        Work,
        Other
    }

    /// <summary>Each enumeration reads the file again, so it shows the address book as it is now.</summary>
    public class AddressBook : IEnumerable<Contact>
    {
        private readonly Context _context;

        public AddressBook(Context context)
        {
            _context = context;
        }

        /// <summary>Granted when the app's manifest asks for android.permission.READ_CONTACTS.</summary>
        public Task<bool> RequestPermission()
        {
            return Task.FromResult(_context.CheckCallingOrSelfPermission("android.permission.READ_CONTACTS") == Permission.Granted);
        }

        public IEnumerator<Contact> GetEnumerator()
        {
            var folder = Android.App.StandIn.Phone.DeviceFolder ?? throw new InvalidOperationException("Phone.DeviceFolder is not set.");
            var file = Path.Combine(folder, "contacts.txt");
            var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            return lines.Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).Select(Parse).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static Contact Parse(string line, int row)
        {
            var fields = line.Split('\t');
            string Field(int index) => index < fields.Length ? fields[index].Trim() : string.Empty;
            IEnumerable<string> List(int index) => Field(index).Split(';').Select(item => item.Trim()).Where(item => item.Length > 0);
            return new Contact
            {
                Id = Field(0).Length > 0 ? Field(0) : (row + 1).ToString(),
                DisplayName = Field(1),
                Prefix = Field(2),
                FirstName = Field(3),
                MiddleName = Field(4),
                LastName = Field(5),
                Suffix = Field(6),
                Nickname = Field(7),
                Phones = List(8).Select(number => new Phone { Number = number }).ToList(),
                Emails = List(9).Select(ParseEmail).ToList()
            };
        }

        private static Email ParseEmail(string item)
        {
            var colon = item.IndexOf(':');
            if (colon > 0 && Enum.TryParse<EmailType>(item.Substring(0, colon), true, out var type))
            {
                return new Email { Address = item.Substring(colon + 1).Trim(), Type = type };
            }
            return new Email { Address = item, Type = EmailType.Other };
        }
    }

    public class Contact
    {
        public string Id { get; internal set; }

        public string DisplayName { get; internal set; }

        public string Prefix { get; internal set; }

        public string FirstName { get; internal set; }

        public string MiddleName { get; internal set; }

        public string LastName { get; internal set; }

        public string Suffix { get; internal set; }

        public string Nickname { get; internal set; }

        public IEnumerable<Phone> Phones { get; internal set; }

        public IEnumerable<Email> Emails { get; internal set; }
    }

    public class Phone
    {
        public string Number { get; internal set; }
    }

    public class Email
    {
        public string Address { get; internal set; }

        public EmailType Type { get; internal set; }
    }
}
