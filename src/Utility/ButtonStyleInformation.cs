/*
 * Bundles five brushes for a button's pressed and hover states into one Freezable, so the set can
 * be passed around as a single value. Each CLR property is a thin wrapper over a registered
 * dependency property, so values can come from bindings, styles or resources. Once frozen, the
 * object can be shared across threads, and any setter then throws.
 */
using System.Windows;
using System.Windows.Media;

namespace Ralsatra.Theme.Utility
{
    public class ButtonStyleInformation : Freezable
    {
        /// <summary>
        /// Registered without metadata, so every brush defaults to null until set, and readers must
        /// handle a null brush.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundBrushProperty =
            DependencyProperty.Register("PressedBackgroundBrush", typeof(Brush), typeof(ButtonStyleInformation));

        public static readonly DependencyProperty PressedBorderBrushProperty =
            DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(ButtonStyleInformation));

        public static readonly DependencyProperty HoverBackgroundBrushProperty =
            DependencyProperty.Register("HoverBackgroundBrush", typeof(Brush), typeof(ButtonStyleInformation));

        public static readonly DependencyProperty HoverBorderBrushProperty =
            DependencyProperty.Register("HoverBorderBrush", typeof(Brush), typeof(ButtonStyleInformation));

        public static readonly DependencyProperty HoverForegroundBrushProperty =
            DependencyProperty.Register("HoverForegroundBrush", typeof(Brush), typeof(ButtonStyleInformation));

        /// <summary>
        /// XAML and bindings call SetValue directly and skip these wrappers, so logic added to a
        /// setter would not run for them.
        /// </summary>
        public Brush PressedBackgroundBrush
        {
            get { return (Brush)GetValue(PressedBackgroundBrushProperty); }
            set { SetValue(PressedBackgroundBrushProperty, value); }
        }

        public Brush PressedBorderBrush
        {
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        public Brush HoverBackgroundBrush
        {
            get { return (Brush)GetValue(HoverBackgroundBrushProperty); }
            set { SetValue(HoverBackgroundBrushProperty, value); }
        }

        public Brush HoverBorderBrush
        {
            get { return (Brush)GetValue(HoverBorderBrushProperty); }
            set { SetValue(HoverBorderBrushProperty, value); }
        }

        public Brush HoverForegroundBrush
        {
            get { return (Brush)GetValue(HoverForegroundBrushProperty); }
            set { SetValue(HoverForegroundBrushProperty, value); }
        }

        /// <summary>
        /// Freezable cloning calls this to get a blank instance, then copies the dependency
        /// property values into it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ButtonStyleInformation();
        }
    }
}
