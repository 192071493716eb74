namespace Microsoft.Analytics.Common
{
    /// <summary>
    /// Severity of a diagnostic.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// DiagnosticTemplate writes these values as ints, so keep them fixed.
        /// </summary>
        Error = 0,
        SevereWarning = 1,
        Deprecated = 2,
        Warning = 3,
        UserWarning = 4,
        Info = 5
    }
}
