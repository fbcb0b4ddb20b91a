namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   The helper class for the DataGridTooltip.
    /// </summary>
    public static class DataGridToolTipHelper
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property 'DisableDefaultCellToolTip'. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty DisableDefaultCellToolTipProperty = 
            DependencyProperty.RegisterAttached(
                "DisableDefaultCellToolTip", typeof(bool), typeof(DataGridToolTipHelper), new FrameworkPropertyMetadata(false));

        #endregion
      
        #region Public Methods

        /// <summary>
        ///   Sets the value of <see cref="DisableDefaultCellToolTipProperty"/> of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of <see cref="DisableDefaultCellToolTipProperty"/>. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetDisableDefaultCellToolTip(DependencyObject dependencyObject, bool value)
        {
            // XAML finds this setter by the name SetDisableDefaultCellToolTip, so it must stay in
            // step with the registered name.
            ParameterValidation.CheckNotNull(dependencyObject);

            // Only stores the flag; nothing here touches tooltips. Styles that read it must honour
            // it. The default is false, so cells keep their default tooltip unless this is set.
            dependencyObject.SetValue(DisableDefaultCellToolTipProperty, value);
        }

        /// <summary>
        ///   Gets the value of <see cref="DisableDefaultCellToolTipProperty"/> of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of <see cref="DisableDefaultCellToolTipProperty"/> of. </param>
        /// <returns> The value of <see cref="DisableDefaultCellToolTipProperty"/>. </returns>
        public static bool GetDisableDefaultCellToolTip(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            return (bool)dependencyObject.GetValue(DisableDefaultCellToolTipProperty);
        }

        #endregion
    }
}
