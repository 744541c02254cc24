/*
 * Holds an editable list of user descriptions, created empty, together with a save callback
 * supplied by whoever builds the controller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.Calling
{
    public class ContactsListController
    {
        [NotNull]
        private readonly Action _save;

        public ContactsListController(Action save)
        {
            Contacts = new List<UserDescription>();
            _save = save;
        }

        /// <summary>
        /// The setter replaces the whole list, so references held to the old list no longer follow
        /// Contacts.
        /// </summary>
        public List<UserDescription> Contacts { get; set; }
        
        public void Save()
        {
        }
    }
}
