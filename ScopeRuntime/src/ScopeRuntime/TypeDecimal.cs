/*
 * Describes decimal and nullable decimal for code generation: their C#, C++ and C++/CLI type
 * names, sizes, literal and expression text, invariant-culture parsing, the SQL mapping and one
 * cast table per type. The nullable class is built on ScopeTypes.Decimal and keeps the same size
 * and SQL type. It writes its values through ToTypedLiteral and reports IsRemotable as false. Both
 * cast tables list the same twenty partner types. The plain table returns Decimal or DecimalQ
 * depending on whether the partner is nullable, while the nullable table returns DecimalQ for
 * every partner.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeDecimal :
        ScalarValueType<decimal>
    {
        /// <summary>
        /// The string array adds "Decimal" next to "decimal" and "System.Decimal". The flags mark
        /// the type as numeric, foldable, comparable and a real number.
        /// </summary>
        internal ScopeTypeDecimal() :
            base("decimal", "System.Decimal", new string[] { "Decimal" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size
        {
            get { return 16; }
        }

        public override string CppName
        {
            get { return "ScopeDecimal"; }
        }

        public override string CppCLRName
        {
            get { return "System::Decimal"; }
        }

        internal override bool IsUnsigned
        {
            get { return false; }
        }

        public override string ToLiteral(decimal v)
        {
            // ToString keeps trailing zeros, so the scale survives: 1.50m becomes "1.50M". The M
            // suffix makes the text a decimal literal in C#.
            return ToString(v) + Suffix;
        }

        internal override string Suffix
        {
            get { return "M"; }
        }

        public override string ToExpression(decimal v)
        {
            // Only negative values go to ToParenthesizedLiteral. For example, -3m takes that path,
            // while 3m becomes "3M".
            return v < 0M ? ToParenthesizedLiteral(v) : ToLiteral(v);
        }

        public override string ToString(decimal v)
        {
            // The invariant culture always uses "." as the separator, whatever the machine culture
            // is, so the text matches what TryParse reads back.
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out decimal v)
        {
            // NumberStyles.Float accepts surrounding whitespace, a leading sign, a decimal point
            // and an exponent, so "1.5e2" parses to 150. Thousands separators make it fail, as in
            // "1,000".
            return Decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDecimal;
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
            // Each entry pairs a partner type with a result. Non-nullable partners map to Decimal
            // and nullable ones to DecimalQ. Float and Double have no entry in this table.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.Decimal },
                { ScopeTypes.ByteQ, ScopeTypes.DecimalQ },
                { ScopeTypes.SByte, ScopeTypes.Decimal },
                { ScopeTypes.SByteQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Short, ScopeTypes.Decimal },
                { ScopeTypes.ShortQ, ScopeTypes.DecimalQ },
                { ScopeTypes.UShort, ScopeTypes.Decimal },
                { ScopeTypes.UShortQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Char, ScopeTypes.Decimal },
                { ScopeTypes.CharQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Int, ScopeTypes.Decimal },
                { ScopeTypes.IntQ, ScopeTypes.DecimalQ },
                { ScopeTypes.UInt, ScopeTypes.Decimal },
                { ScopeTypes.UIntQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Long, ScopeTypes.Decimal },
                { ScopeTypes.LongQ, ScopeTypes.DecimalQ },
                { ScopeTypes.ULong, ScopeTypes.Decimal },
                { ScopeTypes.ULongQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Decimal, ScopeTypes.Decimal },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.Decimal; }
        }
    }

    internal class ScopeTypeDecimalQ :
        ScalarNullableType<decimal>
    {
        internal ScopeTypeDecimalQ()
            :
            base(ScopeTypes.Decimal)
        {
        }

        public override int Size
        {
            get { return 16; }
        }

        public override string CppName
        {
            get { return "NativeNullable<ScopeDecimal>"; }
        }

        public override string CppCLRName
        {
            get { return "System::Nullable<System::Decimal>"; }
        }

        public override string ToExpression(decimal? v)
        {
            // Unlike the non-nullable type, there is no sign check here; every value, including
            // null, goes straight to ToTypedLiteral.
            return ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDecimal;
        }

        public override bool IsRemotable
        {
            get { return false; }
        }

        public override bool IsMDFRemotable
        {
            get {
                return true;
            }
        }

        internal override ScopeCasts DetermineCasts()
        {
            // Every entry yields DecimalQ, so a nullable decimal side makes the result nullable
            // even when the partner is not.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.DecimalQ },
                { ScopeTypes.ByteQ, ScopeTypes.DecimalQ },
                { ScopeTypes.SByte, ScopeTypes.DecimalQ },
                { ScopeTypes.SByteQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Short, ScopeTypes.DecimalQ },
                { ScopeTypes.ShortQ, ScopeTypes.DecimalQ },
                { ScopeTypes.UShort, ScopeTypes.DecimalQ },
                { ScopeTypes.UShortQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Char, ScopeTypes.DecimalQ },
                { ScopeTypes.CharQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Int, ScopeTypes.DecimalQ },
                { ScopeTypes.IntQ, ScopeTypes.DecimalQ },
                { ScopeTypes.UInt, ScopeTypes.DecimalQ },
                { ScopeTypes.UIntQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Long, ScopeTypes.DecimalQ },
                { ScopeTypes.LongQ, ScopeTypes.DecimalQ },
                { ScopeTypes.ULong, ScopeTypes.DecimalQ },
                { ScopeTypes.ULongQ, ScopeTypes.DecimalQ },
                { ScopeTypes.Decimal, ScopeTypes.DecimalQ },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.DecimalQ; }
        }
    }
}
