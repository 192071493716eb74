/*
 * Describes the nullable form of the signed 16-bit scalar type, built on the Short descriptor
 * passed to its base. It gives NativeNullable and System::Nullable names for generated code, keeps
 * Short's SQL mapping, and lists result types that are all nullable. Literal text comes from the
 * inherited ToTypedLiteral.
 */
using System;
using System.Diagnostics;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeShortQ : ScalarNullableType<short>
    {
        internal ScopeTypeShortQ()
            : base(ScopeTypes.Short)
        {

        }

        public override int Size
        {
            get
            {
                // The same 2 bytes as Short, the width of the underlying value.
                return 2;
            }
        }


        public override string CppName
        {
            get
            {
                // Wraps the native short that Short uses.
                return "NativeNullable<short>";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::Nullable<System::Int16>";
            }
        }


        public override string ToExpression(short? v)
        {
            // A short? boxes to its inner short, or to null when it has no value. ToTypedLiteral
            // receives one of those two.
            return this.ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            // SqlInt16 as for Short, since nullability leaves the value range unchanged.
            return ScopeTypes.SqlInt16;
        }


        public override bool IsRemotable
        {
            get
            {
                // False for the nullable form, whereas Short reports true. IsMDFRemotable stays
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
            // Short's table with each result made nullable. Every 8- and 16-bit signed partner and
            // Byte give ShortQ, UShort and Char give IntQ, UInt gives LongQ and ULong gives
            // FloatQ.
            return new ScopeRuntime.ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.ShortQ },
                { ScopeTypes.ByteQ, ScopeTypes.ShortQ },
                { ScopeTypes.SByte, ScopeTypes.ShortQ },
                { ScopeTypes.SByteQ, ScopeTypes.ShortQ },
                { ScopeTypes.Short, ScopeTypes.ShortQ },
                { ScopeTypes.ShortQ, ScopeTypes.ShortQ },
                { ScopeTypes.UShort, ScopeTypes.IntQ },
                { ScopeTypes.UShortQ, ScopeTypes.IntQ },
                { ScopeTypes.Char, ScopeTypes.IntQ },
                { ScopeTypes.Int, ScopeTypes.IntQ },
                { ScopeTypes.IntQ, ScopeTypes.IntQ },
                { ScopeTypes.UInt, ScopeTypes.LongQ },
                { ScopeTypes.UIntQ, ScopeTypes.LongQ },
                { ScopeTypes.Long, ScopeTypes.LongQ },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
                { ScopeTypes.ULong, ScopeTypes.FloatQ },
                { ScopeTypes.ULongQ, ScopeTypes.FloatQ },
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
                return ScopeTypes.TypeIds.ShortQ;
            }
        }
    }
}
