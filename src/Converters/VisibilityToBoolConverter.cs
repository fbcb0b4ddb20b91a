/*
 * Swaps directions by calling the opposite method of a new BoolToVisibilityConverter with the same
 * arguments, so the results follow that converter in reverse.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsatra.Theme.Converters
{
	[ValueConversion(typeof(Visibility), typeof(bool))]
	public class VisibilityToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return new BoolToVisibilityConverter().ConvertBack(value, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return new BoolToVisibilityConverter().Convert(value, targetType, parameter, culture);
		}
	}
}
