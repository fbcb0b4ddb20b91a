using System;

namespace System.Diagnostics.Contracts
{
    /// <summary>
    /// Attribute that specifies that a method is an abbreviator for
    /// a set of Contract calls.
    /// </summary>
    /// <remarks>
    /// Methods that have this attribute cannot have any other contracts
    /// inside, but must be declared by convention to be of a special
    /// form.  Namely, all of the statements in the method must be
    /// Contract calls.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    [Conditional("CONTRACTS_FULL")]
    internal sealed class ContractAbbreviatorAttribute : Attribute
    {
    }
}
