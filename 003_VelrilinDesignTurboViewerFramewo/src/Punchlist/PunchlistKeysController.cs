/*
 * Holds the list of punchlist keys, created empty, and a save callback from the creator, which
 * Save invokes.
 */
using System;
using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public sealed class PunchlistKeysController
    {
        [NotNull]
        private readonly Action _save;

        internal PunchlistKeysController(Action save)
        {
            Keys = new List<PunchlistKey>();
            
            _save = save;
        }

        public List<PunchlistKey> Keys { get; set; }

        /// <summary>
        /// Returns the first key itself, shared with the list. When the list is empty it returns a
        /// fresh unnamed key that is not added to it.
        /// </summary>
        public PunchlistKey GetDefault()
        {
            if (Keys.Count == 0)
                return new PunchlistKey();

            return Keys[0];
        }

        public void Save()
        {
            _save();
        }
    }
}
