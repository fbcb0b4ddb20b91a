namespace Ralsatra.Theme.AttachedBehaviors
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Attaches additional behavior to be able to exchange the assigned icons of the buttons during runtime.
    /// Typically used on Buttons where one icon is only defined or relevant for the enabled state.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IconButtonBehavior : IconButtonBehaviorBase<Button>
    {
        /// <summary>
        /// DependencyProperty for IsMouseOverIconSource
        /// Define ImageSource to be displayed on Hover
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000", Justification = "Required to define dependency property.")]
        public static readonly DependencyProperty IsMouseOverIconSourceProperty =
            DependencyProperty.Register("IsMouseOverIconSource", typeof(ImageSource), typeof(IconButtonBehavior), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the image source for the mouse over state.
        /// </summary>
        public ImageSource IsMouseOverIconSource
        {
            get { return (ImageSource)this.GetValue(IsMouseOverIconSourceProperty); }
            set { this.SetValue(IsMouseOverIconSourceProperty, value); }
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            // The base registers the enabled, press, leave and load handlers; this class adds only
            // the hover icon.
            base.OnAttached();

            this.AssociatedObject.MouseEnter += this.Button_MouseEnter;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseEnter -= this.Button_MouseEnter;
            base.OnDetaching();
        }

        private void Button_MouseEnter(object sender, RoutedEventArgs e)
        {
            // If no hover icon is set, the enabled or disabled icon stays in place while hovering.
            if (this.IsMouseOverIconSource == null)
            {
                return;
            }

            ApplyNewIcon(this.AssociatedObject, this.IsMouseOverIconSource);
        }

        /// <inheritdoc />
        protected override void ApplyDefaultIcon()
        {
            // The base calls this after mouse up and on enable changes. The hover icon comes back
            // if the pointer is still over the button. On mouse leave IsMouseOver is already
            // false, so the default icon is used.
            if (this.AssociatedObject.IsMouseOver && this.IsMouseOverIconSource != null)
            {
                ApplyNewIcon(this.AssociatedObject, this.IsMouseOverIconSource);
            }
            else
            {
                base.ApplyDefaultIcon();
            }
        }
    }
}
