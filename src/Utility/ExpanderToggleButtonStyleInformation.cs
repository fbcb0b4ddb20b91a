/*
 * Holds four brushes for an expander toggle button's arrow and circle border, each in a normal and
 * a hover form, as dependency properties on a Freezable. It follows the button style object's
 * pattern: wrappers over GetValue and SetValue, and a CreateInstanceCore used by cloning.
 */
using System.Windows;
using System.Windows.Media;

namespace Ralsatra.Theme.Utility
{
    public class ExpanderToggleButtonStyleInformation : Freezable
    {
        /// <summary>
        /// No metadata is given, so an unset brush reads as null. A hover brush does not fall back
        /// to its normal counterpart.
        /// </summary>
        public static readonly DependencyProperty ArrowBrushProperty =
            DependencyProperty.Register("ArrowBrush", typeof(Brush), typeof(ExpanderToggleButtonStyleInformation));

        public static readonly DependencyProperty HoverArrowBrushProperty =
            DependencyProperty.Register("HoverArrowBrush", typeof(Brush), typeof(ExpanderToggleButtonStyleInformation));

        public static readonly DependencyProperty CircleBorderBrushProperty =
            DependencyProperty.Register("CircleBorderBrush", typeof(Brush), typeof(ExpanderToggleButtonStyleInformation));

        public static readonly DependencyProperty HoverCircleBorderBrushProperty =
            DependencyProperty.Register("HoverCircleBorderBrush", typeof(Brush), typeof(ExpanderToggleButtonStyleInformation));

        public Brush ArrowBrush
        {
            get { return (Brush)GetValue(ArrowBrushProperty); }
            set { SetValue(ArrowBrushProperty, value); }
        }

        public Brush HoverArrowBrush
        {
            get { return (Brush)GetValue(HoverArrowBrushProperty); }
            set { SetValue(HoverArrowBrushProperty, value); }
        }

        public Brush CircleBorderBrush
        {
            get { return (Brush)GetValue(CircleBorderBrushProperty); }
            set { SetValue(CircleBorderBrushProperty, value); }
        }

        public Brush HoverCircleBorderBrush
        {
            get { return (Brush)GetValue(HoverCircleBorderBrushProperty); }
            set { SetValue(HoverCircleBorderBrushProperty, value); }
        }

        /// <summary>
        /// Clone and CloneCurrentValue start from this empty instance and then copy each property
        /// value across.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ExpanderToggleButtonStyleInformation();
        }
    }
}
