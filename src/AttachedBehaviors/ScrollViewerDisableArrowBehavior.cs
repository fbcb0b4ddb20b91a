namespace Ralsatra.Theme.AttachedBehaviors
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using Ralsatra.Theme.Utility;

    /// <summary>
    /// Attaches the scroll viewer disable arrow behavior
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScrollViewerDisableArrowBehavior : Behavior<ScrollViewer>
    {
        /// <summary>
        /// Determines the dependency property, if the bar is scrolled to end.
        /// </summary>
        public static readonly DependencyProperty IsScrolledToEndProperty =
            DependencyProperty.RegisterAttached("IsScrolledToEnd", typeof(bool), typeof(ScrollViewerDisableArrowBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Sets if the bar is scrolled to end.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">if the property is set to end.</param>
        public static void SetIsScrolledToEnd(DependencyObject dependencyObject, bool value)
        {
            // dependencyObject must not be null.
            ParameterValidation.CheckNotNull(dependencyObject);
            dependencyObject.SetValue(IsScrolledToEndProperty, value);
        }

        /// <summary>
        /// Gets if item is scrolled to end.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>If the scroll bar is scrolled to end</returns>
        public static bool GetIsScrolledToEnd(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);
            return (bool)dependencyObject.GetValue(IsScrolledToEndProperty);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            // During initialization the scroll viewer is treated as scrolled to end
            SetIsScrolledToEnd(this.AssociatedObject, true);

            // The flag stays true until the first ScrollChanged. That event also fires on layout
            // and size changes, not only when the user scrolls.
            this.AssociatedObject.ScrollChanged += this.ScrollViewer_ScrollChanged;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            this.AssociatedObject.ScrollChanged -= this.ScrollViewer_ScrollChanged;

            base.OnDetaching();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the horizontal axis is tested. Content with nothing to scroll has a
            // ScrollableWidth of 0 and an offset of 0, so it counts as at the end. The exact
            // double comparison relies on the offset being clamped to ScrollableWidth at the end.
            SetIsScrolledToEnd(this.AssociatedObject, this.AssociatedObject.HorizontalOffset == this.AssociatedObject.ScrollableWidth);
        }
    }
}
