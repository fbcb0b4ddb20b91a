namespace Ralsatra.Theme.AttachedBehaviors
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media;
    using Ralsatra.Theme.Utility;

    /// <summary>
    /// Attaches additional behavior to be able to exchange the assigned icons of the buttons during runtime.
    /// Typically used on Buttons where one icon is only defined or relevant for the enabled state.
    /// </summary>
    /// <typeparam name="T">The class defines the specific data type onto which the behaviour will be attached to</typeparam>
    [ExcludeFromCodeCoverage]
    public abstract class IconButtonBehaviorBase<T> : Behavior<T>
        where T : ButtonBase
    {
        /// <summary>
        /// The control template must hold an Image with this name, or every icon change does
        /// nothing.
        /// </summary>
        private const string ICONIMAGE_PART = "PART_IconImage";

        /// <summary>
        /// DependencyProperty for IsEnabledIconSource
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000", Justification = "Required to define dependency property.")]
        public static readonly DependencyProperty IsEnabledIconSourceProperty =
            DependencyProperty.Register("IsEnabledIconSource", typeof(ImageSource), typeof(IconButtonBehaviorBase<T>), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for IsActiveIconSource
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000", Justification = "Required to define dependency property.")]
        public static readonly DependencyProperty IsActiveIconSourceProperty =
            DependencyProperty.Register("IsActiveIconSource", typeof(ImageSource), typeof(IconButtonBehaviorBase<T>), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for IsDisabledIconSource ImageSource
        /// Define ImageSource to be displayed when Button.IsEnabled = false
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000", Justification = "Required to define dependency property.")]
        public static readonly DependencyProperty IsDisabledIconSourceProperty =
            DependencyProperty.Register("IsDisabledIconSource", typeof(ImageSource), typeof(IconButtonBehaviorBase<T>), new FrameworkPropertyMetadata(null));

        /// <summary>Gets or sets the image source for the default enabled state.</summary>
        /// <value>The source of the image to be shown when the control is enabled.</value>
        public ImageSource IsEnabledIconSource
        {
            get { return (ImageSource)this.GetValue(IsEnabledIconSourceProperty); }
            set { this.SetValue(IsEnabledIconSourceProperty, value); }
        }

        /// <summary>Gets or sets the mouse down image source.</summary>
        /// <value>The image source.</value>
        public ImageSource IsActiveIconSource
        {
            get { return (ImageSource)this.GetValue(IsActiveIconSourceProperty); }
            set { this.SetValue(IsActiveIconSourceProperty, value); }
        }

        /// <summary> Gets or sets the image source for disabled state.</summary>
        /// <value>The source of the image to be shown when the control is disabled.</value>
        public ImageSource IsDisabledIconSource
        {
            get { return (ImageSource)this.GetValue(IsDisabledIconSourceProperty); }

            set { this.SetValue(IsDisabledIconSourceProperty, value); }
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.IsEnabledChanged += this.Button_IsEnabledChanged;
            // Preview events are used so the icon still changes when the button handles the mouse
            // event itself and marks it handled.
            this.AssociatedObject.PreviewMouseDown += this.Button_MouseDown;
            this.AssociatedObject.PreviewMouseUp += this.Button_MouseUp;
            this.AssociatedObject.MouseLeave += this.Button_MouseLeave;
            // Loaded gives the first icon once the template can be reached; before that
            // ApplyNewIcon may find no image.
            this.AssociatedObject.Loaded += this.Button_Loaded;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            this.AssociatedObject.IsEnabledChanged -= this.Button_IsEnabledChanged;
            this.AssociatedObject.PreviewMouseDown -= this.Button_MouseDown;
            this.AssociatedObject.PreviewMouseUp -= this.Button_MouseUp;
            this.AssociatedObject.MouseLeave -= this.Button_MouseLeave;
            this.AssociatedObject.Loaded -= this.Button_Loaded;

            base.OnDetaching();
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ApplyDefaultIcon();
        }

        private void Button_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.ApplyDefaultIcon();
        }

        private void Button_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.VisualizeIsPressState)
            {
                return;
            }

            // A disabled button shows its disabled icon, not the pressed one, when clicked.
            ApplyNewIcon(this.AssociatedObject, this.AssociatedObject.IsEnabled ? this.IsActiveIconSource : this.IsDisabledIconSource);
        }

        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            this.ApplyDefaultIcon();
        }

        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.ApplyDefaultIcon();
        }

        /// <summary>
        /// Gets a value indicating whether to visualize pressed state.
        /// </summary>
        /// <value><c>true</c> if [visualize button pressed]; otherwise, <c>false</c>.</value>
        protected virtual bool VisualizeIsPressState
        {
            // Derived types return false to leave the icon unchanged on mouse down.
            get { return true; }
        }

        /// <summary>
        /// Applies the new icon source.
        /// </summary>
        protected virtual void ApplyDefaultIcon()
        {
            // A null source for the current state clears the image; it does not keep the previous
            // icon.
            ApplyNewIcon(this.AssociatedObject, this.AssociatedObject.IsEnabled ? this.IsEnabledIconSource : this.IsDisabledIconSource);
        }

        /// <summary>
        /// Applies the new icon.
        /// </summary>
        /// <param name="iconButton">The icon button.</param>
        /// <param name="iconImage">The new icon.</param>
        [SuppressMessage("Microsoft.Design", "CA1011", Justification = "OL: It is necessary to use the more specific class here. Control would be too generic.")]
        protected static void ApplyNewIcon(ButtonBase iconButton, ImageSource iconImage)
        {
            // iconButton must not be null; the check runs before the template is read.
            ParameterValidation.CheckNotNull(iconButton);

            // A control with no template has nothing to search, so it is skipped without error.
            if (iconButton.Template == null)
            {
                return;
            }

            // Building the template first lets FindName find the part even before the control is
            // first drawn.
            iconButton.ApplyTemplate();

            Image icon = iconButton.Template.FindName(ICONIMAGE_PART, iconButton) as Image;
            if (icon != null)
            {
                icon.Source = iconImage;
            }
        }
    }
}
