using System.Globalization;
using System.Windows.Controls;

namespace Ralsatra.Theme.Utility
{
    /// <summary>
    /// A validation rule of this library.
    /// </summary>
    public interface IRalsatraValidationRule
    {
        ValidationResult Validate(object value, CultureInfo cultureInfo);
    }
}
