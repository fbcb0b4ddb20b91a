/*
 * Defines WPF behaviors that are added to a control's System.Windows.Interactivity behavior
 * collection. The two select-all behaviors are switched on and off by an IsActive attached
 * property. Its change callback adds or removes a behavior instance, and each attached instance
 * then handles the control's GotFocus event. The validation behavior looks up the text box's
 * "ValidationStates" visual state group and opens a template tooltip when that group enters its
 * "InvalidFocused" state. The two selected-items behaviors rewrite a bound IList from the
 * control's selection after every SelectionChanged event. Every behavior removes its event
 * handlers in OnDetaching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;

#pragma warning disable SA1649
#pragma warning disable SA1402

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    ///     Behavior implementation for selecting all text within a password box when the control is focused.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectAllPasswordBoxBehavior : Behavior<PasswordBox>
    {
        /// <summary>
        ///     Identifies the DependencyProperty "IsActive".
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached(
            "IsActive",
            typeof(bool),
            typeof(SelectAllPasswordBoxBehavior),
            new PropertyMetadata(false, IsActivePropertyChanged));

        /// <summary>
        ///     Sets the IsActive attached property.
        /// </summary>
        /// <param name="passwordBox">The PasswordBox the property is attached to.</param>
        /// <param name="isActive">The desired value.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011",
            Justification = "RB: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static void SetIsActive(PasswordBox passwordBox, bool isActive)
        {
            Utility.ParameterValidation.CheckNotNull(passwordBox);
            passwordBox.SetValue(IsActiveProperty, isActive);
        }

        /// <summary>
        ///     Gets the IsActive attached property.
        /// </summary>
        /// <param name="passwordBox">The PasswordBox the property is attached to.</param>
        /// <returns>The value.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011",
            Justification = "RB: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static bool GetIsActive(PasswordBox passwordBox)
        {
            Utility.ParameterValidation.CheckNotNull(passwordBox);
            return (bool)passwordBox.GetValue(IsActiveProperty);
        }

        /// <summary>
        /// Runs only when the stored IsActive value actually changes, so setting true twice adds
        /// one behavior, not two. True adds a new instance to the behavior collection, and false
        /// removes every instance of exactly this type.
        /// </summary>
        private static void IsActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered as attached, so XAML can set it on any DependencyObject,
            // but targets other than a PasswordBox are ignored.
            if (d is PasswordBox passwordBox)
            {
                var isActive = (bool)e.NewValue;
                if (isActive)
                {
                    Interaction.GetBehaviors(passwordBox).Add(new SelectAllPasswordBoxBehavior());
                }
                else
                {
                    // ToList takes a snapshot of the matches first, because removing items while
                    // enumerating the live behavior collection would break the enumeration. The
                    // exact type comparison leaves subclasses in place.
                    var behaviors = Interaction.GetBehaviors(passwordBox).Where(behavior => behavior.GetType() == typeof(SelectAllPasswordBoxBehavior)).ToList();
                    foreach (var behavior in behaviors)
                    {
                        Interaction.GetBehaviors(passwordBox).Remove(behavior);
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            // AssociatedObject is the password box this instance was added to; each instance
            // handles only its own box's focus events.
            AssociatedObject.GotFocus += PasswordBox_GotFocus;
        }

        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unsubscribing stops the password box from calling back into a behavior that is no
            // longer in its collection.
            AssociatedObject.GotFocus -= PasswordBox_GotFocus;
        }

        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects everything unless focus came from a left mouse press with neither other
            // button held. Tabbing in, where the left button is up, selects all. A plain left
            // click does not, so the click can place the caret. A left click while the right
            // button is held does select all.
            if (Mouse.LeftButton != MouseButtonState.Pressed
                || Mouse.RightButton == MouseButtonState.Pressed
                || Mouse.MiddleButton == MouseButtonState.Pressed)
            {
                AssociatedObject.SelectAll();
            }
        }
    }
}

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    ///     Behavior implementation for handling text box validation and highlighting erroneous fields.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TextBoxValidationBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Found once in OnAttached and stays null if no group named "ValidationStates" exists. The
        /// same instance is kept so OnDetaching unsubscribes from the object it subscribed to.
        /// </summary>
        private VisualStateGroup validationStateGroup;

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Reads the state groups attached to the text box element itself. The type pattern
            // also rejects null, and an empty list skips the lookup.
            if (VisualStateManager.GetVisualStateGroups(AssociatedObject) is IList visualStateGroups && visualStateGroups.Count > 0)
            {
                var standardVisualStateGroups = visualStateGroups.Cast<VisualStateGroup>().ToList();
                // Matches the name exactly and takes the first group with that name.
                validationStateGroup = standardVisualStateGroups.FirstOrDefault(@group => @group.Name == "ValidationStates");
                if (validationStateGroup != null)
                {
                    validationStateGroup.CurrentStateChanged += ValidationState_CurrentStateChanged;
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            // Null here means OnAttached subscribed to nothing, so there is nothing to remove.
            if (validationStateGroup != null)
            {
                validationStateGroup.CurrentStateChanged -= ValidationState_CurrentStateChanged;
            }

            base.OnDetaching();
        }

        private void ValidationState_CurrentStateChanged(object sender, VisualStateChangedEventArgs e)
        {
            // Reacts only on entering "InvalidFocused". Other state changes leave the tooltip as
            // it is; nothing here closes it.
            if (e.NewState.Name == "InvalidFocused")
            {
                // The direct casts require the template to contain an element named
                // "ValidatingRoot" that is a Border, with a ToolTip object as its tooltip. Setting
                // IsOpen shows that tooltip without waiting for mouse hover.
                Border templateRoot = (Border)AssociatedObject.Template.FindName("ValidatingRoot", AssociatedObject);
                ToolTip tooltip = (ToolTip)ToolTipService.GetToolTip(templateRoot);
                tooltip.IsOpen = true;
            }
        }
    }
}

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    ///     Behavior implementation for MultiSelector controls to allow restoration of a selection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704",
        Justification = "RB: The chosen name reflects the MultiSelector control and is therefore acceptable.")]
    public class MultiSelectorSelectedItemsBehavior : Behavior<MultiSelector>
    {
        /// <summary>
        ///     Identifies the DependencyProperty "SelectedItems".
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(IList),
            typeof(MultiSelectorSelectedItemsBehavior),
            new FrameworkPropertyMetadata(null));

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedMultiSelector_SelectionChanged;
        }

        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedMultiSelector_SelectionChanged;
        }

        /// <summary>
        /// Rebuilds the bound list from scratch instead of applying the event's added and removed
        /// items, so the list always matches the control's current SelectedItems in order. For
        /// example, clicking A gives [A], and Ctrl+clicking B then gives [A, B]. When no list is
        /// bound (null), the selection is not mirrored.
        /// </summary>
        private void AssociatedMultiSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedItems != null)
            {
                // Clear and Add change the caller's list in place, and the property setter is not
                // used, so anything holding that list instance sees the updated contents.
                SelectedItems.Clear();
                foreach (object item in AssociatedObject.SelectedItems)
                {
                    SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the selected items of the attached multi selector.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227", Justification = "RB: In this case it is required to provide a setter.")]
        public IList SelectedItems
        {
            // Standard wrapper over SelectedItemsProperty. It is a normal dependency property of
            // the behavior, not an attached one, so it is set on the behavior object, typically
            // through a binding.
            get
            {
                return (IList)GetValue(SelectedItemsProperty);
            }

            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }
    }
}

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    ///     Behavior implementation for selecting all text within a text box when the control is focused.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectAllTextBoxBehavior : Behavior<TextBox>
    {
        /// <summary>
        ///     Identifies the DependencyProperty "IsActive".
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached(
            "IsActive",
            typeof(bool),
            typeof(SelectAllTextBoxBehavior),
            new PropertyMetadata(false, IsActivePropertyChanged));

        /// <summary>
        ///     Sets the IsActive attached property.
        /// </summary>
        /// <param name="textBox">The textbox the property is attached to.</param>
        /// <param name="isActive">The desired value.</param>
        [SuppressMessage(
             "Microsoft.Design",
             "CA1011",
             Justification = "RB: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static void SetIsActive(TextBox textBox, bool isActive)
        {
            // Writing the attached value triggers IsActivePropertyChanged whenever the value
            // differs from the stored one.
            Utility.ParameterValidation.CheckNotNull(textBox);
            textBox.SetValue(IsActiveProperty, isActive);
        }

        /// <summary>
        ///     Gets the IsActive attached property.
        /// </summary>
        /// <param name="textBox">The TextBox the property is attached to.</param>
        /// <returns>The value.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011",
            Justification = "RB: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static bool GetIsActive(TextBox textBox)
        {
            Utility.ParameterValidation.CheckNotNull(textBox);
            return (bool)textBox.GetValue(IsActiveProperty);
        }

        /// <summary>
        /// Same add and remove logic as the password box version, keyed on
        /// SelectAllTextBoxBehavior. Non-TextBox targets are ignored, and deactivation removes all
        /// instances of this exact type.
        /// </summary>
        private static void IsActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox textBox)
            {
                bool isActive = (bool)e.NewValue;
                if (isActive)
                {
                    Interaction.GetBehaviors(textBox).Add(new SelectAllTextBoxBehavior());
                }
                else
                {
                    // Snapshot with ToList before removing, for the same enumeration reason as
                    // above.
                    var behaviors = Interaction.GetBehaviors(textBox).Where(behavior => behavior.GetType() == typeof(SelectAllTextBoxBehavior)).ToList();
                    foreach (var behavior in behaviors)
                    {
                        Interaction.GetBehaviors(textBox).Remove(behavior);
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Each instance subscribes to the focus event of the text box it was added to.
            AssociatedObject.GotFocus += TextBox_GotFocus;
        }

        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.GotFocus -= TextBox_GotFocus;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Same mouse rule as the password box: select all on keyboard or programmatic focus,
            // but not on a plain left click, so the click keeps its caret position.
            if (Mouse.LeftButton != MouseButtonState.Pressed
                || Mouse.RightButton == MouseButtonState.Pressed
                || Mouse.MiddleButton == MouseButtonState.Pressed)
            {
                AssociatedObject.SelectAll();
            }
        }
    }
}

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    ///     Behavior implementation for ListBox to allow restoration of a selection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ListBoxSelectedItemsBehavior : Behavior<ListBox>
    {
        /// <summary>
        ///     Identifies the DependencyProperty "SelectedItems".
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(IList),
            typeof(ListBoxSelectedItemsBehavior),
            new FrameworkPropertyMetadata(null));

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedListBox_SelectionChanged;
        }

        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedListBox_SelectionChanged;
        }

        /// <summary>
        /// Clears the bound list and refills it according to the list box's SelectionMode,
        /// replacing the whole contents on every change.
        /// </summary>
        private void AssociatedListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedItems != null)
            {
                SelectedItems.Clear();
                // Multiple and Extended modes can hold several items, so the whole SelectedItems
                // collection is copied in order.
                if (AssociatedObject.SelectionMode == SelectionMode.Multiple || AssociatedObject.SelectionMode == SelectionMode.Extended)
                {
                    foreach (object item in AssociatedObject.SelectedItems)
                    {
                        SelectedItems.Add(item);
                    }
                }
                else if (AssociatedObject.SelectionMode == SelectionMode.Single && AssociatedObject.SelectedItem != null)
                {
                    SelectedItems.Add(AssociatedObject.SelectedItem);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the selected items of the attached list box.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227",
            Justification = "RB: In this case it is required to provide a setter.")]
        public IList SelectedItems
        {
            // Standard wrapper over SelectedItemsProperty. A null value turns mirroring off until
            // a list is assigned.
            get
            {
                return (IList)GetValue(SelectedItemsProperty);
            }

            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }
    }
}
