/*
 * Describes the nullable form of the unsigned 8-bit scalar type, built on the Byte descriptor that
 * is passed to its base constructor. It supplies native names that wrap the underlying type in
 * NativeNullable and System::Nullable. It keeps Byte's SQL mapping and defines a cast table in
 * which every result type is nullable. The literal text for a value comes from the inherited
 * ToTypedLiteral, which in turn relies on the base class.
 */
using System;
using System.Diagnostics;
using ScopeRuntime;
namespace ScopeRuntime
{
    internal class ScopeTypeByteQ : ScalarNullableType<byte>
    {
        internal ScopeTypeByteQ()
            : base(ScopeTypes.Byte)
        {

        }

        public override int Size
        {
            get
            {
                // Reports the same 1 byte as Byte, the width of the underlying value.
                return 1;
            }
        }


        public override string CppName
        {
            get
            {
                // The native code wraps the unsigned char used by Byte in NativeNullable.
                return "NativeNullable<unsigned char>";
            }
        }

        public override string CppCLRName
        {
            [DebuggerNonUserCode, DebuggerHidden, DebuggerStepThrough]
            get
            {
                return "System::Nullable<System::Byte>";
            }
        }


        public override string ToExpression(byte? v)
        {
            // Passing byte? as object boxes the inner byte, or gives null when v has no value. So
            // ToTypedLiteral receives either a boxed byte or null.
            return this.ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            // Same SQL mapping as the non-nullable Byte, since only nullability differs.
            return ScopeTypes.SqlByte;
        }


        public override bool IsRemotable
        {
            get
            {
                // Unlike Byte, the nullable form reports false here, though it still reports true
                // for IsMDFRemotable below.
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
            // Follows Byte's table with every result made nullable. Even Byte paired with Byte
            // gives ByteQ, because this side may hold null. SByte and Short partners widen to
            // ShortQ, and Char and CharQ go to UShortQ.
            return new ScopeRuntime.ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.ByteQ },
                { ScopeTypes.ByteQ, ScopeTypes.ByteQ },
                { ScopeTypes.SByte, ScopeTypes.ShortQ },
                { ScopeTypes.SByteQ, ScopeTypes.ShortQ },
                { ScopeTypes.Short, ScopeTypes.ShortQ },
                { ScopeTypes.ShortQ, ScopeTypes.ShortQ },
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
                return ScopeTypes.TypeIds.ByteQ;
            }
        }
    }
}
