// Stand-in for the native CAD core's markup data: markup scenes and the markup objects in them as
// the core keeps them between the managed side's calls.
using System;
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Framework
{
    internal class CoreMarkupScene
    {
        public IntPtr Handle;
        public int DrawingScene;
        public string Name;
        public string DataPath;
        public ObjectPropertyStruct Defaults;
        public float[] CalibrationMatrix;
        public float[] GpsCalibrationMatrix;
        public double[] GpsFirstPosition;
        public bool MatrixInitialized;
        public bool GpsMatrixInitialized;
        public int Units;
        public int Measurement;
        public double DimensionScale;
        public int MapTextureId;
        public bool ReadOnly;
        public bool Changed;
        public int NextId;
        public readonly List<CoreMarkupObject> Objects = new List<CoreMarkupObject>();
    }

    internal class CorePunchlist
    {
        public string Key;
        public string ShortKey;
        public float Red;
        public float Green;
        public float Blue;
        public string State;
        public string Location;
        public string Assign;
        public double Timestamp;
    }

    internal class CoreMarkupObject
    {
        public IntPtr Handle;
        public CoreMarkupScene Scene;
        public int Id;
        public CommandID Type;
        public ObjectPropertyStruct Properties;
        public List<BasePoint3D> Points = new List<BasePoint3D>();
        public string Text;
        public string Description;
        public string Guid;
        public float[] Matrix;
        public float[] AttachedViewMatrix;
        public List<string> Resources = new List<string>();
        public CorePunchlist Punchlist;
        public bool NeedLabelTexture;
        public bool NeedMarkerTexture;

        /// <summary>
        /// A copy with its own point and resource lists; arrays and the punch list are replaced, never
        /// changed in place, so they are shared.
        /// </summary>
        public CoreMarkupObject Clone()
        {
            var copy = (CoreMarkupObject)MemberwiseClone();
            copy.Points = new List<BasePoint3D>(Points);
            copy.Resources = new List<string>(Resources);
            return copy;
        }

        /// <summary>
        /// Label and marker textures show the object's text, so a text change or a regeneration
        /// needs them made again.
        /// </summary>
        public void Regenerate()
        {
            NeedLabelTexture = NeedMarkerTexture = !string.IsNullOrEmpty(Text);
        }
    }
}
