using System;

namespace Ralsatra.Theme.Utility
{
    #region class declaration

    /// <summary>
    /// Attribute class that is used to pass for code analysis as valid parameter validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
    }

    #endregion
}
