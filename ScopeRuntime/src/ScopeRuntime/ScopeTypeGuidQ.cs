/*
 * Describes the nullable Guid scalar type layered over the Guid type given to its base: native and
 * C++/CLI names, SQL mapping and casts. Unlike the nullable DateTime type, it hands every value,
 * null or not, straight to ToTypedLiteral when building an expression.
 */
using System;

namespace ScopeRuntime
{
    internal class ScopeTypeGuidQ : ScalarNullableType<Guid>
    {
        internal ScopeTypeGuidQ() : base(ScopeTypes.Guid)
        {
        }

        public override unsafe int Size
        {
            get
            {
                // Reports 16 bytes, the size of a Guid, the same as the non-nullable type.
                return sizeof(Guid);
            }
        }

        public override string CppName
        {
            get
            {
                return "NativeNullable<ScopeGuid>";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "System::Nullable<System::Guid>";
            }
        }

        public override string ToExpression(Guid? v)
        {
            return ToTypedLiteral(v);
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlGuid;
        }

        public override bool IsRemotable
        {
            get
            {
                return false;
            }
        }  // no need to have Guid? remotable

        internal override ScopeCasts DetermineCasts()
        {
            // Both Guid and GuidQ are registered, each paired with GuidQ.
            return new ScopeCasts(this)
            {
                {ScopeTypes.Guid, ScopeTypes.GuidQ},
                {ScopeTypes.GuidQ, ScopeTypes.GuidQ}
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.GuidQ;
            }
        }

        public override bool IsMDFRemotable
        {
            get
            {
                return true;
            }
        }  // used in bypass blocks, so Calculator retrieval needs to be possible
    }
}
