/*
 * A templated control holding a single TrafficLightState value that its style can render; the
 * static constructor registers the property and points the default style key at this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralsatra.Theme.Controls
{
	public class TrafficLight : Control
	{
		#region Construction

		static TrafficLight()
		{
			// No metadata is given, so the default is the type's default value.
			TrafficLightStateProperty = DependencyProperty.Register("TrafficLightState", typeof(TrafficLightState), typeof(TrafficLight));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TrafficLight), new FrameworkPropertyMetadata(typeof(TrafficLight)));
		}

		#endregion

		#region Properties
		public static readonly DependencyProperty TrafficLightStateProperty;
		public TrafficLightState TrafficLightState
		{
			get { return (TrafficLightState)GetValue(TrafficLightStateProperty); }
			set { SetValue(TrafficLightStateProperty, value); }
		}
		#endregion
	}
}
