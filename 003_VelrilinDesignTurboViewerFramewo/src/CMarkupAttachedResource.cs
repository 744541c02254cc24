/*
 * Describes one file attached to a markup entity. It keeps the file in two synced forms: separate
 * Name, Type and Path values, and a Data string that holds them as three newline-separated lines.
 * Setting Data, or using the string constructor, parses the lines into the fields. The typed
 * constructor and the Name setter rebuild Data from the fields. Setting Type or Path directly
 * leaves Data unchanged.
 */
using System;
using System.IO;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework
{
    public class CMarkupAttachedResource
    {
        private string _data;
        private string _name;

        public CMarkupAttachedResource()
        {
        }

        public CMarkupAttachedResource( CMarkupAttachedResourceType type, [NotNull] string markupEntityGuid, [NotNull] string name, [NotNull] string fileExtension )
        {
            _name = name;
            Type = type;
            // The path is relative: entity guid, then a folder chosen by type, then a fresh guid
            // plus the extension. For example, type Photo with ".jpg" gives
            // "<entityGuid>/Photos/<newGuid>.jpg", using the platform separator.
            string path = System.IO.Path.Combine( markupEntityGuid, GetFolderName( type ) );
            Path = System.IO.Path.Combine( path, Guid.NewGuid() + fileExtension );
            UpdateData();
        }

        public CMarkupAttachedResource( [CanBeNull] string data )
        {
            InitializeFromString( data );
            _data = data;
        }

        [NotNull,UsedImplicitly]
        public string Data
        {
            get { return _data; }
            set
            {
                _data = value;
                InitializeFromString(_data);
            }
        }

        [NotNull]
        public string Name
        {
            get { return _name; }
            set { _name = value; UpdateData(); }
        }

        [NotNull]
        public string Path { get; set; }

        public CMarkupAttachedResourceType Type { get; set; }

        #region Private Methods
        [NotNull]
        private string GetFolderName( CMarkupAttachedResourceType type )
        {
        switch( type )
        {
        case CMarkupAttachedResourceType.Photo:
            return "Photos";
        case CMarkupAttachedResourceType.Video:
            return "Videos";
        case CMarkupAttachedResourceType.Texture:
                return "Textures";
        // Any value other than Photo, Video or Texture lands in "Audios".
        default:
            return "Audios";
        }
        }

        private void InitializeFromString( string data )
        {
            // Only the first three non-empty lines are read; extra lines are ignored and fewer
            // than three throw. The type line must be an enum member name, which is what
            // UpdateData writes through Type's ToString.
            string[] pair = data.Split( new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries );
            _name = pair[ 0 ];
            Type = (CMarkupAttachedResourceType)Enum.Parse( typeof( CMarkupAttachedResourceType ), pair[ 1 ] );
            Path = pair[ 2 ];
        }

        private void UpdateData()
        {
            _data = Name + "\n" + Type + "\n" + Path;
        }
        #endregion
    }
}
