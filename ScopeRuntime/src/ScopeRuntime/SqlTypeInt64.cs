/*
 * Describes the SQL big integer wrapper type, named SQL.BIGINT, 8 bytes wide. It uses SqlInt64
 * names for native and C++/CLI code, maps to SQL Server bigint and is stored as
 * System.Data.SqlTypes.SqlInt64. Parsing and printing go through the nullable long type. C# text
 * is a SqlInt64 constructor call around a long expression.
 */
using System;
using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    internal class SqlTypeInt64 : SqlScalarType<SqlInt64, Int64>
    {
        internal SqlTypeInt64()
            : base(
                new[] { "SQL.BIGINT" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size
        {
            get
            {
                return 8;
            }
        }

        public override string CppName
        {
            get
            {
                return "ScopeSqlType::SqlType_Int64";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "Microsoft::Analytics::Types::Sql::SqlInt64^";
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
            // Facets are not allowed here; a null array or a non-empty one throws.
            this.CheckHasNoFacet(facets);
            return "bigint";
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
                return typeof(System.Data.SqlTypes.SqlInt64).FullName;
            }
        }

        public override string ToSqlLiteral(string input)
        {
            // Returns the input unchanged as the SQL literal.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            // No casts are registered.
            return new ScopeCasts(this);
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.SqlInt64;
            }
        }

        public override string ToLiteral(SqlInt64 v)
        {
            if (v != null)
            {
                // Emits "new SqlInt64(" + the long type's expression for the wrapped value + ")".
                return "new " + typeof(SqlInt64).Name + "(" + ScopeTypes.Long.ToExpression(v.SqlValue.Value) + ")";
            }
            else
            {
                return Null;
            }
        }

        public override string ToExpression(SqlInt64 v)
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
            // The inherited ToString and TryParse go through this nullable long type.
            return ScopeTypes.LongQ;
        }

        public override SqlInt64 Copy(SqlInt64 copy)
        {
            // Copy constructor; the result is a new wrapper built from the argument.
            return new SqlInt64(copy);
        }

        public override SqlInt64 Create(long value)
        {
            return new SqlInt64(value);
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
