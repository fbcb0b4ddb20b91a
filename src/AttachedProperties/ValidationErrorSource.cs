namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   Reresents the source of the validation error.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Values for dependency properties depend on instances.")]    
    public class ValidationErrorSource
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property ErrorSource. This is an dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorSourceProperty =
            DependencyProperty.RegisterAttached(
                "ErrorSource",
                typeof(string),
                typeof(ValidationErrorSource),
                new PropertyMetadata(null, OnErrorSourceChanged));

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the value of ErrorSourceProperty of the passed dependency object.
        /// </summary>
        /// <param name="dataGrid"> The dependency object to set the value of ErrorSourceProperty. </param>
        /// <param name="errorSource"> The value to set. </param>
        [SuppressMessage("Microsoft.Design", "CA1011", Justification = "KM: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static void SetErrorSource(DataGrid dataGrid, string errorSource)
        {
            ParameterValidation.CheckNotNull(dataGrid);

            // The parameter is typed DataGrid, so XAML attribute usage resolves only on a
            // DataGrid.
            dataGrid.SetValue(ErrorSourceProperty, errorSource);
        }

        /// <summary>
        ///   Gets the value of ErrorSourceProperty of the passed dependency object.
        /// </summary>
        /// <param name="dataGrid"> The data grid to get the value of ErrorSourceProperty of. </param>
        /// <returns> The value of ErrorSourceProperty. </returns>
        [SuppressMessage("Microsoft.Design", "CA1011", Justification = "KM: In this case it is necessary to require the more derived type to avoid accidental usage of this attached behavior on another class.")]
        public static string GetErrorSource(DataGrid dataGrid)
        {
            ParameterValidation.CheckNotNull(dataGrid);

            return (string)dataGrid.GetValue(ErrorSourceProperty);
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Gets called when <paramref name="e"/> changed.
        /// </summary>
        /// <param name="d">
        ///   Represents the object on wchi <paramref name="e"/> will be called.
        /// </param>
        /// <param name="e">
        ///   The event data.
        /// </param>
        private static void OnErrorSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any other object reached through SetValue directly is ignored. The callback does not
            // run for the initial null default, so IsSelected keeps its own default until
            // ErrorSource is first set.
            var dataGrid = d as DataGrid;
            if (dataGrid != null)
            {
                // Maps the error source to the grid's own Selector.IsSelected so styles can
                // trigger on it. Null or "" gives false; any other text, such as "Name", gives
                // true.
                if (string.IsNullOrEmpty((string)e.NewValue))
                {
                    // Set as a local value, which takes precedence over style setters for
                    // IsSelected on this grid.
                    dataGrid.SetValue(Selector.IsSelectedProperty, false);
                }
                else
                {
                    dataGrid.SetValue(Selector.IsSelectedProperty, true);
                }
            }
        }

        #endregion
    }
}
