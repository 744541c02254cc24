/*
 * Wraps a list of user descriptions. The parameterless constructor leaves Contacts null, while the
 * other stores the caller's list reference without copying it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velrilin.Design.TurboViewer.Framework.Calling
{
    public class ContactsList
    {
        public List<UserDescription> Contacts;
        const string Version = "1.0";

        public ContactsList()
        {

        }

        public ContactsList(List<UserDescription> contacts)
        {
            Contacts = contacts;
        }
    }
}
