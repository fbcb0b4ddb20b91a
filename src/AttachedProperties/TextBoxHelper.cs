namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    /// This class adds attached properties to the <see cref="TextBox"/>.
    /// </summary>
    public static class TextBoxHelper
    {
        #region Public Properties

        /// <summary>
        /// An attached property to enable text fitting calculations for
        /// <see cref="DoesTextFit">DoesTextFitProperty</see>.
        /// </summary>
        public static readonly DependencyProperty ComputeTextFittingProperty =
            DependencyProperty.RegisterAttached(
                "ComputeTextFitting",
                typeof(bool),
                typeof(TextBoxHelper),
                new PropertyMetadata(false, OnComputeTextFittingChanged));

        /// <summary>
        /// An attached property to determine whether or not a <see cref="TextBox"/>'s
        /// text fits inside the <see cref="TextBox"/>.
        /// </summary>
        public static readonly DependencyProperty DoesTextFitProperty =
            DependencyProperty.RegisterAttached(
                "DoesTextFit",
                typeof(bool),
                typeof(TextBoxHelper),
                new PropertyMetadata(true));

        #endregion

        #region Public Methods

        /// <summary>
        /// This is the getter for the
        /// <see cref="ComputeTextFittingProperty">ComputeTextFittingProperty attached property</see>.
        /// </summary>
        /// <remarks>
        /// Refer to
        /// <see href="http://msdn.microsoft.com/en-us/library/ms752914(v=vs.100).aspx">the
        /// WPF Attached Properties Overview</see> to learn how attached properties work.
        /// </remarks>
        /// <param name="obj"> Any <see cref="DependencyObject"/> with the attached property. </param>
        /// <returns> The value of the <see cref="ComputeTextFittingProperty"/>. </returns>
        public static bool GetComputeTextFitting(DependencyObject obj)
        {
            ParameterValidation.CheckNotNull(obj);

            return (bool)obj.GetValue(ComputeTextFittingProperty);
        }

        /// <summary>
        /// This is the setter for the
        /// <see cref="ComputeTextFittingProperty">ComputeTextFittingProperty attached property</see>.
        /// </summary>
        /// <remarks>
        /// Refer to
        /// <see href="http://msdn.microsoft.com/en-us/library/ms752914(v=vs.100).aspx">the
        /// WPF Attached Properties Overview</see> to learn how attached properties work.
        /// </remarks>
        /// <param name="obj"> Any <see cref="DependencyObject"/> with the attached property. </param>
        /// <param name="value"> A <see cref="bool"/> representing the new value of the
        /// <see cref="ComputeTextFittingProperty"/>. </param>
        public static void SetComputeTextFitting(DependencyObject obj, bool value)
        {
            ParameterValidation.CheckNotNull(obj);

            obj.SetValue(ComputeTextFittingProperty, value);
        }

        /// <summary>
        /// This is the getter for the <see cref="DoesTextFitProperty"/> attached property.
        /// </summary>
        /// <remarks>
        /// Refer to
        /// <see href="http://msdn.microsoft.com/en-us/library/ms752914(v=vs.100).aspx">the
        /// WPF Attached Properties Overview</see> to learn how attached properties work.
        /// </remarks>
        /// <param name="obj"> Any <see cref="DependencyObject"/> with the attached property. </param>
        /// <returns>
        ///  A <see cref="bool"/> representing the value of the <see cref="DoesTextFitProperty"/>.
        /// </returns>
        public static bool GetDoesTextFit(DependencyObject obj)
        {
            ParameterValidation.CheckNotNull(obj);

            // There is no SetDoesTextFit, so XAML can read DoesTextFit in bindings and triggers
            // but cannot assign it as an attribute.
            return (bool)obj.GetValue(DoesTextFitProperty);
        }
        #endregion
            
        #region Methods

        /// <summary>
        /// This method fires when the <see cref="ComputeTextFittingProperty"/> attached
        /// property is changed.
        /// </summary>
        /// <param name="obj">The <see cref="TextBox"/> whose attached property changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> for the
        /// property change event. </param>
        private static void OnComputeTextFittingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBox = obj as TextBox;
            if (textBox == null)
            {
                return;
            }

            // The callback runs only when the value actually changes. Handlers are therefore added
            // once per switch to true and removed once per switch back to false, and never
            // subscribed twice.
            if (true.Equals(e.NewValue))
            {
                // Computed right away, so DoesTextFit is correct before the first text or size
                // change.
                ComputeTextFits(textBox);
                // The handlers are static, so only the TextBox's own events hold references to
                // them.
                textBox.TextChanged += OnTextChanged;
                textBox.SizeChanged += OnSizeChanged;
            }
            else
            {
                // Turning the feature off leaves DoesTextFit at its last computed value.
                textBox.TextChanged -= OnTextChanged;
                textBox.SizeChanged -= OnSizeChanged;
            }
        }

        /// <summary>
        /// This method fires when the <see cref="TextBox.TextChanged"/> event of 
        /// a <see cref="TextBox"/> with the <see cref="ComputeTextFittingProperty"/>
        /// attached property is changed.  It recomputes whether the <see cref="TextBox"/>
        /// text fits.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ComputeTextFits(sender as TextBox);
        }

        /// <summary>
        /// This method fires when the <see cref="TextBox.SizeChanged"/> event of a
        /// <see cref="TextBox"/> with the <see cref="ComputeTextFittingProperty"/>
        /// attached property changes.  It recomputes whether the <see cref="TextBox"/>
        /// text fits.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeTextFits(sender as TextBox);
        }

        /// <summary>
        /// This method recomputes whether the given <see cref="TextBox"/>'s text fits.
        /// </summary>
        /// <param name="textBox">The <see cref="TextBox"/> to check.</param>
        private static void ComputeTextFits(TextBox textBox)
        {
            // Without a DataContext the check is skipped, and DoesTextFit keeps its previous
            // value, which starts as true.
            if (textBox.DataContext != null)
            {
                // TextChanged fires before layout has run, so layout is forced here. Otherwise the
                // viewport and extent would still describe the old text.
                textBox.UpdateLayout();

                // The text fits when the visible area is at least as large as the content in both
                // directions. Example: a viewport of 100 x 20 with an extent of 140 x 20 gives
                // false because of the width. Before any layout both are 0, and the result is
                // true.
                bool doesTextFit =
                    (textBox.ViewportHeight >= textBox.ExtentHeight) &&
                    (textBox.ViewportWidth >= textBox.ExtentWidth);

                // Writes only on a change, so an unchanged result sets no local value and raises
                // no notification. This is the only place here that writes DoesTextFit.
                if (GetDoesTextFit(textBox) != doesTextFit)
                {
                    textBox.SetValue(DoesTextFitProperty, doesTextFit);
                }
            }
        }
        #endregion
    }
}
