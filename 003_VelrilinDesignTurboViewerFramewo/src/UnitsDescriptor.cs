/*
 * Describes one unit: its MeasurementSystem, a short label, and factors to and from meters.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public struct UnitsDescriptor
	{
		public MeasurementValue MeasurementSystem;

		public UnitsValue Units;

		public string ShortName;

		public double ScaleToMeter;

		public double ScaleFromMeter;
	}
}
