/*
 * Maps SQL uniqueidentifier onto SqlGuid, whose underlying value is Guid. It has no native C++
 * name and reports itself as neither native-ready nor MDF-remotable, so only the CLR and SQL
 * Server forms are given. It accepts no facets, and Copy and Create build SqlGuid instances
 * directly.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'uniqueidentifier'.
    /// </summary>
    internal class SqlTypeGuid : SqlScalarType<SqlGuid, Guid>
    {
        public SqlTypeGuid()
            : base(new[] { "SQL.UNIQUEIDENTIFIER" }, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size { get { return 16; } }

        public override string CppName { get { return null; } }

        public override string CppCLRName { get { return "Microsoft::Analytics::Types::Sql::SqlGuid^"; } }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Any facet is rejected before "uniqueidentifier" is returned.
            CheckHasNoFacet(facets);
            return "uniqueidentifier";
        }

        public override bool IsNativeReady { get { return false; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlGuid).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // The text is returned unchanged, with no quoting added, so the caller must pass text
            // that is already a valid T-SQL expression.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlGuid; } }

        public override string ToLiteral(SqlGuid v)
        {
            // Writes "new SqlGuid(<Guid expression>)" from the Guid held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlGuid).Name + "(" + ScopeTypes.Guid.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlGuid v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is GuidQ rather than Guid.
            return ScopeTypes.GuidQ;
        }

        public override SqlGuid Copy(SqlGuid copy)
        {
            return new SqlGuid(copy);
        }

        public override SqlGuid Create(Guid value)
        {
            return new SqlGuid(value);
        }

        public override bool IsMDFRemotable { get { return false; } }

        #endregion
    }
}
