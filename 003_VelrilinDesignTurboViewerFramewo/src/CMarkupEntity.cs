/*
 * Holds one markup object as exchanged with the native markup controller: its type, id, guid,
 * text, geometry in two point lists, transform matrices, attached resources, punchlist data and a
 * raw property struct. The list properties create an empty list whenever their backing field is
 * null, so readers never get null. The read-only properties flatten punchlist fields and resource
 * types into plain strings, dates and flags with fallback values. The static properties supply the
 * names of those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Framework.Punchlist;

namespace Velrilin.Design.TurboViewer.Framework
{
    public class CMarkupEntity
    {
        #region Private Fields

        private List<Point3D> _basePoints;
        private List<BasePoint3D> _basePoints3D;
        private List<CMarkupAttachedResource> _attachedResources;

        /// <summary>
        /// Scene version conversion edits this value by copying it out, changing fields and
        /// assigning it back.
        /// </summary>
        public ObjectPropertyStruct Properties;
        #endregion
        #region Auxiliary Constructors, Fields and Methods

        public CMarkupEntity()
        {
            _basePoints = new List<Point3D>();
            _basePoints3D = new List<BasePoint3D>();
            _attachedResources = new List<CMarkupAttachedResource>();
        }

        /// <summary>
        /// Each static name string equals the name of a public property of this class, so these
        /// strings address the matching properties by name. For example, NotesProperty gives
        /// "Description" and IndexNumberProperty gives "ID".
        /// </summary>
        public static string TitleProperty
        {
            get { return "Text"; }
        }

        public static string IndexNumberProperty
        {
            get { return "ID"; }
        }

        public static string AssignProperty
        {
            get { return "Assign"; }
        }

        public static string StatusProperty
        {
            get { return "Status"; }
        }

        public static string KeyProperty
        {
            get { return "Key"; }
        }

        public static string LocationProperty
        {
            get { return "Location"; }
        }

        public static string DeadlineProperty
        {
            get { return "Deadline"; }
        }

        public static string NotesProperty
        {
            get { return "Description"; }
        }

        public static string VideoProperty
        {
            get { return "HasVideo"; }
        }

        public static string PhotoProperty
        {
            get { return "HasPhoto"; }
        }

        public static string AudioProperty
        {
            get { return "HasAudio"; }
        }

        #endregion

        #region Public Properties

        [NotNull]
        public List<Point3D> BasePoints
        {
            get
            {
                return _basePoints ?? (_basePoints = new List<Point3D>());
            }
            set
            {
                _basePoints = value;
            }
        }

        public CommandID Type { get; set; }

        [CanBeNull]
        public string Text { get; set; }

        [CanBeNull]
        public string Guid { get; set; }

        [CanBeNull]
        public string Description { get; set; }

        [NotNull]
        public List<CMarkupAttachedResource> AttachedResources
        {
            get { return _attachedResources ?? (_attachedResources = new List<CMarkupAttachedResource>()); }
            set { _attachedResources = value; }
        }

        [CanBeNull]
        public PunchlistObject Punchlist { get; set; }

        [CanBeNull]
        public float[] Matrix { get; set; }

        [CanBeNull]
        public float[] AttachedViewMatrix { get; set; }

        public int ID { get; set; }

        [NotNull]
        public List<BasePoint3D> BasePoints3D
        {
            get
            {
                return _basePoints3D ?? (_basePoints3D = new List<BasePoint3D>());
            }
            set
            {
                _basePoints3D = value;
            }
        }

        /// <summary>
        /// True when at least one attached resource has the Video type; the list is scanned on
        /// every read, as in HasPhoto and HasAudio.
        /// </summary>
        public bool HasVideo
        {
            get
            {
                return AttachedResources.Count(i => i.Type == CMarkupAttachedResourceType.Video) > 0;
            }
        }

        public bool HasPhoto
        {
            get
            {
                return AttachedResources.Count(i => i.Type == CMarkupAttachedResourceType.Photo) > 0;
            }
        }

        public bool HasAudio
        {
            get
            {
                return AttachedResources.Count(i => i.Type == CMarkupAttachedResourceType.Audio) > 0;
            }
        }

        /// <summary>
        /// Empty string when there is no punchlist or no assignee; otherwise the assignee's
        /// ToString text.
        /// </summary>
        public string Assign
        {
            get
            {
                if ( Punchlist != null && Punchlist.Assign != null )
                {
                    return Punchlist.Assign.ToString();
                }
                return string.Empty;
            }
        }

        public string Status
        {
            get
            {
                if ( Punchlist != null && Punchlist.State != null )
                {
                    return Punchlist.State.Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the neighbouring properties, this returns the punchlist's Location as is, without
        /// a null check on the value itself.
        /// </summary>
        public string Location
        {
            get
            {
                if ( Punchlist == null )
                {
                    return string.Empty;
                }
                return Punchlist.Location;
            }
        }

        /// <summary>
        /// DateTime.MinValue stands for "no deadline" when there is no punchlist or its deadline is
        /// unset, so callers comparing dates must treat it as a special case.
        /// </summary>
        public DateTime Deadline
        {
            get
            {
                if ( Punchlist != null && Punchlist.Deadline != null )
                {
                    return Punchlist.Deadline.Value;
                }
                return DateTime.MinValue;
            }
        }

        public string Key
        {
            get
            {
                if ( Punchlist != null && Punchlist.Key != null )
                {
                    return Punchlist.Key.Name;
                }

                return string.Empty;
            }
        }

        #endregion
    }
}
