/*
 * Holds the list of punchlist states and a save callback from the creator, which Save invokes.
 */
using System;
using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public sealed class PunchlistStatesController
    {
        [NotNull]
        private readonly Action _save;

        internal PunchlistStatesController(Action save)
        {
            _save = save;
        }

        public List<PunchlistState> States { get; set; }

        /// <summary>
        /// States starts null, so it must be assigned before this reads Count. An empty list yields
        /// a fresh default state that is not added to it.
        /// </summary>
        public PunchlistState GetDefault()
        {
            if (States.Count == 0)
                return new PunchlistState();

            return States[0];
        }

        public void Save()
        {
            _save();
        }
    }
}
