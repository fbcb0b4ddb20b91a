using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Ralsatra.Theme.Converters;

namespace Ralsatra.Theme.Controls
{
    /// <summary>
    /// Color palette for picker-purpose.
    /// </summary>
    public class PickerPalette : ListBox
    {
        #region Events

        /// <summary>
        /// Indentifies the SelectionMaintained routed event.
        /// </summary>
        public static readonly RoutedEvent SelectionMaintainedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionMaintained),
            RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color>),
            typeof(PickerPalette));

        /// <summary>
        /// Occurs when the selection was maintained even when user clicks on a selected item. This event is not raised when the selection changed.
        /// </summary>
        public event RoutedEventHandler SelectionMaintained
        {
            add { AddHandler(SelectionMaintainedEvent, value); }
            remove { RemoveHandler(SelectionMaintainedEvent, value); }
        }

        /// <summary>
        /// Handles the mouse event pre-visual tree.
        /// </summary>
        /// <param name="e">The routed event arguments.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, and the check below runs in the preview phase, so
            // SelectedItem still holds the selection made before this click.
            base.OnPreviewMouseDown(e);

            if (SelectedItem != null)
            {
                // ContainerFromItem returns null when the selected item has no generated
                // container, for example after virtualization, so the null check below is needed.
                var editor = (FrameworkElement)ItemContainerGenerator.ContainerFromItem(SelectedItem);

                // If already selected and the same editor again clicked with mouse then raise
                // an event that selected item maintained (since selection changed event would not
                // be raised when selection is maintained). You can then save the selected item.
                if (editor != null && editor.IsMouseOver)
                {
                    OnSelectionMaintained();
                }
            }
        }

        /// <summary>
        /// Raise the <see cref="SelectionMaintained"/> event.
        /// </summary>
        private void OnSelectionMaintained()
        {
            // The event is registered with a RoutedPropertyChangedEventHandler<Color> type, but it
            // is raised with plain RoutedEventArgs that carry no old or new colour.
            var e = new RoutedEventArgs { RoutedEvent = SelectionMaintainedEvent };

            RaiseEvent(e);
        }
        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="PickerPalette"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Required to define dependency property.")]
        static PickerPalette()
        {
            // Without this override, the control would take the ListBox default style rather than
            // a style keyed to PickerPalette.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PickerPalette), new FrameworkPropertyMetadata(typeof(PickerPalette)));
        }
    }
}
