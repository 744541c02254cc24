/*
 * Groups a list of punchlist keys with a list of states. The parameterless constructor, which
 * XmlSerializer needs, leaves both lists null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public class PunchlistDB
    {
        private const String Version = "1.0";

        public PunchlistDB()
        {
            
        }

        public PunchlistDB(List<PunchlistKey> keys, List<PunchlistState> states)
        {
            Keys = keys;
            States = states;
        }

        public List<PunchlistKey> Keys { get; set; }
        public List<PunchlistState> States { get; set; }

    }
}
