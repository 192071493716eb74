/*
 * Maps SQL datetime2 onto SqlDate, whose underlying value is DateTime. Its backing type is
 * SqlDateTime2 from the BackingStore namespace. An optional single precision facet shapes the SQL
 * Server type. String constants are quoted as N'...' literals, and C# constants become SqlDate
 * constructor calls.
 */
using Microsoft.Analytics.Types.Sql;
using Microsoft.Analytics.Types.Sql.BackingStore;
using System;
using System.Linq;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'datetime2'.
    /// </summary>
    internal class SqlTypeDate : SqlScalarType<SqlDate, DateTime>
    {
        public SqlTypeDate()
            : base(new[] { "SQL.DATETIME2" }, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size { get { return 8; } }

        public override string CppName { get { return "ScopeSqlType::SqlType_Date"; } }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlDate^"; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckFacetCount(facets, 1);
            // SingleOrDefault yields null for an empty list or for a single null facet, which
            // gives plain "datetime2". A facet such as "3" gives "datetime2(3)". Both calls throw
            // if more than one facet reaches them.
            if (facets.SingleOrDefault() == null)
            {
                return "datetime2";
            }
            else
            {
                return string.Format("datetime2({0})", facets.Single());
            }
        }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(SqlDateTime2).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // Embedded single quotes are doubled so the value stays one literal, e.g. "a'b"
            // becomes "N'a''b'". A null input throws NullReferenceException from Replace.
            return string.Format("N'{0}'", input.Replace("'", "''"));
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlDate; } }

        public override string ToLiteral(SqlDate v)
        {
            // Writes "new SqlDate(<DateTime expression>)" from the DateTime held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlDate).Name + "(" + ScopeTypes.DateTime.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlDate v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is DateTimeQ, the same one the datetime mapping returns.
            return ScopeTypes.DateTimeQ;
        }

        public override SqlDate Copy(SqlDate copy)
        {
            return new SqlDate(copy);
        }

        public override SqlDate Create(DateTime value)
        {
            return new SqlDate(value);
        }

        public override bool IsMDFRemotable { get { return true; } }

        #endregion
    }
}
