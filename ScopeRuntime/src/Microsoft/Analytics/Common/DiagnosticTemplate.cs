using System;
using System.IO;
using System.Text;

namespace Microsoft.Analytics.Common
{
    /// <summary>
    /// Describes a diagnostic template.
    /// </summary>
    [Serializable]
    public class DiagnosticTemplate
    {
        /// <summary>
        /// Indicates the source of the diagnostic message.
        /// </summary>
        public enum DiagnosticSource
        {
            /// <summary>
            /// Written as an int by Serialize, so keep each value's position.
            /// </summary>
            System,
            User,
            Generic
        };

        /// <summary>
        /// Gets the diagnostic code.  
        /// </summary>
        public int DiagnosticCode { get; protected set; }

        /// <summary>
        /// Gets the diagnostic severity.  
        /// </summary>
        public Severity Severity { get; protected set; }

        /// <summary>
        /// Gets the diagnostic component.  
        /// </summary>
        public string Component { get; protected set; }

        /// <summary>
        /// Gets the diagnostic source.  
        /// </summary>
        public DiagnosticSource Source { get; protected set; }

        /// <summary>
        /// Gets the diagnostic id.  
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// Gets the diagnostic message.  
        /// </summary>
        public string Message { get; protected set; }

        /// <summary>
        /// Gets the diagnostic description.  
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Gets the diagnostic resolution.  
        /// </summary>
        public string Resolution { get; protected set; }

        /// <summary>
        /// Gets the diagnostic help link.  
        /// </summary>
        public string HelpLink { get; protected set; }

        /// <summary>
        /// Protected constructor. This should only be called by derived classes when deserializing.
        /// </summary>
        protected DiagnosticTemplate()
        {
        }

        /// <summary>
        /// Deserialize a diagnostic template from binary data.  
        /// </summary>
        public DiagnosticTemplate(BinaryReader reader)
        {
            // Every property is filled from the stream in Deserialize order.
            this.Deserialize(reader);
        }

        /// <summary>
        /// Creates a string representation of the diagnostic template.    This is intended for human readable output.   
        /// </summary>
        public string ToString(params object[] args)
        {
            StringBuilder diagnosticString = new StringBuilder();
            // Message, Description, Resolution and HelpLink are all format strings over the same
            // args. A literal brace must be doubled, and a placeholder beyond args throws
            // FormatException.
            diagnosticString.AppendFormat("{0}: ", Id);
            // A null Message throws ArgumentNullException, since it is not checked like the other
            // parts.
            diagnosticString.AppendFormat(Message, args);

            // Empty parts are left out, so an empty string read back from the stream prints
            // nothing.
            if (!string.IsNullOrEmpty(Description))
            {
                diagnosticString.Append("\nDescription:\n");
                diagnosticString.AppendFormat(Description, args);
            }

            if (!string.IsNullOrEmpty(Resolution))
            {
                diagnosticString.Append("\nResolution:\n");
                diagnosticString.AppendFormat(Resolution, args);
            }

            if (!string.IsNullOrEmpty(HelpLink))
            {
                diagnosticString.Append("\nHelpLink:\n");
                diagnosticString.AppendFormat(HelpLink, args);
            }

            return diagnosticString.ToString();
        }

        /// <summary>
        /// Serialize to binary data
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            // Field order must match Deserialize exactly. BinaryWriter.Write(string) throws on
            // null, so every string must be non-null, possibly empty.
            writer.Write(DiagnosticCode);
            writer.Write((int) Severity);
            writer.Write(Component);
            writer.Write((int) Source);
            writer.Write(Id);
            writer.Write(Message);
            writer.Write(Description);
            writer.Write(Resolution);
            writer.Write(HelpLink);
        }

        /// <summary>
        /// Deserialize a diagnostic template from binary data.  
        /// </summary>
        public void Deserialize(BinaryReader reader)
        {
            DiagnosticCode = reader.ReadInt32();
            // Casts are not validated, so an unknown int becomes an undefined enum value.
            Severity = (Severity) reader.ReadInt32();
            Component = reader.ReadString();
            Source = (DiagnosticSource) reader.ReadInt32();
            Id = reader.ReadString();
            Message = reader.ReadString();
            Description = reader.ReadString();
            Resolution = reader.ReadString();
            HelpLink = reader.ReadString();
        }
    }
}
