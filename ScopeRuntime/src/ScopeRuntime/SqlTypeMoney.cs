/*
 * Maps SQL money onto SqlMoney, whose underlying value is decimal, and flags it as a numeric real
 * number. It has no native C++ name and is not native-ready. On the C# side it reuses the decimal
 * mapping: constants go through the Decimal expression, and the C# counterpart is DecimalQ.
 * Because no precision or scale is carried, Copy and Create work directly.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'money'.
    /// </summary>
    internal class SqlTypeMoney : SqlScalarType<SqlMoney, decimal>
    {
        public SqlTypeMoney()
            : base(
                new[] { "SQL.MONEY" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size { get { return 8; } }

        public override string CppName { get { return null; } }

        public override string CppCLRName { get { return "Microsoft::Analytics::Types::Sql::SqlMoney^"; } }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Any facet is rejected. Otherwise the result is the fixed name "money".
            CheckHasNoFacet(facets);
            return "money";
        }

        public override bool IsNativeReady { get { return false; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlMoney).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // Numeric text goes to SQL unchanged, so it must already be valid T-SQL.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlMoney; } }

        public override string ToLiteral(SqlMoney v)
        {
            // Writes "new SqlMoney(<decimal expression>)" from the decimal held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlMoney).Name + "(" + ScopeTypes.Decimal.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlMoney v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is the same DecimalQ that the decimal mapping returns.
            return ScopeTypes.DecimalQ;
        }

        public override SqlMoney Copy(SqlMoney copy)
        {
            return new SqlMoney(copy);
        }

        public override SqlMoney Create(decimal value)
        {
            return new SqlMoney(value);
        }

        public override bool IsMDFRemotable { get { return false; } }

        #endregion
    }
}
