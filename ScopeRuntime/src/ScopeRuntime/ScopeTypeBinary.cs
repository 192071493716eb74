/*
 * Describes the variable-length byte array scalar type to the runtime. It prints values as
 * uppercase hex text and parses them back from hex. It writes them into generated C# as an array
 * initializer or a typed null, orders two arrays, and names the native, C++/CLI and SQL types that
 * stand for it. Any array written by ToString comes back byte for byte through TryParse.
 */
using System;
using System.Linq;

namespace ScopeRuntime
{
    internal class ScopeTypeBinary : ScalarType<byte[]>
    {
        /// <summary>
        /// Indexed by a 4-bit nibble (0–15) to give its uppercase hex digit; only ToString reads
        /// it.
        /// </summary>
        private readonly char[] hexdigits = new[]
            {
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
            };

        internal ScopeTypeBinary()
            : base("byte[]", typeof(byte[]).FullName, new[] { @"Byte[]" }, ScalarTypeFlags.Comparable)
        {
        }

        public override int Size
        {
            get
            {
                // -1 is what the variable-length types here (string, UDT) report in place of a
                // fixed byte width.
                return -1;
            }
        }

        public override string CppName
        {
            get
            {
                return "FBinary";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return @"cli::array<System::Byte>^";
            }
        }

        internal override bool IsUnsigned
        {
            get
            {
                return false;
            }
        }

        public override ScopeType GetElementType()
        {
            return ScopeTypes.Byte;
        }

        /// <summary>
        /// Each element is formatted by the byte type's own expression form; an empty array yields
        /// "new byte[] {}".
        /// </summary>
        public override string ToLiteral(byte[] v)
        {
            if (v == null)
            {
                return Null;
            }

            return @"new byte[] {" +
                   string.Join(
                       @", ", 
                       v.Select(b => ScopeTypes.Byte.ToExpression(b))) + @"}";
        }

        public override string ToString(byte[] v)
        {
            if (v == null)
            {
                return null;
            }

            // Two characters per byte, high nibble first: 0xAB gives 'A' then 'B' (0xAB >> 4 = 10,
            // 0xAB & 15 = 11). An empty array gives an empty string, not null.
            var chars = new char[v.Length * 2];
            var byteIndex = 0;
            for (int charIndex = 0; byteIndex < v.Length; charIndex += 2)
            {
                byte value = v[byteIndex];
                chars[charIndex] = this.hexdigits[value >> 4];
                chars[charIndex + 1] = this.hexdigits[value & 15];
                ++byteIndex;
            }

            return new string(chars, 0, chars.Length);
        }

        public override bool TryParse(string s, out byte[] v)
        {
            // Odd lengths are rejected up front since each byte needs exactly two digits; an empty
            // string passes and yields a zero-length array.
            if (s == null || s.Length % 2 != 0)
            {
                v = null;
                return false;
            }

            v = new byte[s.Length / 2];
            int byteIndex = 0;
            int charIndex = 0;
            while (byteIndex < v.Length)
            {
                int hex1, hex2;
                
                // On the first bad character v is reset to null, so callers never see a
                // half-filled array.
                if (!TryParseHex(s[charIndex], out hex1) || !TryParseHex(s[charIndex + 1], out hex2))
                {
                    v = null;
                    return false;
                }

                // "1f" parses as (1 << 4) + 15 = 31; lower-case digits are accepted too, though
                // ToString only writes upper case.
                v[byteIndex] = (byte)((hex1 << 4) + hex2);
                ++byteIndex;
                charIndex += 2;
            }

            return true;
        }

        /// <summary>
        /// Maps one hex character to 0–15 and returns false for anything else, leaving hex at -1;
        /// 'c' gives 'c' + 10 - 'a' = 12.
        /// </summary>
        internal static bool TryParseHex(char ch, out int hex)
        {
            hex = -1;
            if (ch >= '0' && ch <= '9')
            {
                hex = ch - '0';
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                hex = ch + 10 - 'A';
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                hex = ch + 10 - 'a';
            }

            return hex >= 0;
        }

        public override string ToExpression(byte[] v)
        {
            if (v == null)
            {
                // Null goes through ToTypedLiteral rather than the bare Null that ToLiteral
                // returns.
                return this.ToTypedLiteral(null);
            }

            return this.ToLiteral(v);
        }

        public override int Compare(byte[] x, byte[] y)
        {
            // Reference equality also covers both arrays being null.
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                // A null array sorts after every non-null array.
                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            int lengthResult;
            int commonLength;
            // Length only breaks ties after an identical shared prefix, so {1,2} comes before
            // {1,2,3}.
            if (x.Length == y.Length)
            {
                lengthResult = 0;
                commonLength = x.Length;
            }
            else if (x.Length > y.Length)
            {
                lengthResult = 1;
                commonLength = y.Length;
            }
            else
            {
                lengthResult = -1;
                commonLength = x.Length;
            }

            for (int i = 0; i < commonLength; ++i)
            {
                if (x[i] != y[i])
                {
                    // Bytes compare unsigned, so 0x80 ranks above 0x7F, and {2} sorts after {1,9}
                    // because the first byte decides before length does.
                    return x[i] > y[i] ? 1 : -1;
                }
            }

            return lengthResult;
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlBinary;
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
        }  // Used to persist stream/bypass schema in MDF file

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this)
            {
                {ScopeTypes.Binary, ScopeTypes.Binary}
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.Binary;
            }
        }
    }
}
