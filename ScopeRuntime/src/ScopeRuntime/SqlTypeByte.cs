/*
 * Maps SQL tinyint onto SqlByte, whose underlying value is byte. It accepts no facets, passes
 * numeric constants to SQL unchanged and writes C# constants as SqlByte constructor calls. Copy
 * and Create build new SqlByte instances directly.
 */
using Microsoft.Analytics.Types.Sql;
using System;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'tinyint'.
    /// </summary>
    internal class SqlTypeByte : SqlScalarType<SqlByte, byte>
    {
        public SqlTypeByte()
            : base(new[] { "SQL.TINYINT" }, ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size { get { return 1; } }

        public override string CppName { get { return "ScopeSqlType::SqlType_Byte"; } }

        public override string CppCLRName { get { return "Microsoft::Analytics::Types::Sql::SqlByte^"; } }

        /// <summary>
        /// Among the SQL mappings here, this is the one that reports itself as unsigned.
        /// </summary>
        internal override bool IsUnsigned { get { return true; } }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlByte).FullName; }
        }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Any facet is rejected before the fixed name "tinyint" is returned.
            CheckHasNoFacet(facets);
            return "tinyint";
        }

        public override string ToSqlLiteral(string input)
        {
            // The text goes through as-is, so it must already be a valid T-SQL number.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlByte; } }

        public override string ToLiteral(SqlByte v)
        {
            // Produces "new SqlByte(<byte expression>)" from the byte held in SqlValue.
            return (v == null) ? Null
                                : ("new " + typeof(SqlByte).Name + "(" + ScopeTypes.Byte.ToExpression(v.SqlValue.Value) + ")");
        }

        public override string ToExpression(SqlByte v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // The C# counterpart is ByteQ rather than Byte.
            return ScopeTypes.ByteQ;
        }

        public override SqlByte Copy(SqlByte copy)
        {
            return new SqlByte(copy);
        }

        public override SqlByte Create(byte value)
        {
            return new SqlByte(value);
        }

        public override bool IsMDFRemotable { get { return true; } }

        #endregion
    }
}
