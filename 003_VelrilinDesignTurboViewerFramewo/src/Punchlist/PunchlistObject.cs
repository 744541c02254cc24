/*
 * A punchlist item with a key, a state, a location, dates and an optional assignee. Its key and
 * state are either new objects or the two controllers' defaults. SerializedAssign exposes the
 * assignee as XML text, serialised on every read and parsed on every write.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using Velrilin.Design.TurboViewer.Framework.Calling;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public sealed class PunchlistObject
    {
        public PunchlistObject()
        {
            Key = new PunchlistKey();
            State = new PunchlistState();
        }

        /// <summary>
        /// When the controllers' lists are non-empty, the key and state stored here are those list
        /// entries themselves, so later edits to them show in this object.
        /// </summary>
        public PunchlistObject(PunchlistKeysController keysController, PunchlistStatesController statesController)
        {
            Key = keysController.GetDefault();
            State = statesController.GetDefault();
        }


        [CanBeNull]
        public UserDescription Assign { get; set; }

        /// <summary>
        /// Neither constructor sets Created or Modified, so both hold default(DateTime) until
        /// assigned.
        /// </summary>
        public DateTime Created { get; set; }

        public DateTime? Deadline { get; set; }

        public PunchlistKey Key { get; set; }

        public string Location { get; set; }

        public DateTime Modified { get; set; }

        public PunchlistState State { get; set; }

        private string SerializeAssign(UserDescription assign)
        {
            var serializer = new XmlSerializer(typeof(UserDescription));
            var output = new StringWriter();
            serializer.Serialize(output, assign);
            return output.ToString();
        }
        
        private UserDescription XmlDeserializeFromString(string objectData)
        {
            var serializer = new XmlSerializer(typeof (UserDescription));
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return (UserDescription) result;
        }

        public string SerializedAssign
        {
            get { return SerializeAssign(Assign); }
            // Each set builds a new UserDescription from the XML text and replaces Assign with it.
            set { Assign = XmlDeserializeFromString(value); }
        }
    }
}
