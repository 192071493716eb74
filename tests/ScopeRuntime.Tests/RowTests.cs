/*
 * Checks a four-column schema and rows built on it: lookups by name and index, per-type defaults,
 * and that an updatable view copies values on write. Because of that copy, the row it came from
 * and any read-only view already handed out keep their values.
 */
using System.Linq;
using Microsoft.Analytics.Types.Sql;
using ScopeRuntime;
using Xunit;

namespace ScopeRuntime.Tests
{
    public class RowTests
    {
        public class Place
        {
        }

        static SqlSchema Schema()
        {
            return new SqlSchema(new[]
            {
                new SqlColumn("id", typeof(int)),
                new SqlColumn("name", typeof(string)),
                new SqlColumn("count", typeof(SqlInt32)),
                new SqlColumn("place", typeof(Place)),
            });
        }

        [Fact]
        public void SchemaColumnsAndDefaults()
        {
            var schema = Schema();

            // IndexOf gives -1 for an unknown name rather than throwing.
            Assert.Equal(4, schema.Count);
            Assert.Equal(2, schema.IndexOf("count"));
            Assert.Equal(-1, schema.IndexOf("nope"));
            Assert.Equal(new[] { "id", "name", "count", "place" }, schema.Select(c => c.Name));
            Assert.Equal(typeof(Place), schema[3].Type);
            // Defaults are the default value per type: 0 for int and null for string, SqlInt32 and
            // the CLR class column.
            Assert.Equal(0, schema.Defaults.Get<int>("id"));
            Assert.Null(schema.Defaults.Get<string>(1));
            Assert.Null(schema.Defaults.Get<SqlInt32>("count"));
            Assert.Null(schema.Defaults.Get<Place>("place"));
        }

        [Fact]
        public void UpdatableRowCopiesOnSet()
        {
            var place = new Place();
            var row = new SqlRow(Schema(), new[] { new SqlValue(1), new SqlValue("first"), new SqlValue(new SqlInt32(10)), new SqlValue(place) });
            Assert.Equal(1, row.Get<int>(0));
            Assert.Equal("first", row.Get<string>("name"));
            // Reference values are handed back as the same object, not cloned.
            Assert.Same(place, row.Get<Place>("place"));

            var updatable = row.AsUpdatable();
            updatable.Set("name", "second");
            updatable.Set(2, new SqlInt32(11));
            Assert.Equal("second", updatable.Get<string>("name"));
            var readOnly = updatable.AsReadOnly();

            Assert.Equal("second", readOnly.Get<string>(1));
            Assert.Equal(11, readOnly.Get<SqlInt32>("count").Value);
            Assert.Same(place, readOnly.Get<Place>(3));
            // The source row still reads first and 10 after the updates.
            Assert.Equal("first", row.Get<string>("name"));
            Assert.Equal(10, row.Get<SqlInt32>("count").Value);

            // A Set after AsReadOnly copies again, so the row handed out keeps its values.
            updatable.Set("name", "third");
            Assert.Equal("second", readOnly.Get<string>("name"));
            Assert.Equal("third", updatable.AsReadOnly().Get<string>("name"));
        }
    }
}
