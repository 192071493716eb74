/*
 * Describes the nullable form of the unsigned 16-bit scalar type, built on the UShort descriptor
 * passed to its base. It supplies NativeNullable and System::Nullable names, maps to the same SQL
 * type as UShort, and defines a cast table in which every result is nullable. Literal text for a
 * value comes from the inherited ToTypedLiteral.
 */
using System;
using System.Diagnostics;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeUShortQ : ScalarNullableType<ushort>
    {
        internal ScopeTypeUShortQ()
            : base(ScopeTypes.UShort)
        {

        }

        public override int Size
        {
            get
            {
                // The same 2 bytes as UShort, the width of the underlying value.
                return 2;
            }
        }


        public override string CppName
        {
            get
            {
                // Wraps the native unsigned short that UShort uses.
                return "NativeNullable<unsigned short>";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::Nullable<System::UInt16>";
            }
        }


        public override string ToExpression(ushort? v)
        {
            // A ushort? boxes to its inner ushort, or to null when it has no value. ToTypedLiteral
            // receives one of those two.
            return this.ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            // SqlInt32 as for UShort, because 65535 does not fit in a 16-bit signed SQL integer.
            return ScopeTypes.SqlInt32;
        }


        public override bool IsRemotable
        {
            get
            {
                // False for the nullable form, whereas UShort reports true. IsMDFRemotable stays
                // true.
                return false;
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
            // UShort's table with each result made nullable. Byte and Char give UShortQ, SByte and
            // Short give IntQ because of their negative values, and wider types keep their own
            // nullable form.
            return new ScopeRuntime.ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.UShortQ },
                { ScopeTypes.ByteQ, ScopeTypes.UShortQ },
                { ScopeTypes.SByte, ScopeTypes.IntQ },
                { ScopeTypes.SByteQ, ScopeTypes.IntQ },
                { ScopeTypes.Short, ScopeTypes.IntQ },
                { ScopeTypes.ShortQ, ScopeTypes.IntQ },
                { ScopeTypes.UShort, ScopeTypes.UShortQ },
                { ScopeTypes.UShortQ, ScopeTypes.UShortQ },
                { ScopeTypes.Char, ScopeTypes.UShortQ },
                { ScopeTypes.CharQ, ScopeTypes.UShortQ },
                { ScopeTypes.Int, ScopeTypes.IntQ },
                { ScopeTypes.IntQ, ScopeTypes.IntQ },
                { ScopeTypes.UInt, ScopeTypes.UIntQ },
                { ScopeTypes.UIntQ, ScopeTypes.UIntQ },
                { ScopeTypes.Long, ScopeTypes.LongQ },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
                { ScopeTypes.ULong, ScopeTypes.ULongQ },
                { ScopeTypes.ULongQ, ScopeTypes.ULongQ },
                { ScopeTypes.Float, ScopeTypes.FloatQ },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.DoubleQ },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Decimal, ScopeTypes.DecimalQ },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ }
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.UShortQ;
            }
        }
    }
}
