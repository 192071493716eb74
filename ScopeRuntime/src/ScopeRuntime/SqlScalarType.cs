/*
 * Base classes for scalar types that wrap SQL-style values. The non-generic class fixes shared
 * rules: always nullable, its own nullable form, no non-nullable form, always pushable and
 * remotable. It also provides facet checks and matching of names that carry parameters. The
 * generic class links a SQL wrapper type to its CLR value type. Its object-typed members cast and
 * forward to typed abstract members, text conversion goes through the C# type from ToCSharpType,
 * and Create builds wrapper values from CLR values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    internal abstract class SqlScalarType : ScalarType
    {
        protected SqlScalarType(string csharpname, string fullcsharpname, string[] synonyms, ScalarTypeFlags flags)
            : base(csharpname, fullcsharpname, synonyms, flags)
        {
        }

        public override bool IsSqlType
        {
            get { return true; }
        }

        public override bool CanPushType(ISet<string> pushdownTypes)
        {
            return true;
        }

        public override SqlScalarType ToSqlType()
        {
            return this;
        }

        public override bool IsNullable()
        {
            return true;
        }

        public override ScopeType AsNullable()
        {
            return this;
        }

        public override ScopeType AsNonNullable()
        {
            // There is no non-nullable counterpart, so callers get null.
            return null;
        }

        public override bool IsRemotable
        {
            get
            {   // These types get converted into native C# types when serialized, thus remotable.
                return true;
            }
        }

        public bool IsFacetedSynonym(string typeName)
        {
            // A name matches when it starts with one of this type's names and has a non-empty
            // parenthesised part: for a name "X", "X(50)" matches while "X" and "X()" do not.
            // Matching is by prefix only, using the culture-sensitive StartsWith overload.
            return this.Names.Any(typeName.StartsWith) && typeName.Contains("(") && typeName.Contains(")") && !typeName.Contains("()");
        }

        public abstract string GetSqlServerBackendType(params string[] facets);

        public abstract string ToSqlLiteral(string input);

        public abstract bool IsNativeReady { get; }

        public abstract string BackingStoreType { get; }

        // Conversion from SQL to CLR types
        public abstract ScalarType ToCSharpType();

        public abstract Microsoft.Analytics.Types.Sql.SqlType Copy(Microsoft.Analytics.Types.Sql.SqlType copy);

        public abstract Microsoft.Analytics.Types.Sql.SqlType Create(object value);

        protected void CheckHasNoFacet(string[] facets)
        {
            // A null array and any facet at all both throw; a params call with no arguments passes
            // an empty array and is accepted.
            if (facets == null || facets.Length != 0)
            {
                throw new ArgumentException(this.GetType().Name + " !facets.Any()");
            }
        }

        protected void CheckFacetCount(string[] facets, int maxFacets)
        {
            // Accepts zero up to maxFacets entries; null or more than the maximum throws.
            if (facets == null || facets.Length > maxFacets)
            {
                throw new ArgumentException(this.GetType().Name + " facets.Count <= " + maxFacets);
            }
        }
    }

    internal abstract class SqlScalarType<TSqlType, TClrType> : SqlScalarType, IComparer<TSqlType>
        where TSqlType : SqlType<TSqlType, TClrType>
    {
        /// <summary>
        /// Names come from the wrapper type itself, such as SqlInt32 and its full name.
        /// </summary>
        internal SqlScalarType(string[] synonyms, ScalarTypeFlags flags)
            : base(typeof(TSqlType).Name, typeof(TSqlType).FullName, synonyms, flags)
        {
        }

        public abstract string ToLiteral(TSqlType v);

        public abstract string ToExpression(TSqlType v);

        public override Type ClrType
        {
            get { return typeof(TSqlType); }
        }

        public override string ToLiteral(object v)
        {
            // Casting to TSqlType throws InvalidCastException when v has another type, and a null
            // v stays null.
            return this.ToLiteral((TSqlType)v);
        }

        public override string ToExpression(object v)
        {
            return this.ToExpression((TSqlType)v);
        }

        public override object DefaultValue
        {
            get { return null; }
        }

        public override string ToString(object v)
        {
            // Null stays null; otherwise the wrapped CLR value is formatted by the C# type that
            // ToCSharpType returns.
            return v == null ? null : this.ToCSharpType().ToString(((TSqlType)v).Value);
        }

        public override bool TryParse(string s, out object v)
        {
            object clrValue;
            // Parses with the C# type, then wraps the parsed value with Create; on failure v is
            // set to null.
            if (this.ToCSharpType().TryParse(s, out clrValue))
            {
                v = this.Create(clrValue);
                return true;
            }
            v = null;
            return false;
        }

        public override int Compare(object x, object y)
        {
            return SqlType.Compare<TSqlType>((TSqlType)x, (TSqlType)y);
        }

        public int Compare(TSqlType x, TSqlType y)
        {
            return SqlType.Compare<TSqlType>(x, y);
        }

        public abstract TSqlType Copy(TSqlType copy);

        public abstract TSqlType Create(TClrType value);

        public override Microsoft.Analytics.Types.Sql.SqlType Copy(Microsoft.Analytics.Types.Sql.SqlType copy)
        {
            return this.Copy((TSqlType)copy);
        }

        public override Microsoft.Analytics.Types.Sql.SqlType Create(object value)
        {
            // Unboxes to TClrType, so a null value throws NullReferenceException and a value of
            // another type throws InvalidCastException.
            return this.Create((TClrType)value);
        }

        internal virtual TSqlType ChangeType(object value)
        {
            // A plain cast, left virtual for subtypes that need a real conversion.
            return (TSqlType)value;
        }
    }
}
