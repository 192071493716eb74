/*
 * Describes the SQL small integer wrapper type, named SQL.SMALLINT. It is 2 bytes wide, uses
 * SqlInt16 names for native and C++/CLI code, maps to the SQL Server type smallint and is backed
 * by System.Data.SqlTypes.SqlInt16. Parsing and printing go through the nullable short type. C#
 * text is a SqlInt16 constructor call around a short expression.
 */
using System;
using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    internal class SqlTypeInt16 : SqlScalarType<SqlInt16, Int16>
    {
        internal SqlTypeInt16()
            : base(
                new[] { "SQL.SMALLINT" },
                ScalarTypeFlags.Numeric | ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size
        {
            get
            {
                return 2;
            }
        }

        public override string CppName
        {
            get
            {
                return "ScopeSqlType::SqlType_Int16";
            }
        }

        public override string CppCLRName
        {
            get
            {
                return "Microsoft::Analytics::Types::Sql::SqlInt16^";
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
            // Takes no facets; a null array or any facet throws before the name is returned.
            this.CheckHasNoFacet(facets);
            return "smallint";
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
                return typeof(System.Data.SqlTypes.SqlInt16).FullName;
            }
        }

        public override string ToSqlLiteral(string input)
        {
            // Integer text is passed to SQL unchanged, with no quoting or conversion.
            return input;
        }

        internal override ScopeCasts DetermineCasts()
        {
            // No casts are registered for this type.
            return new ScopeCasts(this);
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.SqlInt16;
            }
        }

        public override string ToLiteral(SqlInt16 v)
        {
            if (v != null)
            {
                // Emits "new SqlInt16(" + the short type's expression for the wrapped value + ")".
                return "new " + typeof(SqlInt16).Name + "(" + ScopeTypes.Short.ToExpression(v.SqlValue.Value) + ")";
            }
            else
            {
                return Null;
            }
        }

        public override string ToExpression(SqlInt16 v)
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
            // The inherited ToString and TryParse route through this nullable short type.
            return ScopeTypes.ShortQ;
        }

        public override SqlInt16 Copy(SqlInt16 copy)
        {
            // Builds a new wrapper from the given one through the copy constructor.
            return new SqlInt16(copy);
        }

        public override SqlInt16 Create(short value)
        {
            return new SqlInt16(value);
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
