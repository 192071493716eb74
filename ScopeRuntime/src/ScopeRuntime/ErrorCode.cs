namespace ScopeRuntime
{
    /// <summary>
    /// ScopeRuntime exception error codes.
    /// </summary>
    internal enum ErrorCode
    {
        /// generic 
        ErrGeneric = 134217728,
        /// generic internal ScopeRuntime error
        ErrInternal,

        /// Failed ASSERT
        ErrAssertFailed,

        /// Vertex runtime parser error
        ErrParser,

        /// Having too many rows (leads to batch memory overflow)
        ErrBatchOverflow,

        /// Column data is from different channel(used by Bridge)
        ErrInconsistentColumnDataCompare,

        /// Unsupported encoding
        ErrUnsupportedEncoding,

        /// Bad row
        ErrBadRow,

        /// Unmatching Quote
        ErrUnmatchedQuote,

        /// Encountered error when opening cache file
        ErrOpeningCache,

        /// Exceeding local join limit
        ErrExceedingJoinLimit,

        /// malformed schema
        ErrMalformedColumnInSchema,  

        /// malformed structured stream metadata
        ErrInvalidStructuredStreamMetadata,

        /// duplicated column in schema
        ErrDuplicateColumnInSchema,

        /// Unknown column in schema
        ErrUnknownColumnInSchema,

        /// Missing column in schema
        ErrUnexpectedColumnInSchema,

        /// Type of column in schema missing
        ErrMissingColumnTypeInSchema,
        
        /// Mismatched source type with data file
        ErrMismatchedSourceType,

        /// error when instantiating row object
        ErrInstantiatingRow,

        /// error when attempting to copy row
        ErrCopyingRow,

        /// Bad super vertex arguments
        ErrBadSuperVertexArgs,

        /// Unknow UDT type
        ErrUnknownUdt,

        /// Error when instantiating udt object
        ErrInstantiatingUdt,

        /// Failed to instatiate Batch type
        ErrInstantiatingBatch,

        /// Failed when get Column data
        ErrGettingColumnData,

        /// Failed when set Column data
        ErrSettingColumnData,

        /// Malformed hex string, e.g.not 2n characters in length
        ErrMalformedHexString,

        /// Illegal path name
        ErrIllegalPathname,

        /// Missing parameterless constructor 
        ErrMissingDefaultConstructor,

        /// Missing constructor
        ErrMissingConstructor,

        /// Evaluating user expression (Func<T>) encountered an error
        ErrEvaluatingUserExpression,

        /// Exceeding MaxRowSize
        ErrExceedingMaxRowSize,

        /// Row size is too big. If it's reasonable to set larger buffer size,
        /// then set buffer size to be a bigger value
        ErrUserSetInvalidBufferSize
    };
}
