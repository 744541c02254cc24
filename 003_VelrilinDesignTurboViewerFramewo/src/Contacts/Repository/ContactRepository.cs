/*
 * Wraps an address book and asks for permission before it hands out the contacts or the book
 * itself. Both methods return null when permission is refused, not an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer.Framework.Contacts.Repository
{
    public class ContactRepository
    {
        private AddressBook _addressBook;

        public ContactRepository(AddressBook addressBook)
        {
            _addressBook = addressBook;
        }

        public void UpdateDatabase(AddressBook addressBook)
        {
            _addressBook = addressBook;
        }

        public async Task<List<Contact>> ListAll()
        {
            if (await _addressBook.RequestPermission())
            {
                return await Task<List<Contact>>.Factory.StartNew(() =>
                    {
                        // The book is read into a list inside a task started with
                        // Task.Factory.StartNew, apart from the awaiting caller.
                        var contacts = _addressBook.ToList();
                        return contacts;
                    });
            }

            return null;
        }

        public async Task<AddressBook> GetAddressBook()
        {
            if (await _addressBook.RequestPermission())
            {
                return _addressBook;
            }

            return null;
        }


    }



}
