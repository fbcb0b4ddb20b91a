namespace Ralsatra.Theme.AttachedProperties
{
    #region Using Directives

    using System.Windows;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   This class provides attached properties for setting the help topic for the custom F1 help.
    /// </summary>
    public static class ContextHelp
    {
        #region Public Properties

        /// <summary>
        ///   Represents the attached dependency property Topic. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty TopicProperty = DependencyProperty.RegisterAttached(
            "Topic", typeof(string), typeof(ContextHelp), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        ///   Represents the attached dependency property GlobalContext. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty GlobalContextProperty = DependencyProperty.RegisterAttached(
            "GlobalContext", typeof(string), typeof(ContextHelp), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the value of TopicProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of TopicProperty. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetTopic(DependencyObject dependencyObject, string value)
        {
            // XAML finds this setter by the name SetTopic, so it must stay in step with the
            // registered name "Topic".
            ParameterValidation.CheckNotNull(dependencyObject);

            // Topic is registered with Inherits, so a value set on a container flows to every
            // descendant that has no value of its own. This option exists only on
            // FrameworkPropertyMetadata, not on PropertyMetadata.
            dependencyObject.SetValue(TopicProperty, value);
        }

        /// <summary>
        ///   Gets the value of TopicProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of TopicProperty of. </param>
        /// <returns> The value of TopicProperty. </returns>
        public static string GetTopic(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            // Returns the nearest value up the element tree, or null when neither the element nor
            // any ancestor set one.
            return (string)dependencyObject.GetValue(TopicProperty);
        }

        /// <summary>
        ///   Sets the value of GlobalContextProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to set the value of GlobalContextProperty. </param>
        /// <param name="value"> The value to set. </param>
        public static void SetGlobalContext(DependencyObject dependencyObject, string value)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            // GlobalContext inherits the same way but independently of Topic. Setting one leaves
            // the other unchanged.
            dependencyObject.SetValue(GlobalContextProperty, value);
        }

        /// <summary>
        ///   Gets the value of GlobalContextProperty of the passed dependency object.
        /// </summary>
        /// <param name="dependencyObject"> The dependency object to get the value of GlobalContextProperty of. </param>
        /// <returns> The value of GlobalContextProperty. </returns>
        public static string GetGlobalContext(DependencyObject dependencyObject)
        {
            ParameterValidation.CheckNotNull(dependencyObject);

            // Null when neither the element nor any ancestor carries a value.
            return (string)dependencyObject.GetValue(GlobalContextProperty);
        }

        #endregion
    }
}
