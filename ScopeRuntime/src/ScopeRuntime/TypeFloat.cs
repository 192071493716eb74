/*
 * Describes float and nullable float for code generation: type names, the 4-byte size, literal and
 * expression text, round-trip formatting, invariant-culture parsing, the SQL mapping to SqlSingle
 * and cast tables. Formatting borrows the "R" constant from ScopeTypeDouble. Literal and
 * expression logic mirrors the double type, using Single constants and the "F" suffix. The cast
 * tables send integral and float partners to Float or FloatQ but promote Double partners to Double
 * or DoubleQ.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeFloat :
        ScalarValueType<float>
    {
        /// <summary>
        /// The string array adds "Single" next to "float" and "System.Single"; the flags are the
        /// same as those of the double type.
        /// </summary>
        internal ScopeTypeFloat() :
            base("float", "System.Single", new string[] { "Single" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size
        {
            get { return 4; }
        }

        public override string CppName
        {
            get { return "float"; }
        }

        public override string CppCLRName
        {
            get { return "System::Single"; }
        }

        internal override bool IsUnsigned
        {
            get { return false; }
        }

        public override string ToLiteral(float v)
        {
            // Infinities and NaN become named Single constants because their formatted text is not
            // a valid C# literal.
            if (Single.IsPositiveInfinity(v))
                return "Single.PositiveInfinity";
            if (Single.IsNegativeInfinity(v))
                return "Single.NegativeInfinity";
            if (Single.IsNaN(v))
                return "Single.NaN";
            // The F suffix is needed because a bare "2.5" is a double literal in C#; with it, 2.5f
            // becomes "2.5F".
            return ToString(v) + Suffix;
        }

        internal override string Suffix
        {
            get { return "F"; }
        }

        public override string ToExpression(float v)
        {
            // This test runs before the sign rule so that negative infinity, which is below zero,
            // comes back as "Single.NegativeInfinity" and is not passed to ToParenthesizedLiteral.
            if (Single.IsPositiveInfinity(v) || Single.IsNegativeInfinity(v) || Single.IsNaN(v))
                return ToLiteral(v);
            return v < 0f ? ToParenthesizedLiteral(v) : ToLiteral(v);
        }

        public override string ToString(float v)
        {
            // "R" applied to a float gives text for the float itself, so 0.1f becomes "0.1" and
            // not the longer expansion the same value shows once widened to double.
            return v.ToString(ScopeTypeDouble.RoundTrippable, CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out float v)
        {
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // whitespace, but not thousands separators, so "3e1" parses to 30 and "1,000" fails.
            return Single.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlSingle;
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
            // Only the Double and DoubleQ entries leave Float: pairing with a double yields
            // Double, and with a nullable double yields DoubleQ. Decimal has no entry.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.Float },
                { ScopeTypes.ByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.SByte, ScopeTypes.Float },
                { ScopeTypes.SByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.Short, ScopeTypes.Float },
                { ScopeTypes.ShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.UShort, ScopeTypes.Float },
                { ScopeTypes.UShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.Char, ScopeTypes.Float },
                { ScopeTypes.CharQ, ScopeTypes.FloatQ },
                { ScopeTypes.Int, ScopeTypes.Float },
                { ScopeTypes.IntQ, ScopeTypes.FloatQ },
                { ScopeTypes.UInt, ScopeTypes.Float },
                { ScopeTypes.UIntQ, ScopeTypes.FloatQ },
                { ScopeTypes.Long, ScopeTypes.Float },
                { ScopeTypes.LongQ, ScopeTypes.FloatQ },
                { ScopeTypes.ULong, ScopeTypes.Float },
                { ScopeTypes.ULongQ, ScopeTypes.FloatQ },
                { ScopeTypes.Float, ScopeTypes.Float },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.Double },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.Float; }
        }
    }

    internal class ScopeTypeFloatQ :
        ScalarNullableType<float>
    {
        internal ScopeTypeFloatQ()
            :
            base(ScopeTypes.Float)
        {
        }

        public override int Size
        {
            get { return 4; }
        }

        public override string CppName
        {
            get { return "NativeNullable<float>"; }
        }

        public override string CppCLRName
        {
            get { return "System::Nullable<System::Single>"; }
        }

        public override string ToExpression(float? v)
        {
            // Every value, null included, is written by ToTypedLiteral, skipping the special-value
            // and sign checks of ScopeTypeFloat.ToExpression.
            return ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlSingle;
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
            // Entries yield FloatQ, except the Double and DoubleQ partners, which yield DoubleQ.
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.FloatQ },
                { ScopeTypes.ByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.SByte, ScopeTypes.FloatQ },
                { ScopeTypes.SByteQ, ScopeTypes.FloatQ },
                { ScopeTypes.Short, ScopeTypes.FloatQ },
                { ScopeTypes.ShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.UShort, ScopeTypes.FloatQ },
                { ScopeTypes.UShortQ, ScopeTypes.FloatQ },
                { ScopeTypes.Char, ScopeTypes.FloatQ },
                { ScopeTypes.CharQ, ScopeTypes.FloatQ },
                { ScopeTypes.Int, ScopeTypes.FloatQ },
                { ScopeTypes.IntQ, ScopeTypes.FloatQ },
                { ScopeTypes.UInt, ScopeTypes.FloatQ },
                { ScopeTypes.UIntQ, ScopeTypes.FloatQ },
                { ScopeTypes.Long, ScopeTypes.FloatQ },
                { ScopeTypes.LongQ, ScopeTypes.FloatQ },
                { ScopeTypes.ULong, ScopeTypes.FloatQ },
                { ScopeTypes.ULongQ, ScopeTypes.FloatQ },
                { ScopeTypes.Float, ScopeTypes.FloatQ },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.DoubleQ },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get { return ScopeTypes.TypeIds.FloatQ; }
        }
    }
}
