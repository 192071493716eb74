/*
 * Describes the Guid scalar type: its 16-byte size, native and C++/CLI names, SQL mapping, casts,
 * and how values move between text and generated C#. ToString writes the invariant default form,
 * which is 32 hex digits in hyphenated groups. ToLiteral embeds that text in a Guid.Parse call,
 * and TryParse uses Guid.TryParse, so a printed value parses back to the same Guid.
 */
using System;
using System.Globalization;

namespace ScopeRuntime
{
    internal class ScopeTypeGuid : ScalarValueType<Guid>
    {
        /// <summary>
        /// No synonyms are given; the flags mark the type as foldable and comparable.
        /// </summary>
        internal ScopeTypeGuid()
            : base(
                typeof(Guid).Name,
                typeof(Guid).FullName,
                null,
                ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override unsafe int Size
        {
            get
            {
                return sizeof(Guid);
            }
        }

        public override string CppName
        {
            get
            {
                return "ScopeGuid";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "System::Guid";
            }
        }

        internal override bool IsUnsigned
        {
            get
            {
                return false;
            }
        }

        public override string ToLiteral(Guid v)
        {
            // The embedded text needs no escaping because the default Guid form holds only hex
            // digits and hyphens.
            return "Guid.Parse(\"" + this.ToString(v) + "\")";
        }

        public override string ToExpression(Guid v)
        {
            return ToLiteral(v);
        }

        public override string ToString(Guid v)
        {
            // A null format string selects the default "D" format.
            return v.ToString(null, CultureInfo.InvariantCulture);
        }

        public override bool TryParse(string s, out Guid v)
        {
            return Guid.TryParse(s, out v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlGuid;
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
        }   // Used to persist stream/bypass schema in MDF file

        internal override ScopeCasts DetermineCasts()
        {
            // Registers Guid with Guid and GuidQ with GuidQ.
            return new ScopeCasts( this )
            {
                {ScopeTypes.Guid, ScopeTypes.Guid},
                {ScopeTypes.GuidQ, ScopeTypes.GuidQ}
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.Guid;
            }
        }
    }
}
