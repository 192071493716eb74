// Example of the ScopeRuntime rows and schemas: a schema of four columns and its defaults, then a
// row changed through AsUpdatable and read back through AsReadOnly.
using System;
using Microsoft.Analytics.Types.Sql;
using ScopeRuntime;

namespace ScopeRuntimeExample
{
    /// <summary>
    /// A CLR class of the program's own, which the schema takes as a user-defined type.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// The coordinates are plain doubles with no range check.
        /// </summary>
        public double Lat { get; set; }
        public double Lon { get; set; }

        public override string ToString()
        {
            // For example, Lat 47.6 and Lon −122.3 print as "(47.6, -122.3)", in the current
            // culture's number format.
            return "(" + Lat + ", " + Lon + ")";
        }
    }

    static class Program
    {
        /// <summary>
        /// Null prints as "null". A SqlInt32 prints with its held Value, as in "SqlInt32 10",
        /// rather than through its own ToString.
        /// </summary>
        static string Show(object value)
        {
            if (value == null) return "null";
            var sql = value as SqlInt32;
            return sql != null ? "SqlInt32 " + sql.Value : value.ToString();
        }

        static void Main()
        {
            // The schema mixes a CLR int and string, a SQL type and the user-defined Location.
            var schema = new SqlSchema(new[]
            {
                new SqlColumn("id", typeof(int)),
                new SqlColumn("name", typeof(string)),
                new SqlColumn("count", typeof(SqlInt32)),
                new SqlColumn("place", typeof(Location)),
            });

            Console.WriteLine("Schema of {0} columns and their defaults:", schema.Count);
            foreach (var column in schema)
            {
                // Each default is read by column name as object, so Show gets null or a boxed
                // value.
                Console.WriteLine("  {0} {1}: {2}", column.Name, column.Type.Name, Show(schema.Defaults.Get<object>(column.Name)));
            }

            // The values follow the schema's column order, so index 3 is place.
            var row = new SqlRow(schema, new[]
            {
                new SqlValue(1),
                new SqlValue("first"),
                new SqlValue(new SqlInt32(10)),
                new SqlValue(new Location { Lat = 47.6, Lon = -122.3 }),
            });
            Console.WriteLine("Row: id {0}, name {1}, count {2}, place {3}",
                row.Get<int>("id"), row.Get<string>("name"), Show(row.Get<SqlInt32>("count")), row.Get<Location>(3));

            var updatable = row.AsUpdatable();
            updatable.Set("name", "second");
            // Index 2 is the count column, so this sets it by position where the line above sets
            // name by column name.
            updatable.Set(2, new SqlInt32(11));
            Console.WriteLine("Set name to \"second\" and count to 11 through AsUpdatable.");

            var changed = updatable.AsReadOnly();
            Console.WriteLine("AsReadOnly: id {0}, name {1}, count {2}, place {3}",
                changed.Get<int>("id"), changed.Get<string>("name"), Show(changed.Get<SqlInt32>("count")), changed.Get<Location>(3));
            // The source row is read again after the updates, so the output shows whether
            // AsUpdatable worked on a separate row.
            Console.WriteLine("The source row is unchanged: name {0}, count {1}", row.Get<string>("name"), Show(row.Get<SqlInt32>("count")));
        }
    }
}
