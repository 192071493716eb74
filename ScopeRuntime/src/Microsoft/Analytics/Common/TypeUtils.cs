using System;
using System.Globalization;

namespace Microsoft.Analytics.Common
{
    /// <summary>
    /// Utilities to handle CLR Type manipulations
    /// </summary>
    internal static class TypeUtils
    {
        /// <summary>
        /// Convert an object to the provided type in an invariant culture
        /// </summary>
        public static T ChangeType<T>(object value)
        {
            // Invariant culture makes "1.5" convert the same on any machine locale. Null cannot
            // convert to a value type.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
