using System;
using System.Runtime.InteropServices;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// Struct storing object property
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ObjectPropertyStruct
    {
        /// <summary>
        /// Line color index
        /// </summary>
        public Int32 LineColorIndex;
        public byte LineColorR;

        public byte LineColorG;

        public byte LineColorB;

        /// <summary>
        /// Left arrow for line
        /// </summary>
        public int LeftArrowIndex;

        /// <summary>
        /// Right arrow for line
        /// </summary>
        public int RightArrowIndex;

        /// <summary>
        /// Line style 
        /// </summary>
        public int LineStyleIndex;

        /// <summary>
        /// Fill color
        /// </summary>
        public int FillColorIndex;

        public byte FillColorR;
        
        public byte FillColorG;
        
        public byte FillColorB;

        /// <summary>
        /// Fill pattern 
        /// </summary>
        public Int32 FillPatternIndex;

        /// <summary>
        /// Alpha chanel for fill
        /// </summary>
        public float FillAlpha;

        /// <summary>
        /// Index of units name
        /// </summary>
        public Int32 UnitsNameIndex;
        
        /// <summary>
        /// Linear units
        /// </summary>
        public int LUnits;

        /// <summary>
        /// Precision
        /// </summary>
        public int Precision;

        /// <summary>
        /// Zero suppression flags
        /// </summary>
        public int ZeroSuppressionFlags;
        
        /// <summary>
        /// Unit mods
        /// </summary>
        public int UnitMode;
        
        /// <summary>
        /// Dir clock
        /// </summary>
        public Boolean DirClock;

        /// <summary>
        /// Scale precent for arch
        /// </summary>
        public double scaleZoom;

        /// <summary>
        /// distance between chord and arch
        /// </summary>
        public double ArchDd;

        public Int32 m_dbSelector;

        public Int32 m_StyleObjectIndex;
        public Int32 TextSizeIndex;
        public Boolean ClosedLoop;

        /// <summary>
        /// Angular units
        /// </summary>
        public int AUnits;
        
        /// <summary>
        /// How to append units to measure
        /// </summary>
        public int AppendUnits;

        public Boolean Is2D;

        /// <summary>
        /// For hatch
        /// </summary>
        public double HatchRAngl;

        /// <summary>
        /// True if text needs clipping
        /// </summary>
        public bool m_TextNeedClipping;

        /// <summary>
        /// True if text zoom is locked
        /// </summary>
        public bool m_TextZoomLock;
        
        /// <summary>
        /// True if text rotation is locked
        /// </summary>
        public bool m_TextRotationLock;
        
        /// <summary>
        /// Map info for object
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public MapInfo m_mapInfo;

        

        /// <summary>
        /// Index of data for start point of object
        /// </summary>
        public int m_StartPointIndex;

        /// <summary>
        /// Hash for object. Storing in object decriptor to fast quering of same objects
        /// </summary>
        public int HashCode;

        public double m_Thickness;
        public byte TextColorR;

        public byte TextColorG;

        public byte TextColorB;

        public Int32 LibNameIndex;
		/// <summary>
        /// Color for text
        /// </summary>
        public int TextColorIndex;

        /// <summary>
        /// Fields are assigned by name, so the order of these assignments does not matter.
        /// </summary>
        public void SetTextColor(byte r, byte g, byte b)
        {
            TextColorR = r;
            TextColorB = b;
            TextColorG = g;
        }

    }
}
