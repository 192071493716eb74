/*
 * Describes double and nullable double for code generation: type names, size, literal and
 * expression text, round-trip formatting, invariant-culture parsing, the SQL mapping and cast
 * tables. ToLiteral writes the three special values as named constants and every other value as
 * round-trip text plus "D". ToExpression checks for those special values before it applies the
 * sign rule. The RoundTrippable format string is shared with the float type. The nullable class
 * wraps ScopeTypes.Double, keeps size 8 and SqlDouble, and its cast table returns DoubleQ for
 * every listed partner.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeDouble :
        ScalarValueType<double>
    {
        /// <summary>
        /// The "R" format gives text that parses back to the same value, so generated literals lose
        /// no precision. ScopeTypeFloat uses this constant too.
        /// </summary>
        internal const string RoundTrippable = "R";

        internal ScopeTypeDouble() :
            base("double", "System.Double", new string[] { "Double" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size
        {
            get { return 8; }
        }

        public override string CppName
        {
            get { return "double"; }
        }

        public override string CppCLRName
        {
            get { return "System::Double"; }
        }

        internal override bool IsUnsigned
        {
            get { return false; }
        }

        public override string ToLiteral(double v)
        {
            // Infinities and NaN map to named constants because formatting them gives words such
            // as "Infinity" or "NaN", which are not C# literals.
            if (Double.IsPositiveInfinity(v))
                return "Double.PositiveInfinity";
            if (Double.IsNegativeInfinity(v))
                return "Double.NegativeInfinity";
            if (Double.IsNaN(v))
                return "Double.NaN";
            // Ordinary values get the D suffix: 0.1 becomes "0.1D", and 1 becomes "1D" so that it
            // stays a double instead of an int.
            return ToString(v) + Suffix;
        }

        internal override string Suffix
        {
            get { return "D"; }
        }

        public override string ToExpression(double v)
        {
            // This check must come before the sign test. Negative infinity is less than zero, so
            // without it that value would go to ToParenthesizedLiteral instead of becoming
            // "Double.NegativeInfinity". NaN compares false with zero, so it would miss the
            // negative branch anyway.
            if (Double.IsPositiveInfinity(v) || Double.IsNegativeInfinity(v) || Double.IsNaN(v))
                return ToLiteral(v);
            return v < 0D ? ToParenthesizedLiteral(v) : ToLiteral(v);
        }

        public override string ToString(double v)
        {
            return v.ToString(RoundTrippable, CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out double v)
        {
            // NumberStyles.Float allows whitespace, a sign, a decimal point and an exponent, so
            // "-2.5E3" parses to -2500, while "1,000" fails.
            return Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDouble;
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
            // Partners from Byte through Float, plus Double itself, map to Double, or to DoubleQ
            // when the partner is nullable. Decimal has no entry.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.Double },
                { ScopeTypes.ByteQ, ScopeTypes.DoubleQ },
                { ScopeTypes.SByte, ScopeTypes.Double },
                { ScopeTypes.SByteQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Short, ScopeTypes.Double },
                { ScopeTypes.ShortQ, ScopeTypes.DoubleQ },
                { ScopeTypes.UShort, ScopeTypes.Double },
                { ScopeTypes.UShortQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Char, ScopeTypes.Double },
                { ScopeTypes.CharQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Int, ScopeTypes.Double },
                { ScopeTypes.IntQ, ScopeTypes.DoubleQ },
                { ScopeTypes.UInt, ScopeTypes.Double },
                { ScopeTypes.UIntQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Long, ScopeTypes.Double },
                { ScopeTypes.LongQ, ScopeTypes.DoubleQ },
                { ScopeTypes.ULong, ScopeTypes.Double },
                { ScopeTypes.ULongQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Float, ScopeTypes.Double },
                { ScopeTypes.FloatQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Double, ScopeTypes.Double },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.Double; }
        }
    }

    internal class ScopeTypeDoubleQ :
        ScalarNullableType<double>
    {
        internal ScopeTypeDoubleQ()
            :
            base(ScopeTypes.Double)
        {
        }

        public override int Size
        {
            get { return 8; }
        }

        public override string CppName
        {
            get { return "NativeNullable<double>"; }
        }

        public override string CppCLRName
        {
            get { return "System::Nullable<System::Double>"; }
        }

        public override string ToExpression(double? v)
        {
            // Every value, null included, goes to ToTypedLiteral without the special-value and
            // sign checks used by ScopeTypeDouble.ToExpression.
            return ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDouble;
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
            // Each of the twenty-two entries yields DoubleQ.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.DoubleQ },
                { ScopeTypes.ByteQ, ScopeTypes.DoubleQ },
                { ScopeTypes.SByte, ScopeTypes.DoubleQ },
                { ScopeTypes.SByteQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Short, ScopeTypes.DoubleQ },
                { ScopeTypes.ShortQ, ScopeTypes.DoubleQ },
                { ScopeTypes.UShort, ScopeTypes.DoubleQ },
                { ScopeTypes.UShortQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Char, ScopeTypes.DoubleQ },
                { ScopeTypes.CharQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Int, ScopeTypes.DoubleQ },
                { ScopeTypes.IntQ, ScopeTypes.DoubleQ },
                { ScopeTypes.UInt, ScopeTypes.DoubleQ },
                { ScopeTypes.UIntQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Long, ScopeTypes.DoubleQ },
                { ScopeTypes.LongQ, ScopeTypes.DoubleQ },
                { ScopeTypes.ULong, ScopeTypes.DoubleQ },
                { ScopeTypes.ULongQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Float, ScopeTypes.DoubleQ },
                { ScopeTypes.FloatQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Double, ScopeTypes.DoubleQ },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.DoubleQ; }
        }
    }
}
