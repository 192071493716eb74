/*
 * Maps SQL float onto SqlDouble, whose underlying value is double, and flags it as a numeric real
 * number. It takes no facets and passes constants to SQL unchanged. C# constants become SqlDouble
 * constructor calls, and Copy and Create build instances directly. It reports IsMDFRemotable as
 * false, unlike the bit, tinyint and decimal mappings.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'float' (and all its variations).
    /// </summary>
    internal class SqlTypeDouble : SqlScalarType<SqlDouble, double>
    {
        public SqlTypeDouble()
            : base(new[] { "SQL.FLOAT" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.RealNumber)
        {
        }

        public override int Size { get { return 8; } }

        public override string CppName { get { return "ScopeSqlType::SqlType_Double"; } }

        public override string CppCLRName { get { return "Microsoft::Analytics::Types::Sql::SqlDouble^"; } }

        internal override bool IsUnsigned { get { return false; } }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Any facet is rejected before the fixed name "float" is returned.
            CheckHasNoFacet(facets);
            return "float";
        }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlDouble).FullName; }
        }

        public override string ToSqlLiteral(string input)
        {
            // The text is returned as-is, so it must already be valid T-SQL numeric text.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlDouble; } }

        public override string ToLiteral(SqlDouble v)
        {
            // Writes "new SqlDouble(<double expression>)" from the double held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlDouble).Name + "(" + ScopeTypes.Double.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlDouble v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is DoubleQ rather than Double.
            return ScopeTypes.DoubleQ;
        }

        public override SqlDouble Copy(SqlDouble copy)
        {
            return new SqlDouble(copy);
        }

        public override SqlDouble Create(double value)
        {
            return new SqlDouble(value);
        }

        public override bool IsMDFRemotable { get { return false; } }

        #endregion
    }
}
