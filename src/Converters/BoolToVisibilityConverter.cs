/*
 * Converts a bool binding value to a Visibility and back. An optional string converter parameter
 * names a BoolToVisibilityConverterMapping value that picks which pair of visibility states is
 * used. Convert and ConvertBack parse the parameter the same way, and both fall back to the
 * VisibleCollapsed pairing when it is null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsatra.Theme.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mapping = BoolToVisibilityConverterMapping.VisibleCollapsed;
            // Enum.Parse is case-sensitive here and throws for a name that is not a mapping
            // member; a numeric string parses even if undefined and then lands in the default
            // branch.
            if (parameter != null)
                mapping = (BoolToVisibilityConverterMapping)Enum.Parse(mapping.GetType(), (string)parameter);

            // A null value counts as false, so for example null with CollapsedVisible yields
            // Visible; a non-null value that is not a bool fails the cast.
            var valueToConvert = value != null && (bool)value;

            switch (mapping)
            {
                case BoolToVisibilityConverterMapping.VisibleCollapsed:
                    return valueToConvert ? Visibility.Visible : Visibility.Collapsed;
                case BoolToVisibilityConverterMapping.CollapsedVisible:
                    return valueToConvert ? Visibility.Collapsed : Visibility.Visible;
                case BoolToVisibilityConverterMapping.VisibleHidden:
                    return valueToConvert ? Visibility.Visible : Visibility.Hidden;
                case BoolToVisibilityConverterMapping.HiddenVisible:
                    return valueToConvert ? Visibility.Hidden : Visibility.Visible;
                default:
                    return valueToConvert ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mapping = BoolToVisibilityConverterMapping.VisibleCollapsed;
            if (parameter != null)
                mapping = (BoolToVisibilityConverterMapping)Enum.Parse(mapping.GetType(), parameter as string);

            switch (mapping)
            {
                case BoolToVisibilityConverterMapping.VisibleCollapsed:
                    // Only the first state of each pairing maps back to true; under
                    // VisibleCollapsed, Hidden as well as Collapsed returns false.
                    return Visibility.Visible.Equals((Visibility)value);
                case BoolToVisibilityConverterMapping.CollapsedVisible:
                    return Visibility.Collapsed.Equals((Visibility)value);
                case BoolToVisibilityConverterMapping.VisibleHidden:
                    return Visibility.Visible.Equals((Visibility) value);
                case BoolToVisibilityConverterMapping.HiddenVisible:
                    return Visibility.Hidden.Equals((Visibility) value);
                default:
                    return Visibility.Visible.Equals((Visibility)value);
            }
        }
    }
}
