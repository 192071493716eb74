using System;

namespace ScopeRuntime
{
    /// <summary>
    /// These are flags that describe scalar types.
    /// </summary>
    [Flags]
    internal enum ScalarTypeFlags
    {
        /// <summary>
        /// Each value is one bit so flags combine with |, e.g. Numeric | RealNumber = 130.
        /// </summary>
        None = 0,
        Numeric = 2,
        Foldable = 8,           // value can be used in constant expressions
        Comparable = 16,        // values can be compared with arbitrary other values
        RealNumber = 128,
        Integral = 256
    }
}
