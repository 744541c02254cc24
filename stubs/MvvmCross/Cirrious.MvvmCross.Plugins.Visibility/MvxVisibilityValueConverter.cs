// Stand-in for MvvmCross's Visibility plug-in: the "Visibility" and "InvertedVisibility" converters (true -> visible,
// false -> gone) and IMvxNativeVisibility, which the platform part supplies to turn the result into the view's own value.
using System;
using System.Globalization;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding;

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    public enum MvxVisibility
    {
        Visible,
        Collapsed
    }

    public interface IMvxNativeVisibility
    {
        object ToNative(MvxVisibility visibility);
    }

    public class MvxVisibilityValueConverter : IMvxValueConverter
    {
        /// <summary>
        /// True for a true bool, a positive number, a text that is not blank, and any other object; false for null.
        /// </summary>
        protected static bool IsATrueValue(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is int || value is long || value is double || value is float)
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;
            }
            var text = value as string;
            if (text != null)
            {
                return !string.IsNullOrWhiteSpace(text);
            }
            return true;
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToNative(IsATrueValue(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert back to the source");
        }

        protected static object ToNative(bool visible)
        {
            return Mvx.Resolve<IMvxNativeVisibility>().ToNative(visible ? MvxVisibility.Visible : MvxVisibility.Collapsed);
        }
    }

    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToNative(!IsATrueValue(value));
        }
    }

    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            MvxValueConverterRegistry registry = Mvx.Resolve<MvxValueConverterRegistry>();
            registry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter());
            registry.AddOrOverwrite("InvertedVisibility", new MvxInvertedVisibilityValueConverter());
        }
    }
}
