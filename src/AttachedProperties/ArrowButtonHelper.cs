namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   This class provides some attached properties for the <see cref="Ralsatra.Theme.Controls.Elements.ArrowButton"/>.
    /// </summary>
    public static class ArrowButtonHelper
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property IsLeftArrowVisible. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLeftArrowVisibleProperty = 
            DependencyProperty.RegisterAttached(
            "IsLeftArrowVisible",
            typeof(bool),
            typeof(ArrowButtonHelper), 
            new FrameworkPropertyMetadata(false));

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the value of IsLeftArrowVisibleProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of if IsLeftArrowVisibleProperty. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetIsLeftArrowVisible(DependencyObject dependencyObject, bool value)
        {
            // XAML finds this setter by the name SetIsLeftArrowVisible, so it must stay in step
            // with the registered name "IsLeftArrowVisible".
            ParameterValidation.CheckNotNull(dependencyObject);

            // Only stores the value; no callback reacts here. Templates that read the flag decide
            // whether a left arrow is shown. The default is false and is not inherited.
            dependencyObject.SetValue(IsLeftArrowVisibleProperty, value);
        }

        /// <summary>
        ///   Gets the value of IsLeftArrowVisibleProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of IsLeftArrowVisibleProperty of. </param>
        /// <returns> The value of IsLeftArrowVisibleProperty. </returns>
        public static bool GetIsLeftArrowVisible(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            return (bool)dependencyObject.GetValue(IsLeftArrowVisibleProperty);
        }

        #endregion
    }
}
