/*
 * Numbers every command and tool in blocks: miscellaneous commands below 100, then drawing,
 * markup, measurement, edit, setup, hypermark, sectioning and texture tools at 100 through 800.
 * Each block has a base member, and its tools take base plus 1 upward. For the blocks from 100 on,
 * dividing a value by 100 gives its block: Rotate is 403, and 403 / 100 = 4, the edit block.
 * MarkupObjectStruct stores one of these values as its Type.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum CommandID
	{
        /// <summary>
        /// Sits below every block, including the miscellaneous one that starts at zero.
        /// </summary>
        None = -1,
        // miscellaneous
        MiskBaseID = 0,
        Documents = MiskBaseID + 1,
        Snapshot = MiskBaseID + 2,
        Mail = MiskBaseID + 3,
        Save = MiskBaseID + 4, 
		/// <summary>
		/// No member has value 5 or 6, so the numbering jumps from Save at 4 to Toolset1 at 7.
		/// </summary>
		Toolset1 = MiskBaseID + 7,
		Toolset2 = MiskBaseID + 8,
		Toolset3 = MiskBaseID + 9,
		Undo = MiskBaseID + 10,
		Redo = MiskBaseID + 11,
		Help = MiskBaseID + 12,
		Fullscreen = MiskBaseID + 13,
		Load = MiskBaseID + 14,
		Bookmarks = MiskBaseID + 15,
		Navigator = MiskBaseID + 16,
		Calling = MiskBaseID + 17,

        /// <summary>
        /// These three are plain numbers, not offsets from a base, and follow straight on from
        /// Calling at 17.
        /// </summary>
        Navigator_off = 18,
        Navigator_on = 19,
        Navigator_matching = 20,

		// menu1 flyout buttons
		FlyoutFirstID = MiskBaseID + 80,
		Flyout1 = MiskBaseID + 80,
		Flyout2 = MiskBaseID + 81,
		Flyout3 = MiskBaseID + 82,
		Flyout4 = MiskBaseID + 83,
		Flyout5 = MiskBaseID + 84,
 		FlyoutLastID = MiskBaseID + 84,
       
		// drawing controls
		DrawBaseID = 100,
		Line = DrawBaseID + 1,
		Curve = DrawBaseID + 2,
		Rect = DrawBaseID + 3,
		Circle = DrawBaseID + 4,
		BLine = DrawBaseID + 5,
		BPLine = DrawBaseID + 6,
		Pointer = DrawBaseID + 7,
        AutoShape = DrawBaseID + 8,
        Star = DrawBaseID + 9,
        Polyline = DrawBaseID + 10,
        AutoPLine = DrawBaseID + 11,

        // markup controls
        MarkupBaseID = 200,
        Text = MarkupBaseID + 1,
        Leader = MarkupBaseID + 2,
        Leader2 = MarkupBaseID + 3,
        MarkC = MarkupBaseID + 4,
        MarkT = MarkupBaseID + 5,
        Hilight = MarkupBaseID + 6,
        Cloud = MarkupBaseID + 7,
        AutoCloud = MarkupBaseID + 8,
        SpaceMarker = MarkupBaseID + 9,

        // measurement controls
        MeasureBaseID = 300,
        Distance = MeasureBaseID + 1,
        Dimension = MeasureBaseID + 2,
        Perimeter = MeasureBaseID + 3,
        Square = MeasureBaseID + 4,
        Angle = MeasureBaseID + 5,
        Units = MeasureBaseID + 6,

		// edit controls
		EditBaseID = 400,
        Move = EditBaseID + 1,
        Scale = EditBaseID + 2,
        Rotate = EditBaseID + 3,
        Copy = EditBaseID + 4,
        Color = EditBaseID + 5,
        Delete = EditBaseID + 6,
        EditNodes = EditBaseID + 7,

		// setup controls
		SetupBaseID = 500,
        Layouts = SetupBaseID + 1,
        Views = SetupBaseID + 2,
        Layers = SetupBaseID + 3,
        Renders = SetupBaseID + 4,
        Options = SetupBaseID + 5,
        Property = SetupBaseID + 6,
        Notes = SetupBaseID + 7,
        BIM = SetupBaseID + 8,

		// hypermark //
		HypermarkBaseID = 600,
        Geo = HypermarkBaseID + 1,
        Hypermark = HypermarkBaseID + 2,
        HypermarkAuto = HypermarkBaseID + 3,
        Video = HypermarkBaseID + 4,
        Photo = HypermarkBaseID + 5,
        Sound = HypermarkBaseID + 6,
        GeoChanger = HypermarkBaseID + 7,
        GeoPDF = HypermarkBaseID + 8,

		// sectioning controls
		SectionBaseID = 700,
        SectionShow = SectionBaseID + 1,
        SectionEdit = SectionBaseID + 2,
        SectionXY = SectionBaseID + 3,
        SectionYZ = SectionBaseID + 4,
        SectionXZ = SectionBaseID + 5,
        SectionPlane = SectionBaseID + 6,
        SectionCaps = SectionBaseID + 7,

		// texturing controls
		TextureToolsBaseId = 800,
		BaseTextureTool = TextureToolsBaseId + 1,
		CalibrationMapScaleAndRotate = TextureToolsBaseId + 2,
		CalibrationMap2Points = TextureToolsBaseId + 3
	}
}
