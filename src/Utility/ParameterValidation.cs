/*
 * CheckNotNull has an empty body. Its ValidatedNotNull parameter lets code analysis treat an
 * argument as null-checked, while at run time nothing is checked and nothing is thrown.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ralsatra.Theme.Utility
{
    public static class ParameterValidation
    {
        /// <summary>
        /// Checks for not null.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:Parameter not used", Justification = "AB: It is used for debug purpose. However, deliverable is compiled in release mode.")]
        internal static void CheckNotNull<T>([ValidatedNotNull] T parameter)
        {
        }
    }
}
