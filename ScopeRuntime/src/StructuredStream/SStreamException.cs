/*
 * Defines the exception raised for structured stream errors, which carries a diagnostic code and a
 * list of extra arguments. Constructors that take a message but no explicit code default to
 * ErrInvalidStructuredStreamMetadata. The variants that take params arguments replace the argument
 * list with a copy of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace StructuredStream
{
    /// <summary>
    /// Structured Stream exception class.
    /// </summary>
    [Serializable]
    public class SStreamException : Exception
    {
        /// <summary>
        /// Starts empty, so constructors that take no arguments still expose a non-null list.
        /// </summary>
        private List<object> exceptionArgs = new List<object>();

        /// <summary>
        /// Structured Stream exception and its diagnostic code.
        /// </summary>
        public SStreamExceptionDiagnosticCode DiagnosticCode
        {
            // The parameterless, inner-exception and serialization constructors never set this, so
            // it keeps the enum's default value.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the arguments that should be passed on to a ReadSStreamMetadata Processor.
        /// </summary>
        public List<object> ExceptionArgs
        {
            get { return this.exceptionArgs; }
            private set { this.exceptionArgs = value; }
        }

        /// <inheritdoc />
        public SStreamException()
        {
        }

        /// <inheritdoc />
        public SStreamException(string message, SStreamExceptionDiagnosticCode diagnosticCode = SStreamExceptionDiagnosticCode.ErrInvalidStructuredStreamMetadata)
            : base(message)
        {
            this.DiagnosticCode = diagnosticCode;
        }

        /// <inheritdoc />
        public SStreamException(string message, SStreamExceptionDiagnosticCode diagnosticCode, params object[] args)
            : this(message, diagnosticCode)
        {
            // Copies the params array into a new list, so later changes to the caller's array are
            // not seen here.
            this.ExceptionArgs = new List<object>(args);
        }

        /// <inheritdoc />
        public SStreamException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <inheritdoc />
        public SStreamException(string message, SStreamExceptionDiagnosticCode diagnosticCode, Exception innerException, params object[] args)
            : this(message, innerException)
        {
            // The chained constructor sets only the message and inner exception, so both fields
            // are assigned here.
            this.ExceptionArgs = new List<object>(args);
            this.DiagnosticCode = diagnosticCode;
        }

        /// <inheritdoc />
        public SStreamException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
