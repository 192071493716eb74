/*
 * Describes the unsigned 16-bit scalar type: its size, its C++ and C++/CLI names, literal text and
 * invariant-culture parsing, its SQL mapping and the result type for each pairing with another
 * numeric type. Literal text is built from the inside out. ToExpression and ToTypedLiteral call
 * ToLiteral, which puts parentheses around the "(ushort)" cast form. The flags passed to the base
 * mark the type as comparable, foldable, integral and numeric.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeUShort : ScalarValueType<ushort>
    {
        internal ScopeTypeUShort()
            : base("ushort", "System.UInt16", new string[] { "UInt16" }, ScalarTypeFlags.Comparable | ScalarTypeFlags.Foldable | ScalarTypeFlags.Integral | ScalarTypeFlags.Numeric)
        {
        }

        public override int Size
        {
            get
            {
                // Two bytes, giving the range 0..65535.
                return 2;
            }
        }


        public override string CppName
        {
            get
            {
                return "unsigned short";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::UInt16";
            }
        }

        internal override bool IsUnsigned
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                // True, so the type sits with byte, uint and ulong among the unsigned types.
                return true;
            }
        }

        public override string ToLiteral(ushort v)
        {
            // For 60000 this yields ((ushort)60000). The outer parentheses keep the cast and its
            // value as one operand inside larger generated text.
            return "(" + this.ToConstantLiteral(v) + ")";
        }

        internal override string ToConstantLiteral(object v)
        {
            return "(ushort)" + this.ToString(v);
        }

        protected override string ToTypedLiteral(object t)
        {
            // The unboxing cast needs t to hold a boxed ushort. Null or another boxed type throws.
            return this.ToLiteral((ushort)t);
        }

        public override string ToExpression(ushort v)
        {
            // A ushort is never negative, so it needs no sign branch, unlike Short and SByte.
            return this.ToLiteral(v);
        }

        public override string ToString(ushort v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out ushort v)
        {
            // Accepts surrounding whitespace and a leading sign. Text outside 0..65535, such as
            // "70000" or "-1", returns false with v set to 0.
            return ushort.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        }


        public override SqlScalarType ToSqlType()
        {
            // 65535 exceeds SqlInt16's maximum of 32767, so the mapping uses SqlInt32.
            return ScopeTypes.SqlInt32;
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
            // Byte and Char fit in UShort and resolve to it. SByte and Short bring negative values
            // that UShort cannot hold, and their range -32768..65535 needs Int. Wider unsigned and
            // signed partners keep their own type.
            return new ScopeRuntime.ScopeCasts(this) { { ScopeTypes.Byte, ScopeTypes.UShort }, { ScopeTypes.ByteQ, ScopeTypes.UShortQ }, { ScopeTypes.SByte, ScopeTypes.Int }, { ScopeTypes.SByteQ, ScopeTypes.IntQ }, { ScopeTypes.Short, ScopeTypes.Int }, { ScopeTypes.ShortQ, ScopeTypes.IntQ }, { ScopeTypes.UShort, ScopeTypes.UShort }, { ScopeTypes.UShortQ, ScopeTypes.UShortQ }, { ScopeTypes.Char, ScopeTypes.UShort }, { ScopeTypes.CharQ, ScopeTypes.UShortQ }, { ScopeTypes.Int, ScopeTypes.Int }, { ScopeTypes.IntQ, ScopeTypes.IntQ }, { ScopeTypes.UInt, ScopeTypes.UInt }, { ScopeTypes.UIntQ, ScopeTypes.UIntQ }, { ScopeTypes.Long, ScopeTypes.Long }, { ScopeTypes.LongQ, ScopeTypes.LongQ }, { ScopeTypes.ULong, ScopeTypes.ULong }, { ScopeTypes.ULongQ, ScopeTypes.ULongQ }, { ScopeTypes.Float, ScopeTypes.Float }, { ScopeTypes.FloatQ, ScopeTypes.FloatQ }, { ScopeTypes.Double, ScopeTypes.Double }, { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ }, { ScopeTypes.Decimal, ScopeTypes.Decimal }, { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ } };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.UShort;
            }
        }
    }
}
