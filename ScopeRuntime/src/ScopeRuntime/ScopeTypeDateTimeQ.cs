/*
 * Describes the nullable DateTime scalar type, built on the DateTime type passed to its base. It
 * gives its native and C++/CLI names, the SQL date type it maps to, and its casts. When building a
 * C# expression, a non-null value reuses the DateTime type's expression wrapped in a cast. Null
 * goes through the typed null literal.
 */
using System;
using System.Text;

namespace ScopeRuntime
{
    internal class ScopeTypeDateTimeQ : ScalarNullableType<DateTime>
    {
        internal ScopeTypeDateTimeQ()
            : base(ScopeTypes.DateTime)
        {
        }

        public override unsafe int Size
        {
            get
            {
                // Reports the size of a DateTime (8 bytes), the same as the non-nullable type.
                return sizeof(DateTime);
            }
        }

        public override string CppName
        {
            get
            {
                return "NativeNullable<ScopeDateTime>";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "System::Nullable<System::DateTime>";
            }
        }

        public override string ToExpression(DateTime? v)
        {
            if (v == null)
            {
                return this.ToTypedLiteral(null);
            }

            // Yields "((" + CSharpName + ")" + inner expression + ")", casting the plain DateTime
            // expression to this nullable type.
            return new StringBuilder("((").Append(this.CSharpName).Append(')')
                      .Append(ScopeTypes.DateTime.ToExpression((v).Value)).Append(')').ToString();
        }

        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlDate;
        }

        public override bool IsRemotable
        {
            get
            {
                return false;
            }
        }  // no need to have DateTime? remotable

        public override bool IsMDFRemotable
        {
            get
            {
                return true;
            }
        }  // used in bypass blocks, so Calculator retrieval needs to be possible

        internal override ScopeCasts DetermineCasts()
        {
            // Both DateTime and DateTimeQ are registered, each paired with DateTimeQ.
            return new ScopeCasts(this)
            {
                {ScopeTypes.DateTime, ScopeTypes.DateTimeQ},
                {ScopeTypes.DateTimeQ, ScopeTypes.DateTimeQ}
            };
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.DateTimeQ;
            }
        }
    }
}
