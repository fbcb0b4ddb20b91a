/*
 * Swaps a toggle button's icon by its checked and enabled state, while the base class's loaded,
 * enabled-change, mouse-up and mouse-leave handlers call the ApplyDefaultIcon override below. A
 * checked, enabled button shows the active icon; other states fall back to the base choice of the
 * enabled or disabled icon.
 */
namespace Ralsatra.Theme.AttachedBehaviors
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Attaches additional behavior to a Toggle button to be able to exchange the assigned icons of the toggle buttons during runtime.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IconToggleButtonBehavior : IconButtonBehaviorBase<ToggleButton>
    {
        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Checked += this.ToggleButton_Checked;
            this.AssociatedObject.Unchecked += this.ToggleButton_Unchecked;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.Checked -= this.ToggleButton_Checked;
            this.AssociatedObject.Unchecked -= this.ToggleButton_Unchecked;
        }

        /// <inheritdoc />
        protected override bool VisualizeIsPressState
        {
            // Returning false makes the base mouse-down handler return early, so a press never
            // replaces the checked-state icon.
            get { return false; }
        }

        /// <inheritdoc />
        protected override void ApplyDefaultIcon()
        {
            // A null IsChecked (indeterminate) or a disabled button skips to the base, which shows
            // the enabled or disabled icon.
            if (this.AssociatedObject.IsChecked.HasValue && this.AssociatedObject.IsEnabled)
            {
                if (this.AssociatedObject.IsChecked.Value)
                {
                    ApplyNewIcon(this.AssociatedObject, this.IsActiveIconSource);
                    return;
                }
            }

            base.ApplyDefaultIcon();
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            ApplyNewIcon(this.AssociatedObject, this.AssociatedObject.IsEnabled ? this.IsEnabledIconSource : this.IsDisabledIconSource);
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // A button checked while disabled shows the disabled icon, not the active one.
            ApplyNewIcon(this.AssociatedObject, this.AssociatedObject.IsEnabled ? this.IsActiveIconSource : this.IsDisabledIconSource);
        }
    }
}
