/*
 * Maps a height to one of three shared CornerRadius values; ProvideValue returns the instance
 * itself, so it can be used directly as a XAML markup extension.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ralsatra.Theme.Converters
{
	/// <summary>
	/// Converts control height to corner radius.
	/// </summary>
	/// <remarks>
	/// Height	CornerRadius
	///  &lt; 19	    0
	/// 19 - 24	    3
	/// 25 -		4
	/// </remarks>
	[ValueConversion(typeof(int), typeof(CornerRadius))]
	public class HeightToCornerRadiusConverter : MarkupExtension, IValueConverter
	{
        private static readonly CornerRadius None = new CornerRadius(0);
        private static readonly CornerRadius Small = new CornerRadius(3);
        private static readonly CornerRadius Medium = new CornerRadius(4);

        public HeightToCornerRadiusConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
		    if (value == null) {
		        return None;
		    }

		    double height = (double) value;

		    // NaN fails every comparison and would otherwise fall through to Medium.
		    if (double.IsNaN(height)) {
                return None;
		    }

		    if (height < 19) {
                return None;
		    }

		    // Example: 18.9 gives None, 19 and 24.5 give Small, and 25 gives Medium.
		    if (height < 25) {
                return Small;
		    }

		    return Medium;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}
