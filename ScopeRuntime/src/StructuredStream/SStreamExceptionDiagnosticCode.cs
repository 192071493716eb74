using Microsoft.Analytics.Common;
using ScopeRuntime;

namespace StructuredStream
{
    /// <summary>
    /// Diagnostic codes for structured stream exceptions.
    /// </summary>
    public enum SStreamExceptionDiagnosticCode
    {
        /// <summary>
        /// Explicit values fix each code's number; keep existing ones when adding codes.
        /// </summary>
        ErrInvalidStructuredStreamMetadata = 0,
        ErrInvalidStructuredStreamMetadataMagicMismatch = 1,
        ErrInvalidStructuredStreamMetadataSystemColumnOrder = 2
    }
}
