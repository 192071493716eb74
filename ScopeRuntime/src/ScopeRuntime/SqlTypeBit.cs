/*
 * Maps SQL bit onto SqlBit, whose underlying value is bool, and flags it as numeric and integral.
 * It turns the constants "true", "false", "0" and "1" into T-SQL CAST expressions and writes C#
 * constants as SqlBit constructor calls. Unlike the faceted mappings, it can copy and create
 * instances directly.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'bit'.
    /// </summary>
    internal class SqlTypeBit : SqlScalarType<SqlBit, bool>
    {
        public SqlTypeBit()
            : base(
                new[] { "SQL.BIT" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size
        {
            get { return 1; }
        }

        public override string CppName
        {
            get { return "ScopeSqlType::SqlType_Bit"; }
        }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlBit^"; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckHasNoFacet(facets);
            return "bit";
        }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            // The backing store is SqlBoolean, not a type named after bit.
            get { return typeof(System.Data.SqlTypes.SqlBoolean).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // The comparison is exact and case-sensitive, so "True", " 1" or a null input all fail
            // and throw ArgumentException.
            if (input != "true" && input != "false"
                && input != "0" && input != "1")
            {
                throw new ArgumentException("Invalid boolean constant: " + input);
            }

            // "true" and "1" become "CAST(1 AS bit)", while "false" and "0" become "CAST(0 AS
            // bit)".
            return string.Format("CAST({0} AS bit)", input == "true" || input == "1" ? "1" : "0");
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlBit; } }

        public override string ToLiteral(SqlBit v)
        {
            // Builds text such as "new SqlBit(true)" from the boolean held in SqlValue, using the
            // bool mapping's own expression form.
            return (v == null)
                ? Null
                : "new " + typeof(SqlBit).Name + "(" + ScopeTypes.Bool.ToExpression(v.SqlValue.Value) + ")";
        }

        public override string ToExpression(SqlBit v)
        {
            // A non-null value reuses ToLiteral, and null is rendered through
            // ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is BoolQ rather than Bool.
            return ScopeTypes.BoolQ;
        }

        public override SqlBit Copy(SqlBit copy)
        {
            return new SqlBit(copy);
        }

        public override SqlBit Create(bool value)
        {
            return new SqlBit(value);
        }

        public override bool IsMDFRemotable { get { return true; } }

        #endregion
    }
}
