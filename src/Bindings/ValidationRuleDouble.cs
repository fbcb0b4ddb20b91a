namespace Ralsatra.Theme.Bindings
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using Ralsatra.Theme.Utility;

    #endregion

    /// <summary>
    ///   ValidationRule for a double value represented as string value.
    /// </summary>
    public class ValidationRuleDouble : ValidationRule, IRalsatraValidationRule
    {
        #region Public Methods

        /// <summary>
        ///   Validates the specified <paramref name="value"/>.
        ///   Therefore it uses <paramref name="cultureInfo"/> to parse the <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to check. The expected type is string.</param>
        /// <param name="cultureInfo">The culture of the UI. Needed to convert the value into a number.</param>
        /// <returns>A <see cref="ValidationResult"/> that descibes the result of the check</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ParameterValidation.CheckNotNull(cultureInfo);

            // Stays empty on success. On failure it holds the framework's exception message, which
            // becomes the error content.
            var result = string.Empty;
            var successful = false;
            
            try
            {
                // Float allows surrounding white space, a leading sign, the culture's decimal
                // separator and an exponent, but no group separators. With de-DE, "1,5" passes and
                // "1.000,5" fails. An empty string fails with FormatException.
                double.Parse((string)value, NumberStyles.Float, cultureInfo.NumberFormat);
                successful = true;
            }
            catch (FormatException e)
            {
                result = e.Message;
            }
            catch (OverflowException e)
            {
                result = e.Message;
            }

            return new ValidationResult(successful, result);
        }

        #endregion
    }
}
