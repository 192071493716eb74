/*
 * Maps SQL datetime onto SqlDateTime, whose underlying value is DateTime, and uses
 * System.Data.SqlTypes.SqlDateTime as the backing store. Unlike the datetime2 mapping it takes no
 * facet. It quotes string constants the same way and uses the same DateTimeQ C# counterpart. Copy
 * and Create build SqlDateTime instances directly.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'datetime'.
    /// </summary>
    internal class SqlTypeDateTime : SqlScalarType<SqlDateTime, DateTime>
    {
        public SqlTypeDateTime()
            : base(new[] { "SQL.DATETIME" }, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size { get { return 8; } }

        public override string CppName { get { return "ScopeSqlType::SqlType_Date"; } }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlDateTime^"; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Any facet is rejected. Otherwise the result is the fixed name "datetime".
            CheckHasNoFacet(facets);
            return "datetime";
        }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlDateTime).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // Embedded quotes are doubled, e.g. "it's" becomes "N'it''s'". A null input throws
            // NullReferenceException from Replace.
            return string.Format("N'{0}'", input.Replace("'", "''"));
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlDateTime; } }

        public override string ToLiteral(SqlDateTime v)
        {
            // Writes "new SqlDateTime(<DateTime expression>)" from the DateTime held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlDateTime).Name + "(" + ScopeTypes.DateTime.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlDateTime v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            return ScopeTypes.DateTimeQ;
        }

        public override SqlDateTime Copy(SqlDateTime copy)
        {
            return new SqlDateTime(copy);
        }

        public override SqlDateTime Create(DateTime value)
        {
            return new SqlDateTime(value);
        }

        public override bool IsMDFRemotable { get { return true; } }
        #endregion

    }
}
