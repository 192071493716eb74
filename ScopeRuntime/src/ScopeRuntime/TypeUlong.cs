/*
 * Describes ulong and nullable ulong for code generation: C++ and C++/CLI names, the 8-byte size,
 * "UL" literals, invariant-culture parsing, the SQL mapping to SqlDecimal and cast tables. A ulong
 * value never needs parentheses, so ToExpression is just ToLiteral. Both classes return false from
 * IsSupportedInColumnstore and from IsMDFRemotable, while the DateTime, decimal, double and float
 * types here return true for IsMDFRemotable. The nullable class wraps ScopeTypes.ULong, and its
 * cast table returns only nullable results.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeULong :
        ScalarValueType<ulong>
    {
        /// <summary>
        /// This type carries the Integral flag, where the decimal and floating types use
        /// RealNumber.
        /// </summary>
        internal ScopeTypeULong() :
            base("ulong", "System.UInt64", new string[] { "UInt64" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size
        {
            get { return 8; }
        }

        public override string CppName
        {
            get { return "unsigned __int64"; }
        }

        public override string CppCLRName
        {
            get { return "System::UInt64"; }
        }

        /// <summary>
        /// This returns true here, while the other types in these files return false.
        /// </summary>
        internal override bool IsUnsigned
        {
            get { return true; }
        }

        public override string ToLiteral(ulong v)
        {
            // 42 becomes "42UL"; the suffix types the literal as ulong, whereas a bare "42" would
            // be an int.
            return ToString(v) + Suffix;
        }

        internal override string Suffix
        {
            get { return "UL"; }
        }

        public override string ToExpression(ulong v)
        {
            // No sign check is needed, since a ulong cannot be negative.
            return ToLiteral(v);
        }

        public override string ToString(ulong v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out ulong v)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no decimal
            // point, so "1.0" fails. "-1" also fails because it is out of range.
            return UInt64.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            // This maps to SqlDecimal rather than to an integer SQL type; the nullable class does
            // the same.
            return ScopeTypes.SqlDecimal;
        }

        public override bool IsRemotable
        {
            get { return true; }
        }


        public override bool IsSupportedInColumnstore()
        {
            return false;
        }

        internal override ScopeCasts DetermineCasts()
        {
            // Unsigned partners (Byte, UShort, Char, UInt, ULong) map to ULong. Signed integral
            // partners (SByte, Short, Int, Long) and Float map to Float. Double and Decimal
            // partners keep their own type, and nullable partners get the nullable form of the
            // same result.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.ULong },
                { ScopeTypes.ByteQ, ScopeTypes.ULongQ },
                { ScopeTypes.SByte, ScopeTypes.Float },
                { ScopeTypes.SByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.Short, ScopeTypes.Float },
                { ScopeTypes.ShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.UShort, ScopeTypes.ULong },
                { ScopeTypes.UShortQ, ScopeTypes.ULongQ },
                { ScopeTypes.Char, ScopeTypes.ULong },
                { ScopeTypes.CharQ, ScopeTypes.ULongQ },
                { ScopeTypes.Int, ScopeTypes.Float },
                { ScopeTypes.IntQ, ScopeTypes.FloatQ },
                { ScopeTypes.UInt, ScopeTypes.ULong },
                { ScopeTypes.UIntQ, ScopeTypes.ULongQ },
                { ScopeTypes.Long, ScopeTypes.Float },
                { ScopeTypes.LongQ, ScopeTypes.FloatQ },
                { ScopeTypes.ULong, ScopeTypes.ULong },
                { ScopeTypes.ULongQ, ScopeTypes.ULongQ },
                { ScopeTypes.Float, ScopeTypes.Float },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.Double },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Decimal, ScopeTypes.Decimal },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.ULong; }
        }

        public override bool IsMDFRemotable
        {
            get {
                return false;
            }
        }
    }

    internal class ScopeTypeULongQ :
        ScalarNullableType<ulong>
    {
        internal ScopeTypeULongQ()
            :
            base(ScopeTypes.ULong)
        {
        }

        public override int Size
        {
            get { return 8; }
        }

        public override string CppName
        {
            get { return "NativeNullable<unsigned __int64>"; }
        }

        public override string CppCLRName
        {
            get { return "System::Nullable<System::UInt64>"; }
        }

        public override string ToExpression(ulong? v)
        {
            // Every value, null included, is written by ToTypedLiteral.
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

        public override bool IsSupportedInColumnstore()
        {
            return false;
        }

        internal override ScopeCasts DetermineCasts()
        {
            // This follows the same partner-to-result pattern as ScopeTypeULong, but each result
            // is the nullable form: ULongQ, FloatQ, DoubleQ or DecimalQ.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.ULongQ },
                { ScopeTypes.ByteQ, ScopeTypes.ULongQ },
                { ScopeTypes.SByte, ScopeTypes.FloatQ },
                { ScopeTypes.SByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.Short, ScopeTypes.FloatQ },
                { ScopeTypes.ShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.UShort, ScopeTypes.ULongQ },
                { ScopeTypes.UShortQ, ScopeTypes.ULongQ },
                { ScopeTypes.Char, ScopeTypes.ULongQ },
                { ScopeTypes.CharQ, ScopeTypes.ULongQ },
                { ScopeTypes.Int, ScopeTypes.FloatQ },
                { ScopeTypes.IntQ, ScopeTypes.FloatQ },
                { ScopeTypes.UInt, ScopeTypes.ULongQ },
                { ScopeTypes.UIntQ, ScopeTypes.ULongQ },
                { ScopeTypes.Long, ScopeTypes.FloatQ },
                { ScopeTypes.LongQ, ScopeTypes.FloatQ },
                { ScopeTypes.ULong, ScopeTypes.ULongQ },
                { ScopeTypes.ULongQ, ScopeTypes.ULongQ },
                { ScopeTypes.Float, ScopeTypes.FloatQ },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.DoubleQ },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Decimal, ScopeTypes.DecimalQ },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.ULongQ; }
        }

        public override bool IsMDFRemotable
        {
            get {
                return false;
            }
        }

    }
}
