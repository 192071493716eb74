/*
 * Maps SQL decimal onto SqlDecimal, whose underlying value is decimal, and flags it as a numeric
 * real number. Precision and scale facets shape the SQL Server type, with 38 and 9 used when no
 * facets are given. C# constants keep their precision and scale in the generated constructor call.
 * The Copy and Create hooks receive no facets, so they throw.
 */
using Microsoft.Analytics.Types.Sql;
using System;
using System.Linq;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'decimal' (and all its variations).
    /// </summary>
    internal class SqlTypeDecimal : SqlScalarType<SqlDecimal, decimal>
    {
        /// <summary>
        /// Precision used when no facets are given. Together with DefaultScale it forms
        /// "decimal(38,9)".
        /// </summary>
        public const byte DefaultMaximumPrecision = 38;
        public const byte DefaultScale = 9;

        public SqlTypeDecimal()
            : base(
                new[] { "SQL.DECIMAL" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size
        {
            get { return 17; }
        }

        public override string CppName
        {
            get { return "ScopeSqlType::SqlType_Decimal"; }
        }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlDecimal^"; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlDecimal).FullName; }
        }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckFacetCount(facets, 2);
            // The defaults apply only to an empty list. Any facets that are given are joined
            // as-is, so {"10","2"} gives "decimal(10,2)" and {"10"} gives "decimal(10)".
            var actualFacets = facets.Length == 0
                ? new[] { DefaultMaximumPrecision.ToString(), DefaultScale.ToString() }
                : facets;
            return "decimal(" + string.Join(",", actualFacets) + ")";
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

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlDecimal; } }

        public override string ToLiteral(SqlDecimal v)
        {
            // Produces, for example, "new SqlDecimal(<decimal expression>,18,4)" for MaxPrecision
            // 18 and MaxScale 4, so the generated value keeps both facets.
            return (v == null) ? Null
                : ("new " + typeof(SqlDecimal).Name + "("
					+ ScopeTypes.Decimal.ToExpression(v.SqlValue.Value)
                    + "," + v.MaxPrecision + "," + v.MaxScale + ")");
        }

        public override string ToExpression(SqlDecimal v)
        {
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            return ScopeTypes.DecimalQ;
        }

        public override SqlDecimal Copy(SqlDecimal copy)
        {
            // Throws because a SqlDecimal needs a precision and scale that this hook does not
            // receive. ToLiteral is the path that carries them.
            throw new NotImplementedException("Faceted types don't have a strict copy constructor.");
        }

        public override SqlDecimal Create(decimal value)
        {
            throw new NotImplementedException("Faceted types don't have a strict conversion constructor.");
        }

        public override bool IsMDFRemotable { get { return true; } }

        #endregion
    }
}
