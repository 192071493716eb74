/*
 * Describes the unsigned 8-bit scalar type: its size, its C++ and C++/CLI names, how a value is
 * written as literal source text and parsed back, the SQL type it maps to, and which type results
 * when it meets each other numeric type. Literal text is built from the inside out. ToExpression
 * and ToTypedLiteral call ToLiteral, which puts parentheses around ToConstantLiteral. The flags
 * passed to the base mark the type as comparable, foldable, integral and numeric.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeByte : ScalarValueType<byte>
    {
        internal ScopeTypeByte()
            : base("byte", "System.Byte", new string[] { "Byte" }, ScalarTypeFlags.Comparable | ScalarTypeFlags.Foldable | ScalarTypeFlags.Integral | ScalarTypeFlags.Numeric)
        {
        }

        public override int Size
        {
            get
            {
                // Width in bytes of the stored value, used by the size reported for both this type
                // and its nullable form.
                return 1;
            }
        }

        public override string CppName
        {
            get
            {
                return "unsigned char";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::Byte";
            }
        }

        internal override bool IsUnsigned
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return true;
            }
        }

        public override string ToLiteral(byte v)
        {
            // The outer parentheses keep the cast and its value together as one operand when the
            // text is spliced into a larger expression. For a value 7 whose text is "7", the
            // result is ((byte)7).
            return "(" + this.ToConstantLiteral(v) + ")";
        }

        internal override string ToConstantLiteral(object v)
        {
            // The argument is typed object, so a byte from ToLiteral arrives boxed. The cast
            // prefix fixes the literal's type in the generated source.
            return "(byte)" + this.ToString(v);
        }

        protected override string ToTypedLiteral(object t)
        {
            // The unboxing cast needs t to hold a boxed byte. A null or a boxed value of another
            // type throws instead of converting.
            return this.ToLiteral((byte)t);
        }

        public override string ToExpression(byte v)
        {
            // A byte is never negative, so it needs no sign branch, unlike
            // ScopeTypeSByte.ToExpression.
            return this.ToLiteral(v);
        }

        public override string ToString(byte v)
        {
            // The invariant culture gives the same digits on every machine, whatever the local
            // settings.
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out byte v)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign. Text outside
            // 0..255, such as "256" or "-1", makes the call return false with v left at 0.
            return byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        }


        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlByte;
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
        }


        internal override ScopeRuntime.ScopeCasts DetermineCasts()
        {
            // Each pair maps a partner type to the type the pair resolves to. Unsigned partners
            // keep their own type. SByte maps to Short because neither 8-bit type covers the
            // other's range, and 0..255 and -128..127 both fit in Short. Char maps to UShort. A
            // nullable partner always yields the nullable form of the result.
            return new ScopeRuntime.ScopeCasts(this) { { ScopeTypes.Byte, ScopeTypes.Byte }, { ScopeTypes.ByteQ, ScopeTypes.ByteQ }, { ScopeTypes.SByte, ScopeTypes.Short }, { ScopeTypes.SByteQ, ScopeTypes.ShortQ }, { ScopeTypes.Short, ScopeTypes.Short }, { ScopeTypes.ShortQ, ScopeTypes.ShortQ }, { ScopeTypes.UShort, ScopeTypes.UShort }, { ScopeTypes.UShortQ, ScopeTypes.UShortQ }, { ScopeTypes.Char, ScopeTypes.UShort }, { ScopeTypes.CharQ, ScopeTypes.UShortQ }, { ScopeTypes.Int, ScopeTypes.Int }, { ScopeTypes.IntQ, ScopeTypes.IntQ }, { ScopeTypes.UInt, ScopeTypes.UInt }, { ScopeTypes.UIntQ, ScopeTypes.UIntQ }, { ScopeTypes.Long, ScopeTypes.Long }, { ScopeTypes.LongQ, ScopeTypes.LongQ }, { ScopeTypes.ULong, ScopeTypes.ULong }, { ScopeTypes.ULongQ, ScopeTypes.ULongQ }, { ScopeTypes.Float, ScopeTypes.Float }, { ScopeTypes.FloatQ, ScopeTypes.FloatQ }, { ScopeTypes.Double, ScopeTypes.Double }, { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ }, { ScopeTypes.Decimal, ScopeTypes.Decimal }, { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ } };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.Byte;
            }
        }
    }
}
