namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   This class provides attached propertiy to set the activation property on a window.
    /// </summary>
    public static class Activator
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property IsActivated. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty IsActivatedProperty = DependencyProperty.RegisterAttached(
            "IsActivated", typeof(bool), typeof(Activator), new FrameworkPropertyMetadata(false));

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the value of IsActivatedProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of if IsActivatedProperty. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetIsActivated(DependencyObject dependencyObject, bool value)
        {
            // XAML attribute syntax finds this setter by the name SetIsActivated, so it must stay
            // in step with the registered name "IsActivated".
            ParameterValidation.CheckNotNull(dependencyObject);

            // No change callback is registered, so setting the flag only stores it; styles and
            // triggers that read it decide its effect. The default is false, and the value is not
            // inherited by child elements.
            dependencyObject.SetValue(IsActivatedProperty, value);
        }

        /// <summary>
        ///   Gets the value of IsActivatedProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of IsActivatedProperty of. </param>
        /// <returns> The value of IsActivatedProperty. </returns>
        public static bool GetIsActivated(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            return (bool)dependencyObject.GetValue(IsActivatedProperty);
        }

        #endregion
    }
}
