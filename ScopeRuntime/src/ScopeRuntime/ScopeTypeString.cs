/*
 * Describes the string scalar type: variable size, Char elements, native and C++/CLI names, and
 * how strings appear in generated C#. Text conversion is the identity in both directions. Literals
 * use C# verbatim syntax with doubled quotes. Compare orders strings by the invariant culture and
 * puts null last.
 */
using System;

namespace ScopeRuntime
{
    internal class ScopeTypeString : ScalarType<string>
    {
        internal ScopeTypeString()
            : base(
                "string",
                typeof(string).FullName,
                new[] { "String" },
                ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size
        {
            get
            {
                return -1;
            }
        }

        public override string CppName
        {
            get
            {
                return "FString";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "System::String^";
            }
        }

        internal override bool IsUnsigned
        {
            get
            {
                return false;
            }
        }

        public override ScopeType GetElementType()
        {
            return ScopeTypes.Char;
        }

        public override string ToLiteral(string v)
        {
            if (v == null)
            {
                return Null;
            }
            else
            {
                return this.EscapeStringLiteral(v);
            }
        }

        internal string EscapeStringLiteral(string s)
        {
            // Builds a verbatim literal, whose only escape is a doubled quote: He said "hi"
            // becomes @"He said ""hi""". Backslashes and line breaks pass through unchanged
            // because verbatim strings do not interpret them.
            return "@\"" + s.Replace("\"", "\"" + "\"") + '"';
        }

        public override string ToExpression(string v)
        {
            if (v == null)
            {
                return this.ToTypedLiteral(null);
            }
            else
            {
                return this.EscapeStringLiteral(v);
            }
        }

        public override string ToString(string v)
        {
            return v;
        }

        /// <summary>
        /// Parsing never fails; a null input gives a null value and still returns true.
        /// </summary>
        public override bool TryParse(string s, out string v)
        {
            v = s;
            return true;
        }

        public override int Compare(string x, string y)
        {
            // Also catches two nulls before the one-sided null checks below.
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                // Null sorts after every non-null string, as with byte arrays.
                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            // A culture-aware invariant comparison rather than ordinal, so order follows
            // linguistic rules, not raw character codes.
            return StringComparer.InvariantCulture.Compare(x, y);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlString;
        }

        public override bool IsRemotable
        {
            get
            {
                return true;
            }
        }

        public override bool IsMDFRemotable
        {
            get
            {
                return true;
            }
        } // Used to persist stream/bypass schema in MDF file

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                {ScopeTypes.String, ScopeTypes.String}
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.String;
            }
        }
    }
}
