/*
 * Converts between linear units by way of meters. FillUnitDescriptor maps each unit to a
 * descriptor holding its factor to meters, the reciprocal factor from meters, an English or Metric
 * tag and a short label. GetScale and GetScaleFromMeters build their results from those factors,
 * and multiplying a length by GetScale(from, to) expresses it in the target unit.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// Helper class for units
    /// </summary>
    public class UnitsHelper
    {
        /// <summary>
        /// Gives how many target units make one meter: Kilometers returns 0.001, Inches
        /// 39.37007874015748.
        /// </summary>
        public static double GetScaleFromMeters(UnitsValue to)
        {
            return FillUnitDescriptor(to).ScaleFromMeter;
        }

        /// <summary>
        /// Goes through meters: the source's ScaleToMeter times the target's ScaleFromMeter. Feet
        /// to Inches is 0.3048 × 39.37007874015748 ≈ 12, and Miles to Kilometers is 1609.344 ×
        /// 0.001 = 1.609344.
        /// </summary>
        public static double GetScale(UnitsValue from, UnitsValue to)
        {
            var fromUnit = FillUnitDescriptor(from);
            var toUnit = FillUnitDescriptor(to);
            var result = fromUnit.ScaleToMeter * toUnit.ScaleFromMeter;
            return result;
        }

        // conversion coefficients for linear units
        // conversion coefficients for different linear units to meters and centimeters and to inch
        // mi ft in yd um mm cm m km mils ui
        public static UnitsDescriptor FillUnitDescriptor(UnitsValue units)
        {
            // A new descriptor is built on each call. UnitsValue members not named in the switch
            // return with only Units set, leaving the scales and labels at the descriptor's
            // starting values.
            var result = new UnitsDescriptor();
            result.Units = units;
            switch (units)
            {
                // In each case the two scales are reciprocals within rounding, so GetScale from a
                // unit to itself comes out close to 1: here 0.0254 × 39.37007874015748 ≈ 1.
                case UnitsValue.Inches:
                    result.ScaleToMeter = 0.0254;
                    result.ScaleFromMeter = 39.37007874015748;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "in";
                    break;

                case UnitsValue.Feet:
                    result.ScaleToMeter = 0.3048;
                    result.ScaleFromMeter = 3.280839895013123;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "ft";
                    break;
                // GetScale(Miles, Feet) = 1609.344 × 3.280839895013123 ≈ 5280.
                case UnitsValue.Miles:
                    result.ScaleToMeter = 1609.344;
                    result.ScaleFromMeter = 0.0006213711922373339;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "mi";
                    break;
                case UnitsValue.Millimeters:
                    result.ScaleToMeter = 0.001;
                    result.ScaleFromMeter = 1000.0;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "mm";
                    break;
                case UnitsValue.Centimeters:
                    result.ScaleToMeter = 0.01;
                    result.ScaleFromMeter = 100.0;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "cm";
                    break;
                case UnitsValue.Meters:
                    result.ScaleToMeter = 1.0;
                    result.ScaleFromMeter = 1.0;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "m";
                    break;
                case UnitsValue.Kilometers:
                    result.ScaleToMeter = 1000.0;
                    result.ScaleFromMeter = 0.001;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "km";
                    break;
                // Microinches carry the label ui. GetScale(Microinches, Mils) =
                // 0.0000000254000508001016 × 39370.07874015748 ≈ 0.001.
                case UnitsValue.Microinches:
                    result.ScaleToMeter = 0.0000000254000508001016;
                    result.ScaleFromMeter = 39370000;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "ui";
                    break;
                // GetScale(Mils, Millimeters) = 0.0000254 × 1000 = 0.0254.
                case UnitsValue.Mils:
                    result.ScaleToMeter = 0.0000254;
                    result.ScaleFromMeter = 39370.07874015748;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "mil";
                    break;
                // GetScale(Yards, Feet) = 0.9144 × 3.280839895013123 ≈ 3.
                case UnitsValue.Yards:
                    result.ScaleToMeter = 0.9144;
                    result.ScaleFromMeter = 1.0936132983377078;
                    result.MeasurementSystem = MeasurementValue.English;
                    result.ShortName = "yd";
                    break;
                // The label is the plain letter A. Angstroms to nanometers is 0.0000000001 ×
                // 1000000000 = 0.1.
                case UnitsValue.Angstroms:
                    result.ScaleToMeter = 0.0000000001;
                    result.ScaleFromMeter = 10000000000;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "A";
                    break;
                case UnitsValue.Nanometers:
                    result.ScaleToMeter = 0.000000001;
                    result.ScaleFromMeter = 1000000000;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "nm";
                    break;
                case UnitsValue.Microns:
                    result.ScaleToMeter = 1E-06; //millionsth part of a meter
                    result.ScaleFromMeter = 1000000.0;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "um";
                    break;
                case UnitsValue.Decimeters:
                    result.ScaleToMeter = 0.1; //tenth part of a meter
                    result.ScaleFromMeter = 10.0;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "dm";
                    break;
                // Dekameters use the three-letter label dkm.
                case UnitsValue.Dekameters:
                    result.ScaleToMeter = 10.0; //ten meters
                    result.ScaleFromMeter = 0.1;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "dkm";
                    break;
                case UnitsValue.Hectometers:
                    result.ScaleToMeter = 100; // hundred meters
                    result.ScaleFromMeter = 0.01;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "hm";
                    break;
                case UnitsValue.Gigameters:
                    result.ScaleToMeter = 1000000000;
                    result.ScaleFromMeter = 0.000000001;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "Gm";
                    break;
                // Astronomical, LightYears and Parsecs carry the Metric tag, as the SI units do.
                case UnitsValue.Astronomical:
                    result.ScaleToMeter = 149597870700;
                    result.ScaleFromMeter = 6.684587122268445E-12;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "au";
                    break;
                case UnitsValue.LightYears:
                    result.ScaleToMeter = 9460528400000000;
                    result.ScaleFromMeter = 1.0570234110813516E-16;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "ly";
                    break;
                // GetScale(Parsecs, LightYears) = 30856775800000000 × 1.0570234110813516E-16 ≈
                // 3.26.
                case UnitsValue.Parsecs:
                    result.ScaleToMeter = 30856775800000000;
                    result.ScaleFromMeter = 3.240779291010696E-17;
                    result.MeasurementSystem = MeasurementValue.Metric;
                    result.ShortName = "pc";
                    break;
            }
            return result;
        }
    }
}
