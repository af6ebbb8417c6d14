/*
 * Converts between a StartTypeEnum value and a bool for radio-style controls. The converter
 * parameter holds the integer of the start type that a control stands for. Convert reports whether
 * the bound value equals it, and ConvertBack turns a true check back into that start type.
 */
namespace CDSystem.DeviceControl.Converter
{
    using CDSystem.DeviceControl.Model;
    using System;
    using System.Windows.Data;

    public class StartTypeIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source reads as unchecked.
            if (value == null) return false;

            // The parameter must be an integer string such as "1"; anything else makes int.Parse
            // throw.
            int para = int.Parse(parameter.ToString());

            // Example: value StartTypeEnum.Sequence (1) with parameter "1" gives true, and with
            // parameter "0" gives false.
            return para == (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                int para = int.Parse(parameter.ToString());
                bool ok = bool.Parse(value.ToString());
                // Only a true check writes a start type. False or null falls through to
                // Binding.DoNothing, so unchecking one control leaves the source as the newly
                // checked control set it.
                if (ok) return (StartTypeEnum)para;
            }

            return Binding.DoNothing;
        }
    }
}
