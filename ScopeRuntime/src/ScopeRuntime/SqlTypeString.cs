/*
 * Maps SQL nvarchar onto SqlString, whose underlying value is string. The native form is a
 * fixed-capacity string template sized by CurrentFacet. The SQL Server column takes an optional
 * size facet that defaults to max. String constants are quoted as N'...' literals. C# constants
 * carry LCID and MaxSize, so the facet-less Copy and Create hooks throw.
 */
using Microsoft.Analytics.Types.Sql;
using System;
using System.Linq;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents the Sql Type 'nvarchar'.
    /// In SQL the nvarchar type allows for a capacity 'nvarchar(1-4000|max)'.
    /// In SCOPE we store up to 4000 characters, which is the maximum size of a string to be indexed.
    /// NOTE: Character positions in SQL (T-SQL) start with 1, not 0.
    /// </summary>
    internal class SqlTypeString : SqlScalarType<SqlString, string>
    {
        internal const string DefaultCollationForStrings = "COLLATE Latin1_General_BIN2";
        internal const string DefaultMaxSizeFacet = "max";
        /// <summary>
        /// Capacity fed into the native template, which gives
        /// "ScopeSqlType::SqlType_MaxString&lt;4000&gt;". Changing this value changes the native
        /// type name.
        /// </summary>
        internal const int CurrentFacet = 4000;

        public SqlTypeString()
            : base(new[] { "SQL.NVARCHAR" }, ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable)
        {
        }

        public override int Size { get { return -1; /* variable size */ } }

        public override string CppName
        {
            get { return string.Format("ScopeSqlType::SqlType_MaxString<{0}>", CurrentFacet); }
        }

        public override string CppCLRName
        {
            get { return "Microsoft::Analytics::Types::Sql::SqlString^"; }
        }

        internal override bool IsUnsigned { get { return false; } }

        public override bool IsNativeReady { get { return true; } }

        public override string BackingStoreType
        {
            get { return typeof(System.Data.SqlTypes.SqlString).FullName; }
        }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            CheckFacetCount(facets, 1);
            // "max" is put into an empty facet list: no facets give "nvarchar(max)" and {"100"}
            // gives "nvarchar(100)". Single throws if more than one facet reaches it.
            return "nvarchar(" + facets.DefaultIfEmpty(DefaultMaxSizeFacet).Single() + ")";
        }

        public override string ToSqlLiteral(string input)
        {
            // Embedded quotes are doubled so the text stays one literal, e.g. "a'b" becomes
            // "N'a''b'". A null input throws NullReferenceException from Replace.
            return string.Format("N'{0}'", input.Replace("'", "''"));
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        #region Cs Conversion & Creation

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.SqlString; } }

        public override string ToLiteral(SqlString v)
        {
            // Writes "new SqlString(<string expression>,<LCID>,<MaxSize>)", so the locale and size
            // facet of the value survive in the generated code.
            return (v == null)
                ? Null : "new "
					+ typeof(SqlString).Name + "(" + ScopeTypes.String.ToExpression(v.SqlValue.Value)
                    + "," + v.LCID + "," + v.MaxSize + ")";
        }

        public override string ToExpression(SqlString v)
        {
            // A non-null value reuses ToLiteral, and null goes through ToTypedLiteral(null).
            return (v != null) ? ToLiteral(v) : ToTypedLiteral(null);
        }

        public override ScalarType ToCSharpType()
        {
            // Returns plain String, not a Q variant like the other mappings in this set.
            return ScopeTypes.String;
        }

        public override SqlString Copy(SqlString copy)
        {
            // Throws because a SqlString needs an LCID and MaxSize that neither this hook nor
            // Create receives.
            throw new NotImplementedException("Faceted types don't have a strict copy constructor.");
        }

        public override SqlString Create(string value)
        {
            throw new NotImplementedException("Faceted types don't have a strict conversion constructor.");
        }

        public override bool IsMDFRemotable { get { return true; } }

        #endregion
    }
}
