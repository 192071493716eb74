/*
 * Checks that a diagnostic template read from a binary stream writes back the same bytes and
 * formats its message, description, resolution and help link, and that SStreamException keeps its
 * code, arguments and inner exception.
 */
using System.IO;
using Microsoft.Analytics.Common;
using StructuredStream;
using Xunit;

namespace ScopeRuntime.Tests
{
    public class DiagnosticTests
    {
        /// <summary>
        /// Fields go in the order the DiagnosticTemplate reader consumes them: code, severity, a
        /// component string, source, name, then message, description, resolution and help-link
        /// format strings, each string length-prefixed by BinaryWriter.
        /// </summary>
        static byte[] Template(string description)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(42);
            writer.Write((int)Severity.Warning);
            writer.Write("Runtime");
            writer.Write((int)DiagnosticTemplate.DiagnosticSource.User);
            writer.Write("E_BAD");
            writer.Write("Bad value {0}");
            writer.Write(description);
            writer.Write("Use {1} instead");
            writer.Write("http://help/{0}");
            writer.Flush();
            return stream.ToArray();
        }

        [Fact]
        public void TemplateRoundTripsAndFormats()
        {
            byte[] bytes = Template("");
            var template = new DiagnosticTemplate(new BinaryReader(new MemoryStream(bytes)));

            Assert.Equal(42, template.DiagnosticCode);
            Assert.Equal(Severity.Warning, template.Severity);
            Assert.Equal(DiagnosticTemplate.DiagnosticSource.User, template.Source);
            var copy = new MemoryStream();
            template.Serialize(new BinaryWriter(copy));
            // Byte equality shows Serialize writes every field back in the same order and
            // encoding.
            Assert.Equal(bytes, copy.ToArray());

            // Arguments fill {0} and {1} across all sections; with an empty description the
            // Description section is left out, and the component string does not appear.
            Assert.Equal("E_BAD: Bad value x\nResolution:\nUse 3 instead\nHelpLink:\nhttp://help/x", template.ToString("x", 3));
            var described = new DiagnosticTemplate(new BinaryReader(new MemoryStream(Template("About {0}"))));
            Assert.Equal("E_BAD: Bad value x\nDescription:\nAbout x\nResolution:\nUse 3 instead\nHelpLink:\nhttp://help/x", described.ToString("x", 3));
        }

        [Fact]
        public void SStreamExceptionKeepsCodeAndArgs()
        {
            var e = new SStreamException("bad", SStreamExceptionDiagnosticCode.ErrInvalidStructuredStreamMetadataMagicMismatch, 7, "x");
            Assert.Equal("bad", e.Message);
            Assert.Equal(SStreamExceptionDiagnosticCode.ErrInvalidStructuredStreamMetadataMagicMismatch, e.DiagnosticCode);
            // Trailing arguments are kept in order as ExceptionArgs.
            Assert.Equal(new object[] { 7, "x" }, e.ExceptionArgs);

            var inner = new IOException("io");
            var wrapped = new SStreamException("bad", SStreamExceptionDiagnosticCode.ErrInvalidStructuredStreamMetadataSystemColumnOrder, inner, 1);
            Assert.Same(inner, wrapped.InnerException);
            Assert.Equal(SStreamExceptionDiagnosticCode.ErrInvalidStructuredStreamMetadataSystemColumnOrder, wrapped.DiagnosticCode);
            Assert.Equal(new object[] { 1 }, wrapped.ExceptionArgs);
        }
    }
}
