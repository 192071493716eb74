/*
 * Maps the SQL varbinary type, also registered under the binary name, onto SqlBinary values whose
 * underlying CLR value is a byte array. It gives the SQL Server column type text, C# source text
 * for constants, and the CLR and backing-store names. It has no native C++ name and reports itself
 * as not native-ready. Each value carries a MaxSize facet, so the plain copy and create hooks
 * throw and constants are built through ToLiteral instead.
 */
using Microsoft.Analytics.Types.Sql;
using System;
using System.Linq;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'varbinary'.
    /// </summary>
    internal class SqlTypeBinary : SqlScalarType<SqlBinary, byte[]>
    {
        /// <summary>
        /// Facet used when no size is given, which yields an unbounded varbinary(max) column.
        /// </summary>
        public const string DefaultMaxSizeFacet = "max";

        public SqlTypeBinary()
            : base(new[] { "SQL.VARBINARY", "SQL.BINARY" }, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size
        {
            get { return -1; /* variable size */ }
        }

        public override string CppName
        {
            get { return null; }
        }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlBinary^"; }
        }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckFacetCount(facets, 1);
            // DefaultIfEmpty puts "max" into an empty facet list and Single then takes the one
            // value: no facets give "varbinary(max)" and {"50"} gives "varbinary(50)". Single
            // throws if more than one facet reaches it.
            return "varbinary(" + facets.DefaultIfEmpty(DefaultMaxSizeFacet).Single() + ")";
        }

        public override bool IsNativeReady { get { return false; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlBinary).FullName; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override string ToSqlLiteral(string input)
        {
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlBinary; } }

        public override string ToLiteral(SqlBinary v)
        {
            // Emits C# constructor text that keeps both the bytes and MaxSize, e.g. "new
            // SqlBinary(<bytes expression>, 8000)", so the generated value has the same size
            // facet.
            return (v == null) ? Null
                                : ("new " + typeof(SqlBinary).Name + "("
                                    + ScopeTypes.Binary.ToExpression(v.Value) + ", " + v.MaxSize + ")");
        }

        public override string ToExpression(SqlBinary v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null) rather
            // than the bare Null text that ToLiteral would return.
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            return ScopeTypes.Binary;
        }

        public override SqlBinary Copy(SqlBinary copy)
        {
            // Throws because a SqlBinary needs a MaxSize that neither this hook nor Create
            // receives.
            throw new NotImplementedException("Faceted types don't have a strict copy constructor.");
        }

        public override SqlBinary Create(byte[] value)
        {
            throw new NotImplementedException("Faceted types don't have a strict conversion constructor.");
        }

        public override bool IsMDFRemotable { get { return false; } }

        #endregion
    }
}
