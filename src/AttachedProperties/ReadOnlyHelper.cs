namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>This class checks if a control is readonly or not.</summary>
    public static class ReadOnlyHelper
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property IsReadOnly. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached(
            "IsReadOnly", typeof(bool), typeof(ReadOnlyHelper), new FrameworkPropertyMetadata(false));

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the value of IsReadOnlyProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of IsReadOnlyProperty. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetIsReadOnly(DependencyObject dependencyObject, bool value)
        {
            // XAML finds this setter by the name SetIsReadOnly, so it must stay in step with the
            // registered name "IsReadOnly".
            ParameterValidation.CheckNotNull(dependencyObject);

            // Only stores the flag. It does not change TextBox.IsReadOnly or any other control
            // property; styles reading it decide its effect. The default is false.
            dependencyObject.SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        ///   Gets the value of IsReadOnlyProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of IsReadOnlyProperty of. </param>
        /// <returns> The value of IsReadOnlyProperty. </returns>
        public static bool GetIsReadOnly(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            return (bool)dependencyObject.GetValue(IsReadOnlyProperty);
        }

        #endregion
    }
}
