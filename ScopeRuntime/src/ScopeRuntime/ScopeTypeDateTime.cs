/*
 * Describes the DateTime scalar for code generation: its C#, C++ and C++/CLI names, a literal
 * form, invariant-culture text conversion and parsing, its SQL type and its cast table.
 * ToExpression and ToLiteral produce the same text, and ToString supplies the readable part of
 * that literal.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeDateTime :
        ScalarValueType<DateTime>
    {
        internal ScopeTypeDateTime()
            :
            base("DateTime", "System.DateTime", null, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override unsafe int Size
        {
            // This needs an unsafe context because sizeof on DateTime is not a compile-time
            // constant in safe code; it evaluates to 8 bytes.
            get { return sizeof(DateTime); }
        }

        public override string CppName
        {
            get { return "ScopeDateTime"; }
        }

        public override string CppCLRName
        {
            get { return "System::DateTime"; }
        }

        internal override bool IsUnsigned
        {
            get { return false; }
        }

        public override string ToLiteral(DateTime v)
        {
            // ToBinary packs both the ticks and the Kind into one long, so FromBinary in the
            // generated code restores both. The "O" text inside the block comment is only for
            // readers and does not affect the value.
            return "System.DateTime.FromBinary(" + v.ToBinary() + " /* " + ToString(v) + " */)";
        }

        public override string ToExpression(DateTime v)
        {
            return ToLiteral(v);
        }

        public override string ToString(DateTime v)
        {
            return v.ToString("O", CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out DateTime v)
        {
            // With DateTimeStyles.None, a string without an offset parses with Kind Unspecified.
            return this.TryParse(s, out v, DateTimeStyles.None);
        }

        public bool TryParse(string s, out DateTime v, DateTimeStyles style)
        {
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, style, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDate;
        }

        public override bool IsRemotable
        {
            get { return true; }
        }


        public override bool IsMDFRemotable
        {
            get {
                return true;
            }
        }

        internal override ScopeCasts DetermineCasts()
        {
            // The table has only two entries, DateTime and DateTimeQ, and each pairs with itself.
            return new ScopeCasts(this)
            {
                { ScopeTypes.DateTime, ScopeTypes.DateTime },
                { ScopeTypes.DateTimeQ, ScopeTypes.DateTimeQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.DateTime; }
        }
    }
}
