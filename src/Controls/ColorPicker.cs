/*
 * A drop-down color picker: checking the toggle opens a popup with a palette, and picking a swatch
 * writes the color into SelectedColor, closes the popup and raises SelectedColorChanged. Palette
 * handlers are attached only while the popup is open and are detached on the first selection or
 * when it closes. Changes to SelectedColor flow back into the palette under a flag so they are not
 * written back again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Ralsatra.Theme.Controls
{
    [TemplatePart(Name = TogglePartName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = RootPartName, Type = typeof(Grid))]
    [TemplatePart(Name = PalettePartName, Type = typeof(PickerPalette))]
    [TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
    public class ColorPicker : Control
    {
        /// <summary>
        /// The toggle and palette are cast directly in OnApplyTemplate, so the template must supply
        /// them with these types; only the popup is checked for null.
        /// </summary>
        private const string TogglePartName = "PART_ToggleButton";
        private const string PopupPartName = "PART_Popup";
        private const string RootPartName = "PART_Root";
        private const string PalettePartName = "PART_Palette";

        private ToggleButton _toggle;
        private Grid _root;
        private Popup _popup;
        private PickerPalette _palette;

        /// <summary>
        /// True only while OnSelectedColorPropertyChanged pushes a value into the palette, so
        /// Palette_SelectionChanged skips assigning SelectedColor and does not re-enter the
        /// property setter.
        /// </summary>
        private bool _isInternalInteraction;

        public static readonly DependencyProperty SelectedColorProperty;
        public static readonly DependencyProperty AvailableColorsProperty;
        public static readonly RoutedEvent SelectedColorChangedEvent;

        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Required to define dependency property.")]
        static ColorPicker()
        {
            SelectedColorProperty =
                DependencyProperty.Register("SelectedColor", typeof(object), typeof(ColorPicker),
                    new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorPropertyChanged));
            // Each picker's constructor sets its own copy of the default list, so changing one
            // picker's list leaves the others alone.
            AvailableColorsProperty =
                DependencyProperty.Register("AvailableColors", typeof(IList<Color>), typeof(ColorPicker), new UIPropertyMetadata(CreateDefaultColors()));

            SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ColorPicker));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        public ColorPicker()
        {
            // SetCurrentValue sets the value without establishing a local value, so a later
            // binding or markup assignment to AvailableColors still applies.
            SetCurrentValue(AvailableColorsProperty, CreateDefaultColors());
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _toggle = (ToggleButton)GetTemplateChild(TogglePartName);
            _toggle.Checked += ToggleButton_Checked;
            _toggle.Unchecked += ToggleButton_Unchecked;

            _root = (Grid)GetTemplateChild(RootPartName);
            _palette = (PickerPalette)GetTemplateChild(PalettePartName);
            // The property callback ignores changes while _palette is null, so a value set before
            // the template is applied is pushed in here.
            _palette.SelectedItem = SelectedColor;

            _popup = GetTemplateChild(PopupPartName) as Popup;
            if (_popup != null)
            {
                // StaysOpen false lets a click outside dismiss the popup, and Popup_Closed then
                // unchecks the toggle.
                _popup.Placement = PlacementMode.Right;
                _popup.PlacementTarget = _root;
                _popup.StaysOpen = false;

                _popup.Opened += Popup_Opened;
                _popup.Closed += Popup_Closed;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // The toggle is made focusable only for this hand-off and takes the picker's TabIndex;
            // ToggleButton_LostFocus turns focusability off again.
            _toggle.Focusable = true;
            _toggle.Focus();
            _toggle.TabIndex = TabIndex;
            _toggle.LostFocus += new RoutedEventHandler(ToggleButton_LostFocus);
        }

        private void ToggleButton_LostFocus(object sender, RoutedEventArgs e)
        {
            _toggle.LostFocus -= new RoutedEventHandler(ToggleButton_LostFocus);
            _toggle.Focusable = false;
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Keeps the toggle in step when the popup closes by itself, and stops listening to the
            // palette, so a popup dismissed without a choice leaves no handlers behind.
            _toggle.IsChecked = false;
            _palette.SelectionChanged -= Palette_SelectionChanged;
            _palette.SelectionMaintained -= Palette_SelectionMaintained;
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            // Subscribing here rather than in OnApplyTemplate means selections made while the
            // popup is closed, including ones pushed from SelectedColor, reach no handler.
            _palette.SelectionChanged += Palette_SelectionChanged;
            _palette.SelectionMaintained += Palette_SelectionMaintained;
        }

        private void Palette_SelectionMaintained(object sender, RoutedEventArgs e)
        {
            //Reflects user selecting already selected color.
            _palette.SelectionMaintained -= Palette_SelectionMaintained;
            _palette.SelectionChanged -= Palette_SelectionChanged;
            _popup.IsOpen = false;
        }

        private void Palette_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Detaching first means only one selection per opening is handled. Example: the user
            // picks a swatch, SelectedColor is assigned, its callback sets the palette to the same
            // value under the flag, and the popup closes.
            _palette.SelectionMaintained -= Palette_SelectionMaintained;
            _palette.SelectionChanged -= Palette_SelectionChanged;
            // A selection with no added items still closes the popup and raises the event;
            // otherwise only the first added item is used and it must be a Color.
            if (e.AddedItems.Count > 0
                && !_isInternalInteraction)
            {
                SelectedColor = (Color)e.AddedItems[0];
            }
            _popup.IsOpen = false;
            OnSelectedColorChanged();
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            _popup.IsOpen = true;
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _popup.IsOpen = false;
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = d as ColorPicker;
            if (picker != null && picker._palette != null)
            {
                // A null value is not pushed, so the palette keeps its previous selection.
                if (e.NewValue != null)
                {
                    picker._isInternalInteraction = true;
                    picker._palette.SelectedItem = e.NewValue;
                    picker._isInternalInteraction = false;
                }
            }
        }

        public Object SelectedColor
        {
            get
            {
                return GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227", Justification = "Required to define dependency property.")]
        public IList<Color> AvailableColors
        {
            get
            {
                return (IList<Color>)GetValue(AvailableColorsProperty);
            }
            set
            {
                SetValue(AvailableColorsProperty, value);
            }
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        /// <summary>
        /// Within this class it is raised only from Palette_SelectionChanged, so setting
        /// SelectedColor in code or through a binding does not raise it.
        /// </summary>
        protected virtual void OnSelectedColorChanged()
        {
            RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, this));
        }

        /// <summary>
        /// Builds a new list on each call, so each picker holds its own instance.
        /// </summary>
        private static IList<Color> CreateDefaultColors()
        {
            return new List<Color>
            {
                (Color)ColorConverter.ConvertFromString("#ffff0000"),
                (Color)ColorConverter.ConvertFromString("#ff00ff00"),
                (Color)ColorConverter.ConvertFromString("#ff0000ff"),
                (Color)ColorConverter.ConvertFromString("#fffe0000"),
                (Color)ColorConverter.ConvertFromString("#fffa0000"),
                (Color)ColorConverter.ConvertFromString("#fff60000"),
                (Color)ColorConverter.ConvertFromString("#ffec0000"),
                (Color)ColorConverter.ConvertFromString("#ffe80000"),
                (Color)ColorConverter.ConvertFromString("#ffde0000"),
                (Color)ColorConverter.ConvertFromString("#ffd90000"),
                (Color)ColorConverter.ConvertFromString("#ffcf0000"),
                (Color)ColorConverter.ConvertFromString("#ffc60000"),
                (Color)ColorConverter.ConvertFromString("#ffbc0000"),
                (Color)ColorConverter.ConvertFromString("#ffb80000"),
                (Color)ColorConverter.ConvertFromString("#ffae0000"),
                (Color)ColorConverter.ConvertFromString("#ffa40000"),
                (Color)ColorConverter.ConvertFromString("#ff9b0000"),
                (Color)ColorConverter.ConvertFromString("#ff910000"),
                (Color)ColorConverter.ConvertFromString("#ff870000"),
                (Color)ColorConverter.ConvertFromString("#ff7c0000")
            };
        }
    }
}
