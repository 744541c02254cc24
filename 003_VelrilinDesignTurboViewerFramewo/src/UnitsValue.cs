/*
 * Length units from microinches to parsecs; Undefined is 0, so default(UnitsValue) means no unit
 * is set.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum UnitsValue
	{
		Undefined,
		Inches,
		Feet,
		Miles,
		Millimeters,
		Centimeters,
		Meters,
		Kilometers,
		Microinches,
		Mils,
		Yards,
		Angstroms,
		Nanometers,
		Microns,
		Decimeters,
		Dekameters,
		Hectometers,
		Gigameters,
		Astronomical,
		LightYears,
		Parsecs
	}
}
