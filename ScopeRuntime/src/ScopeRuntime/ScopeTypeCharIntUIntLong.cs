/*
 * Defines the type descriptors for the char, int, uint and long scalars and for their nullable
 * partners. Each descriptor reports its byte size, its C++ and C++/CLI type names, its SQL mapping
 * and its remotability flags. The non-nullable descriptors, built on ScalarValueType<T>, turn
 * values into literal and expression text using the invariant culture and parse text back. The
 * nullable descriptors, built on ScalarNullableType<T>, are constructed from the matching shared
 * non-nullable instance in ScopeTypes. They override only names, size, SQL mapping, remotability,
 * expression text and casts. Each descriptor's DetermineCasts builds a ScopeCasts table that pairs
 * other scalar types, taken from the shared ScopeTypes instances, with a resulting type.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Net.Mail;
using System.Resources;

#pragma warning disable 108 // new keyword hiding 
#pragma warning disable 162 // unreachable code 
#pragma warning disable 219 // private field assigned but not used. 
#pragma warning disable 414 // private field assigned and not used. 
#pragma warning disable 464 // "comparison is always true/false" 
#pragma warning disable 612 // obsolete 
#pragma warning disable 618 // obsolete 
#pragma warning disable 1591 // xmldoc 
#pragma warning disable 1573 // xmldoc "param missing" 
#pragma warning disable 1572 // xmldoc "param not found" 

namespace ScopeRuntime
{
    #region Scalar types

    #region Char

    /// <summary>
    /// Descriptor for the 16-bit char scalar. It is flagged numeric, foldable and comparable but,
    /// unlike the int, uint and long descriptors, not integral.
    /// </summary>
    internal class ScopeTypeChar : ScalarValueType<char>
    {
        /// <summary>
        /// Passes the keyword char, the CLR name System.Char, the one-element alias list and the
        /// flags to the base descriptor.
        /// </summary>
        internal ScopeTypeChar() : base("char", "System.Char", new string[] { "Char" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable) {}

        #region Properties

        /// <summary>
        /// Two bytes, the width of one UTF-16 code unit.
        /// </summary>
        public override int Size { get { return 2; } }
        public override string CppName { get { return "wchar_t"; } }
        public override string CppCLRName { get { return "System::Char"; } }
        internal override bool IsUnsigned { get { return false; } }

        #endregion

        #region Methods

        public override string ToLiteral(char v)
        {
            switch (v)
            {
                // Control characters, plus the backslash and single quote that would otherwise end
                // or corrupt a quoted literal, get short escapes. A newline, for instance, yields
                // the text '\n' including the quotes.
                case '\0': return "'\\0'";
                case '\a': return "'\\a'";
                case '\b': return "'\\b'";
                case '\f': return "'\\f'";
                case '\n': return "'\\n'";
                case '\r': return "'\\r'";
                case '\t': return "'\\t'";
                case '\v': return "'\\v'";
                case '\\': return "'\\\\'";
                case '\'': return "'\\''";
            }
            // Codes 32 (space) through 127 pass the range test and are wrapped in quotes
            // unchanged; 'A' (65) gives 'A'. The backslash and quote never reach here because the
            // switch already returned for them.
            if (v > 31 && v < 128) return string.Concat("'", v.ToString(), "'");
            return "'\\u" + ((int)v).ToString("x4", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>
        /// A quoted char literal needs no parentheses, so the expression form is the literal
        /// itself.
        /// </summary>
        public override string ToExpression(char v) { return ToLiteral(v); }

        /// <summary>
        /// A boxed int handed to the char descriptor is written by the int descriptor as decimal
        /// digits, not as a quoted character. Every other value goes to the base implementation.
        /// </summary>
        public override string ToLiteral(object v)
        {
            if (v is int) return ScopeTypes.Int.ToLiteral(v);
            return base.ToLiteral(v);
        }

        /// <summary>
        /// The invariant culture keeps the text independent of the machine's locale.
        /// </summary>
        public override string ToString(char v) { return v.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Char.TryParse succeeds only for a string of exactly one character. Null, empty or longer
        /// input returns false and leaves v as '\0'.
        /// </summary>
        public override bool TryParse(string s, out char v) { return Char.TryParse(s, out v); }

        /// <summary>
        /// No SQL scalar type is mapped for char, so callers receive null.
        /// </summary>
        public override SqlScalarType ToSqlType() { return null; }

        public override bool IsRemotable { get { return false; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Each entry pairs a partner type with the type this descriptor maps it to. Byte and
        /// UShort map to UShort, and char or any wider partner maps to that partner's type; for
        /// example, char with UInt gives UInt. Every nullable partner in this table yields a
        /// nullable result, such as ByteQ giving UShortQ.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.UShort },
                { ScopeTypes.ByteQ, ScopeTypes.UShortQ },
                { ScopeTypes.SByte, ScopeTypes.IntQ },
                { ScopeTypes.SByteQ, ScopeTypes.IntQ },
                { ScopeTypes.Short, ScopeTypes.IntQ },
                { ScopeTypes.ShortQ, ScopeTypes.IntQ },
                { ScopeTypes.UShort, ScopeTypes.UShort },
                { ScopeTypes.UShortQ, ScopeTypes.UShortQ },
                { ScopeTypes.Char, ScopeTypes.Char },
                { ScopeTypes.CharQ, ScopeTypes.CharQ },
                { ScopeTypes.Int, ScopeTypes.Int },
                { ScopeTypes.IntQ, ScopeTypes.IntQ },
                { ScopeTypes.UInt, ScopeTypes.UInt },
                { ScopeTypes.UIntQ, ScopeTypes.UIntQ },
                { ScopeTypes.Long, ScopeTypes.Long },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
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
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Char; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for char?, constructed from the shared ScopeTypes.Char instance. Beyond names,
    /// size, SQL mapping, remotability and casts, it overrides only the expression form and the
    /// boxed-int literal case.
    /// </summary>
    internal class ScopeTypeCharQ : ScalarNullableType<char>
    {
        internal ScopeTypeCharQ() : base(ScopeTypes.Char) {}

        #region Properties

        /// <summary>
        /// Reports the same two bytes as char.
        /// </summary>
        public override int Size { get { return 2; } }
        /// <summary>
        /// On the native side the value is wrapped in the NativeNullable template around wchar_t.
        /// </summary>
        public override string CppName { get { return "NativeNullable<wchar_t>"; } }
        public override string CppCLRName { get { return "System::Nullable<System::Char>"; } }

        #endregion

        #region Methods

        /// <summary>
        /// Nullable values always go through ToTypedLiteral, whereas the char descriptor returns
        /// the bare literal.
        /// </summary>
        public override string ToExpression(char? v) { return ToTypedLiteral(v); }

        public override string ToLiteral(object v)
        {
            // A non-null int? boxes as a plain int, so this test also matches boxed ints and sends
            // them to the int? descriptor. A null reference fails the test and falls through to
            // the base.
            if (v is int?) return ScopeTypes.IntQ.ToLiteral(v);
            return base.ToLiteral(v);
        }

        public override SqlScalarType ToSqlType() { return null; }

        public override bool IsRemotable { get { return false; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Every result in this table is nullable, whether or not the partner is. For example,
        /// char? with Byte gives UShortQ and char? with Int gives IntQ.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.UShortQ },
                { ScopeTypes.ByteQ, ScopeTypes.UShortQ },
                { ScopeTypes.UShort, ScopeTypes.UShortQ },
                { ScopeTypes.UShortQ, ScopeTypes.UShortQ },
                { ScopeTypes.Char, ScopeTypes.CharQ },
                { ScopeTypes.CharQ, ScopeTypes.CharQ },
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
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.CharQ; } }

        #endregion
    }

    #endregion

    #region Int

    /// <summary>
    /// Descriptor for the 32-bit signed int, flagged integral as well as numeric, foldable and
    /// comparable.
    /// </summary>
    internal class ScopeTypeInt : ScalarValueType<int>
    {
        internal ScopeTypeInt() : base("int", "System.Int32", new string[] { "Int32" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral) {}

        #region Properties

        public override int Size { get { return 4; } }
        public override string CppName { get { return "int"; } }
        public override string CppCLRName { get { return "System::Int32"; } }
        internal override bool IsUnsigned { get { return false; } }

        #endregion

        #region Methods

        /// <summary>
        /// The literal is the plain invariant-culture digits with no suffix, unlike uint (U) and
        /// long (L). For example, 42 gives 42 and -5 gives -5.
        /// </summary>
        public override string ToLiteral(int v) { return ToString(v); }

        /// <summary>
        /// Non-negative values return the literal directly. Negative ones, whose text begins with a
        /// minus sign, go through ToParenthesizedLiteral: 7 gives 7, while -7 takes the
        /// parenthesized path.
        /// </summary>
        public override string ToExpression(int v) { return v >= 0 ? ToLiteral(v) : ToParenthesizedLiteral(v); }

        public override string ToString(int v) { return v.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// The override fixes NumberStyles.Integer, which allows surrounding whitespace and one
        /// leading sign with decimal digits only.
        /// </summary>
        public override bool TryParse(string s, out int v) { return TryParse(s, out v, NumberStyles.Integer); }
        /// <summary>
        /// This overload lets callers choose another style, such as hexadecimal, while parsing
        /// still uses the invariant culture. Out-of-range text such as 2147483648 returns false.
        /// </summary>
        public bool TryParse(string s, out int v, NumberStyles style) { return Int32.TryParse(s, style, CultureInfo.InvariantCulture, out v); }

        /// <summary>
        /// Maps to the 32-bit SQL integer, whose range equals int's.
        /// </summary>
        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt32; }

        public override bool IsRemotable { get { return true; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Narrower integer partners and char all map to Int. UInt maps to Long, which holds both
        /// 32-bit ranges. ULong maps to Float, since no integral type in the table covers both
        /// negative ints and the full ulong range. Float, Double and Decimal partners keep their
        /// own type, and each nullable partner yields the nullable counterpart.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.Int },
                { ScopeTypes.ByteQ, ScopeTypes.IntQ },
                { ScopeTypes.SByte, ScopeTypes.Int },
                { ScopeTypes.SByteQ, ScopeTypes.IntQ },
                { ScopeTypes.Short, ScopeTypes.Int },
                { ScopeTypes.ShortQ, ScopeTypes.IntQ },
                { ScopeTypes.UShort, ScopeTypes.Int },
                { ScopeTypes.UShortQ, ScopeTypes.IntQ },
                { ScopeTypes.Char, ScopeTypes.Int },
                { ScopeTypes.CharQ, ScopeTypes.IntQ },
                { ScopeTypes.Int, ScopeTypes.Int },
                { ScopeTypes.IntQ, ScopeTypes.IntQ },
                { ScopeTypes.UInt, ScopeTypes.Long },
                { ScopeTypes.UIntQ, ScopeTypes.LongQ },
                { ScopeTypes.Long, ScopeTypes.Long },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
                { ScopeTypes.ULong, ScopeTypes.Float },
                { ScopeTypes.ULongQ, ScopeTypes.FloatQ },
                { ScopeTypes.Float, ScopeTypes.Float },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.Double },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Decimal, ScopeTypes.Decimal },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Int; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for int?, constructed from the shared ScopeTypes.Int instance. It has the same
    /// size and SQL type as int but nullable native names.
    /// </summary>
    internal class ScopeTypeIntQ : ScalarNullableType<int>
    {
        internal ScopeTypeIntQ() : base(ScopeTypes.Int) {}

        #region Properties

        public override int Size { get { return 4; } }
        public override string CppName { get { return "NativeNullable<int>"; } }
        public override string CppCLRName { get { return "System::Nullable<System::Int32>"; } }

        #endregion

        #region Methods

        /// <summary>
        /// Nullable values always go through ToTypedLiteral, never through int's sign-dependent
        /// branch.
        /// </summary>
        public override string ToExpression(int? v) { return ToTypedLiteral(v); }

        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt32; }

        /// <summary>
        /// Unlike int, the nullable descriptor reports itself as not remotable, while it stays
        /// MDF-remotable.
        /// </summary>
        public override bool IsRemotable { get { return false; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Follows the int table's pairings with every result made nullable. For example, int? with
        /// UInt gives LongQ, and int? with ULong gives FloatQ.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.IntQ },
                { ScopeTypes.ByteQ, ScopeTypes.IntQ },
                { ScopeTypes.SByte, ScopeTypes.IntQ },
                { ScopeTypes.SByteQ, ScopeTypes.IntQ },
                { ScopeTypes.Short, ScopeTypes.IntQ },
                { ScopeTypes.ShortQ, ScopeTypes.IntQ },
                { ScopeTypes.UShort, ScopeTypes.IntQ },
                { ScopeTypes.UShortQ, ScopeTypes.IntQ },
                { ScopeTypes.Char, ScopeTypes.IntQ },
                { ScopeTypes.CharQ, ScopeTypes.IntQ },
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
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.IntQ; } }

        #endregion
    }

    #endregion
    #region UInt

    /// <summary>
    /// Descriptor for the 32-bit unsigned int. It is flagged integral and is the only descriptor
    /// here whose IsUnsigned returns true.
    /// </summary>
    internal class ScopeTypeUInt : ScalarValueType<uint>
    {
        internal ScopeTypeUInt() : base("uint", "System.UInt32", new string[] { "UInt32" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral) {}

        #region Properties

        public override int Size { get { return 4; } }
        public override string CppName { get { return "unsigned int"; } }
        public override string CppCLRName { get { return "System::UInt32"; } }
        internal override bool IsUnsigned { get { return true; } }

        #endregion

        #region Methods

        /// <summary>
        /// Appends the U suffix to the invariant digits: 42 gives 42U, and 4294967295 gives
        /// 4294967295U.
        /// </summary>
        public override string ToLiteral(uint v) { return ToString(v) + Suffix; }

        internal override string Suffix { get { return "U"; } }

        /// <summary>
        /// A uint is never negative, so no parenthesized branch is needed and the expression is the
        /// literal.
        /// </summary>
        public override string ToExpression(uint v) { return ToLiteral(v); }

        public override string ToString(uint v) { return v.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// NumberStyles.Integer admits a sign, but any value outside 0 through 4294967295, such as
        /// -1, makes the parse return false.
        /// </summary>
        public override bool TryParse(string s, out uint v) { return UInt32.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); }

        /// <summary>
        /// Maps to the 64-bit SQL integer. The 32-bit signed one tops out at 2147483647, which is
        /// below uint's maximum of 4294967295.
        /// </summary>
        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt64; }

        public override bool IsRemotable { get { return true; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Byte, UShort and char partners map to UInt. The signed partners SByte, Short and Int map
        /// to Long, which covers their negative values and every uint. ULong stays ULong, and Long,
        /// Float, Double and Decimal keep their type. Each nullable partner gives the nullable
        /// counterpart.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.UInt },
                { ScopeTypes.ByteQ, ScopeTypes.UIntQ },
                { ScopeTypes.SByte, ScopeTypes.Long },
                { ScopeTypes.SByteQ, ScopeTypes.LongQ },
                { ScopeTypes.Short, ScopeTypes.Long },
                { ScopeTypes.ShortQ, ScopeTypes.LongQ },
                { ScopeTypes.UShort, ScopeTypes.UInt },
                { ScopeTypes.UShortQ, ScopeTypes.UIntQ },
                { ScopeTypes.Char, ScopeTypes.UInt },
                { ScopeTypes.CharQ, ScopeTypes.UIntQ },
                { ScopeTypes.Int, ScopeTypes.Long },
                { ScopeTypes.IntQ, ScopeTypes.LongQ },
                { ScopeTypes.UInt, ScopeTypes.UInt },
                { ScopeTypes.UIntQ, ScopeTypes.UIntQ },
                { ScopeTypes.Long, ScopeTypes.Long },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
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
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.UInt; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for uint?, constructed from the shared ScopeTypes.UInt instance. It keeps uint's
    /// four-byte size.
    /// </summary>
    internal class ScopeTypeUIntQ : ScalarNullableType<uint>
    {
        internal ScopeTypeUIntQ() : base(ScopeTypes.UInt) {}

        #region Properties

        public override int Size { get { return 4; } }
        public override string CppName { get { return "NativeNullable<unsigned int>"; } }
        public override string CppCLRName { get { return "System::Nullable<System::UInt32>"; } }

        #endregion

        #region Methods

        /// <summary>
        /// Nullable values always go through ToTypedLiteral rather than the U-suffixed literal.
        /// </summary>
        public override string ToExpression(uint? v) { return ToTypedLiteral(v); }

        /// <summary>
        /// Uses the same 64-bit SQL mapping as uint, for the same range reason.
        /// </summary>
        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt64; }

        public override bool IsRemotable { get { return false; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Mirrors the uint table with every result nullable. For example, uint? with Short gives
        /// LongQ and uint? with ULong gives ULongQ.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.UIntQ },
                { ScopeTypes.ByteQ, ScopeTypes.UIntQ },
                { ScopeTypes.SByte, ScopeTypes.LongQ },
                { ScopeTypes.SByteQ, ScopeTypes.LongQ },
                { ScopeTypes.Short, ScopeTypes.LongQ },
                { ScopeTypes.ShortQ, ScopeTypes.LongQ },
                { ScopeTypes.UShort, ScopeTypes.UIntQ },
                { ScopeTypes.UShortQ, ScopeTypes.UIntQ },
                { ScopeTypes.Char, ScopeTypes.UIntQ },
                { ScopeTypes.CharQ, ScopeTypes.UIntQ },
                { ScopeTypes.Int, ScopeTypes.LongQ },
                { ScopeTypes.IntQ, ScopeTypes.LongQ },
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
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.UIntQ; } }

        #endregion
    }

    #endregion

    #region Long

    /// <summary>
    /// Descriptor for the 64-bit signed long, flagged integral as well as numeric, foldable and
    /// comparable.
    /// </summary>
    internal class ScopeTypeLong : ScalarValueType<long>
    {
        internal ScopeTypeLong() : base("long", "System.Int64", new string[] { "Int64" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral) {}

        #region Properties

        public override int Size { get { return 8; } }
        /// <summary>
        /// The native name is the 64-bit __int64 type rather than the C++ long.
        /// </summary>
        public override string CppName { get { return "__int64"; } }
        public override string CppCLRName { get { return "System::Int64"; } }
        internal override bool IsUnsigned { get { return false; } }

        #endregion

        #region Methods

        /// <summary>
        /// Appends the L suffix to the invariant digits: 5 gives 5L and -5 gives -5L.
        /// </summary>
        public override string ToLiteral(long v) { return ToString(v) + Suffix; }

        internal override string Suffix { get { return "L"; } }

        /// <summary>
        /// As with int, only negatives take the parenthesized path. For -5, ToParenthesizedLiteral
        /// is used instead of returning -5L directly.
        /// </summary>
        public override string ToExpression(long v) { return v >= 0 ? ToLiteral(v) : ToParenthesizedLiteral(v); }

        public override string ToString(long v) { return v.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Defaults to NumberStyles.Integer. Text beyond the signed 64-bit range, such as
        /// 9223372036854775808, returns false.
        /// </summary>
        public override bool TryParse(string s, out long v) { return TryParse(s, out v, NumberStyles.Integer); }
        /// <summary>
        /// This overload lets callers pass a different NumberStyles while keeping the invariant
        /// culture.
        /// </summary>
        public bool TryParse(string s, out long v, NumberStyles style) { return Int64.TryParse(s, style, CultureInfo.InvariantCulture, out v); }

        /// <summary>
        /// Maps to the 64-bit SQL integer, matching long's range.
        /// </summary>
        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt64; }

        public override bool IsRemotable { get { return true; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Every integer partner up to UInt, along with char and Long itself, maps to Long. ULong
        /// maps to Float, as in the int table. Float, Double and Decimal keep their own type, and
        /// nullable partners give nullable results.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.Long },
                { ScopeTypes.ByteQ, ScopeTypes.LongQ },
                { ScopeTypes.SByte, ScopeTypes.Long },
                { ScopeTypes.SByteQ, ScopeTypes.LongQ },
                { ScopeTypes.Short, ScopeTypes.Long },
                { ScopeTypes.ShortQ, ScopeTypes.LongQ },
                { ScopeTypes.UShort, ScopeTypes.Long },
                { ScopeTypes.UShortQ, ScopeTypes.LongQ },
                { ScopeTypes.Char, ScopeTypes.Long },
                { ScopeTypes.CharQ, ScopeTypes.LongQ },
                { ScopeTypes.Int, ScopeTypes.Long },
                { ScopeTypes.IntQ, ScopeTypes.LongQ },
                { ScopeTypes.UInt, ScopeTypes.Long },
                { ScopeTypes.UIntQ, ScopeTypes.LongQ },
                { ScopeTypes.Long, ScopeTypes.Long },
                { ScopeTypes.LongQ, ScopeTypes.LongQ },
                { ScopeTypes.ULong, ScopeTypes.Float },
                { ScopeTypes.ULongQ, ScopeTypes.FloatQ },
                { ScopeTypes.Float, ScopeTypes.Float },
                { ScopeTypes.FloatQ, ScopeTypes.FloatQ },
                { ScopeTypes.Double, ScopeTypes.Double },
                { ScopeTypes.DoubleQ, ScopeTypes.DoubleQ },
                { ScopeTypes.Decimal, ScopeTypes.Decimal },
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Long; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for long?, constructed from the shared ScopeTypes.Long instance. It has long's
    /// eight-byte size and 64-bit SQL mapping.
    /// </summary>
    internal class ScopeTypeLongQ : ScalarNullableType<long>
    {
        internal ScopeTypeLongQ() : base(ScopeTypes.Long) {}

        #region Properties

        public override int Size { get { return 8; } }
        public override string CppName { get { return "NativeNullable<__int64>"; } }
        public override string CppCLRName { get { return "System::Nullable<System::Int64>"; } }

        #endregion

        #region Methods

        /// <summary>
        /// Nullable values always go through ToTypedLiteral rather than long's sign-dependent
        /// branch.
        /// </summary>
        public override string ToExpression(long? v) { return ToTypedLiteral(v); }

        public override SqlScalarType ToSqlType() { return ScopeTypes.SqlInt64; }

        /// <summary>
        /// Unlike long, the nullable descriptor reports itself as not remotable, while it stays
        /// MDF-remotable.
        /// </summary>
        public override bool IsRemotable { get { return false; } }
        public override bool IsMDFRemotable { get { return true; } }

        /// <summary>
        /// Every result here is nullable. Integer and char partners give LongQ, ULong and ULongQ
        /// give FloatQ, and the floating and decimal partners give their own nullable type.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                { ScopeTypes.Byte, ScopeTypes.LongQ },
                { ScopeTypes.ByteQ, ScopeTypes.LongQ },
                { ScopeTypes.SByte, ScopeTypes.LongQ },
                { ScopeTypes.SByteQ, ScopeTypes.LongQ },
                { ScopeTypes.Short, ScopeTypes.LongQ },
                { ScopeTypes.ShortQ, ScopeTypes.LongQ },
                { ScopeTypes.UShort, ScopeTypes.LongQ },
                { ScopeTypes.UShortQ, ScopeTypes.LongQ },
                { ScopeTypes.Char, ScopeTypes.LongQ },
                { ScopeTypes.CharQ, ScopeTypes.LongQ },
                { ScopeTypes.Int, ScopeTypes.LongQ },
                { ScopeTypes.IntQ, ScopeTypes.LongQ },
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
                { ScopeTypes.DecimalQ, ScopeTypes.DecimalQ },
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.LongQ; } }

        #endregion
    }

    #endregion

    #endregion
}
