/*
 * Gathers the fourteen SQL wrapper types into one collection and resolves names to them. Lookup
 * tries an exact name first. If that fails, it scans for a single type whose faceted synonym
 * matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace ScopeRuntime
{
    // Resolves SQL-related type names to scalar types.  Implements type resolution like 'SQL.SMALLINT'
    internal class SqlTypes : ScopeTypeCollection<SqlScalarType>
    {
        protected override List<SqlScalarType> BuildTypes()
        {
            return new List<SqlScalarType>
            {
                ScopeTypes.SqlBinary,
                ScopeTypes.SqlBit,
                ScopeTypes.SqlByte,
                ScopeTypes.SqlDate,
                ScopeTypes.SqlDecimal,
                ScopeTypes.SqlDouble,
                ScopeTypes.SqlGuid,
                ScopeTypes.SqlInt16,
                ScopeTypes.SqlInt32,
                ScopeTypes.SqlInt64,
                ScopeTypes.SqlMoney,
                ScopeTypes.SqlSingle,
                ScopeTypes.SqlString,
                ScopeTypes.SqlDateTime
            };
        }

        public override SqlScalarType this[string name]
        {
            get
            {
                // A null name resolves to null without touching the index.
                if (name == null)
                {
                    return null;
                }

                SqlScalarType result;
                // Exact names are tried first, before any faceted matching.
                if (this.NameIndex.TryGetValue(name, out result))
                {
                    return result;
                }

                // Handle parsing of "faceted" types like Binary(50) and NChar(30)
                result = Types.SingleOrDefault(t => t.IsSqlType && t.IsFacetedSynonym(name));

                // SingleOrDefault gives null when nothing matches and throws
                // InvalidOperationException if two types match the same name.
                return result;
            }
        }
    }
}
