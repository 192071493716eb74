/*
 * Describes the SQL integer wrapper type, named SQL.INT, as a 4-byte type. It names SqlInt32 for
 * native and C++/CLI code, maps to SQL Server int and is backed by System.Data.SqlTypes.SqlInt32.
 * Text conversion runs through the nullable int type. Generated C# wraps an int expression in a
 * SqlInt32 constructor call.
 */
using System;
using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    internal class SqlTypeInt32 : SqlScalarType<SqlInt32, Int32>
    {
        internal SqlTypeInt32()
            : base(
                new[] { "SQL.INT" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size
        {
            get
            {
                return 4;
            }
        }

        public override string CppName
        {
            get
            {
                return "ScopeSqlType::SqlType_Int32";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "Microsoft::Analytics::Types::Sql::SqlInt32^";
            }
        }

        internal override bool IsUnsigned
        {
            get
            {
                return false;
            }
        }

        public override string GetSqlServerBackendType(params string[] facets)
        {
            // Only an empty facet list is accepted; null or any facet throws.
            this.CheckHasNoFacet(facets);
            return "int";
        }

        public override bool IsNativeReady
        {
            get
            {
                return true;
            }
        }

        public override string BackingStoreType
        {
            get
            {
                return typeof(System.Data.SqlTypes.SqlInt32).FullName;
            }
        }

        public override string ToSqlLiteral(string input)
        {
            // The input text becomes the SQL literal as-is.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            // An empty cast set: no casts are registered.
            return new ScopeCasts(this);
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.SqlInt32;
            }
        }

        public override string ToLiteral(SqlInt32 v)
        {
            if (v != null)
            {
                // Emits "new SqlInt32(" + the int type's expression for the wrapped value + ")".
                return "new " + typeof(SqlInt32).Name + "(" + ScopeTypes.Int.ToExpression(v.SqlValue.Value) + ")";
            }
            else
            {
                return Null;
            }
        }

        public override string ToExpression(SqlInt32 v)
        {
            if (v == null)
            {
                return ToTypedLiteral(null);
            }
            else
            {
                return ToLiteral(v);
            }
        }

        public override ScalarType ToCSharpType()
        {
            // The inherited ToString and TryParse use this nullable int type to format and parse
            // the wrapped value.
            return ScopeTypes.IntQ;
        }

        public override SqlInt32 Copy(SqlInt32 copy)
        {
            // Returns a fresh wrapper copied from the argument.
            return new SqlInt32(copy);
        }

        public override SqlInt32 Create(int value)
        {
            return new SqlInt32(value);
        }

        public override bool IsMDFRemotable
        {
            get
            {
                return true;
            }
        }  // used in bypass blocks, so Calculator retrieval needs to be possible
    }
}
