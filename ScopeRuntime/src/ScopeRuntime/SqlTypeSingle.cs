/*
 * Describes the SQL REAL scalar type to the runtime: a 4-byte, signed, numeric, foldable,
 * comparable real number whose SQL Server backend type is "real" and whose C# counterpart is
 * ScopeTypes.FloatQ. ToLiteral and ToExpression turn SqlSingle values into C# source text, while
 * Copy and Create build new SqlSingle instances.
 */
using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    internal class SqlTypeSingle : SqlScalarType<SqlSingle, float>
    {
        public SqlTypeSingle() :
            base(new[] {"SQL.REAL"},
                 ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        { }

        public override int Size { get { return 4; } }
        public override string CppName { get { return "ScopeSqlType::SqlType_Single"; } }
        public override string CppCLRName { get { return "Microsoft::Analytics::Types::Sql::SqlSingle^"; } }
        internal override bool IsUnsigned { get { return false; } }
        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckHasNoFacet(facets);
            return "real";
        }
        public override bool IsNativeReady { get { return true; } }
        public override string BackingStoreType { get { return typeof(System.Data.SqlTypes.SqlSingle).FullName; } }
        public override string ToSqlLiteral(string input) { return input; }
        internal override ScopeCasts DetermineCasts() { return new ScopeCasts(this); }

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlSingle; } }

        /// <summary>
        /// A non-null value becomes a constructor call, so a SqlSingle holding 1.5 gives "new
        /// SqlSingle(" followed by ScopeTypes.Float.ToExpression(1.5f) and ")"; a null value gives
        /// the base Null text.
        /// </summary>
        public override string ToLiteral(SqlSingle v)
        {
            return v != null
                ? "new " + typeof(SqlSingle).Name + "(" + ScopeTypes.Float.ToExpression(v.SqlValue.Value) + ")"
                : Null;
        }

        /// <summary>
        /// Only the null case differs from ToLiteral: it asks ToTypedLiteral(null) for a typed null
        /// in place of the plain Null text.
        /// </summary>
        public override string ToExpression(SqlSingle v)
        {
            return v != null
                ? ToLiteral(v)
                : ToTypedLiteral(null);
        }
        public override ScalarType ToCSharpType() { return ScopeTypes.FloatQ; }
        public override SqlSingle Copy(SqlSingle copy) { return new SqlSingle(copy); }
        public override SqlSingle Create(float value) { return new SqlSingle(value); }

        public override bool IsMDFRemotable { get { return false; } }
    }
}
