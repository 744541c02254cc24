/*
 * Holds two plain data structs. MapInfo pairs a texture id with a map centre and latitude and
 * longitude deltas. MarkupObjectStruct describes one markup object by its properties, CommandID
 * type, id, and point and resource counts.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework
{
    public struct MapInfo
    {
        public int TextureId;
        public double CenterLatitude;
        public double CenterLongitude;
        public double DeltaLatitude;
        public double DeltaLongitude;
    }

    public struct MarkupObjectStruct
    {
        public ObjectPropertyStruct Properties;
        public CommandID Type;
        public int BasePointsCount;
        public int AttachedResourcesCount;
        public int ID;
    }
}
