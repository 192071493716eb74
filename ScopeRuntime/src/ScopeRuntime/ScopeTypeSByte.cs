/*
 * Describes the signed 8-bit scalar type: its size, its C++ and C++/CLI names, invariant-culture
 * literal output and parsing, its SQL mapping and the result type for each pairing with another
 * numeric type. Literal text is built from the inside out, with ToLiteral putting parentheses
 * around ToConstantLiteral. ToExpression adds a sign check and sends negative values to the
 * inherited ToParenthesizedLiteral. The flags passed to the base mark the type as comparable,
 * foldable, integral and numeric.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeSByte : ScalarValueType<sbyte>
    {
        internal ScopeTypeSByte()
            : base("sbyte", "System.SByte", new string[] { "SByte" }, ScalarTypeFlags.Comparable | ScalarTypeFlags.Foldable | ScalarTypeFlags.Integral | ScalarTypeFlags.Numeric)
        {
        }

        public override int Size
        {
            get
            {
                // One byte, the same width as byte, though the range is -128..127.
                return 1;
            }
        }


        public override string CppName
        {
            get
            {
                return "char";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::SByte";
            }
        }

        internal override bool IsUnsigned
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                // False, so callers asking about signedness treat sbyte like short, not like byte.
                return false;
            }
        }

        public override string ToLiteral(sbyte v)
        {
            // For -5 this yields ((sbyte)-5). The outer parentheses keep the cast and its value as
            // one operand inside larger generated text.
            return "(" + this.ToConstantLiteral(v) + ")";
        }

        internal override string ToConstantLiteral(object v)
        {
            // The sbyte arrives boxed as object. The cast prefix fixes the literal's type in the
            // generated source.
            return "(sbyte)" + this.ToString(v);
        }

        protected override string ToTypedLiteral(object t)
        {
            // The unboxing cast needs t to hold a boxed sbyte. Null or any other boxed type
            // throws.
            return this.ToLiteral((sbyte)t);
        }

        public override string ToExpression(sbyte v)
        {
            // Zero and positive values take the plain literal path. A negative value such as -5
            // goes to ToParenthesizedLiteral instead.
            if (v >= 0)
            {
                return this.ToLiteral(v);
            }
            return this.ToParenthesizedLiteral(v);
        }

        public override string ToString(sbyte v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out sbyte v)
        {
            // Accepts surrounding whitespace and a leading sign. Values outside -128..127, such as
            // "128", return false with v set to 0.
            return sbyte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        }


        public override SqlScalarType ToSqlType()
        {
            // SqlInt16 holds the whole sbyte range -128..127.
            return ScopeTypes.SqlInt16;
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
            // Each result is the narrowest listed type holding both ranges. Byte gives Short,
            // since Short holds 0..255 and -128..127. UShort gives Int and UInt gives Long for the
            // same reason. No signed integer type holds both 0..2^64-1 and negative values, so
            // ULong widens to Float.
            return new ScopeRuntime.ScopeCasts(this) { { ScopeTypes.Byte, ScopeTypes.Short }, { ScopeTypes.ByteQ, ScopeTypes.ShortQ }, { ScopeTypes.SByte, ScopeTypes.SByte }, { ScopeTypes.SByteQ, ScopeTypes.SByteQ }, { ScopeTypes.Short, ScopeTypes.Short }, { ScopeTypes.ShortQ, ScopeTypes.ShortQ }, { ScopeTypes.UShort, ScopeTypes.Int }, { ScopeTypes.UShortQ, ScopeTypes.IntQ }, { ScopeTypes.Char, ScopeTypes.IntQ }, { ScopeTypes.Int, ScopeTypes.Int }, { ScopeTypes.IntQ, ScopeTypes.IntQ }, { ScopeTypes.UInt, ScopeTypes.Long }, { ScopeTypes.UIntQ, ScopeTypes.LongQ }, { ScopeTypes.Long, ScopeTypes.Long }, { ScopeTypes.LongQ, ScopeTypes.LongQ }, { ScopeTypes.ULong, ScopeTypes.Float }, { ScopeTypes.ULongQ, ScopeTypes.FloatQ }, { ScopeTypes.Float, ScopeTypes.Float }, { ScopeTypes.FloatQ, ScopeTypes.FloatQ }, { ScopeTypes.Double, ScopeTypes.Double }, { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ }, { ScopeTypes.Decimal, ScopeTypes.Decimal }, { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ } };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.SByte;
            }
        }
    }
}
