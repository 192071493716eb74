/*
 * Checks the registry that maps SCOPE, SQL and CLR type names to type descriptors, and what those
 * descriptors do. They parse text, format values, render C# expressions and literals, compare with
 * nulls, find common types and implicit casts, and round-trip complex values through JSON. CLR
 * classes unknown to the registry become UDT descriptors that can render only null. The last test
 * covers full C# and C++/CLI names for generic, nested and array types.
 */
using System;
using System.Collections.Generic;
using Microsoft.Analytics.Types.Sql;
using Microsoft.SCOPE.Types;
using ScopeRuntime;
using Xunit;

namespace ScopeRuntime.Tests
{
    public class TypeTests
    {
        public class Udt
        {
        }

        [Fact]
        public void ResolvesScalarNames()
        {
            // Aliases such as int and System.Int32 resolve to the same shared descriptor, and
            // lookup also works by CLR type.
            Assert.Same(ScopeTypes.Int, ScopeTypes.Supported["int"]);
            Assert.Same(ScopeTypes.IntQ, ScopeTypes.Supported["int?"]);
            Assert.Same(ScopeTypes.Int, ScopeTypes.Supported["System.Int32"]);
            Assert.Same(ScopeTypes.SqlInt32, ScopeTypes.Supported["SQL.INT"]);
            // A SQL.NVARCHAR length is accepted and dropped; an empty length or an unknown name
            // gives null instead of throwing.
            Assert.Same(ScopeTypes.SqlString, ScopeTypes.Supported["SQL.NVARCHAR(50)"]);
            Assert.Null(ScopeTypes.Supported["SQL.NVARCHAR()"]);
            Assert.Null(ScopeTypes.Supported["nosuch"]);
            Assert.Same(ScopeTypes.SqlInt32, ScopeTypes.Supported[typeof(SqlInt32)]);
        }

        [Fact]
        public void ResolvesComplexNames()
        {
            Assert.Equal(typeof(ScopeMap<int, string>), ScopeTypes.Supported["MAP<int,string>"].ClrType);
            Assert.Equal(typeof(SqlArray<ScopeMap<int, string>>), ScopeTypes.Supported["SQL.ARRAY<MAP<int,string>>"].ClrType);
            // Element types nest and may be spaced after the comma; MAP resolves to ScopeMap and
            // SQL.MAP to SqlMap.
            Assert.Equal(typeof(SqlMap<int, SqlArray<string>>), ScopeTypes.Supported["SQL.MAP<int, SQL.ARRAY<string>>"].ClrType);
            var structType = (ComplexType)ScopeTypes.Supported["STRUCT<a:int>"];
            Assert.True(structType.IsStruct);
            Assert.Equal(typeof(ScopeStruct), structType.ClrType);
            // An unknown element type or a missing type argument leaves the whole name unresolved.
            Assert.Null(ScopeTypes.Supported["MAP<int,nosuch>"]);
            Assert.Null(ScopeTypes.Supported["MAP<int>"]);
            Assert.Equal(typeof(SqlMap<int, string>), ScopeTypes.Supported[typeof(SqlMap<int, string>)].ClrType);
        }

        [Fact]
        public void ClrClassBecomesUdt()
        {
            // A class unknown to the registry becomes a UDT named by its full C# name, with dots
            // for nesting.
            var udt = typeof(Udt).AsScopeTypeOrUdt();

            Assert.True(udt.IsUdt);
            Assert.Equal("ScopeRuntime.Tests.TypeTests.Udt", udt.CSharpName);
            Assert.Null(udt.DefaultValue);
            Assert.Equal("((ScopeRuntime.Tests.TypeTests.Udt)null)", udt.ToExpression(null));
            Assert.Equal("null", udt.ToLiteral(null));
            // Only null can be rendered, as a typed null cast or the bare literal; a real instance
            // throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => udt.ToExpression(new Udt()));
            Assert.Throws<NotSupportedException>(() => udt.ToLiteral(new Udt()));
            // A UDT casts to itself but not to string.
            Assert.True(udt.Casts.CanCastTo(typeof(Udt).AsScopeTypeOrUdt()));
            Assert.False(udt.Casts.CanCastTo(ScopeTypes.String));
            // For a struct UDT the default value is default(T) rather than null.
            Assert.Equal(new KeyValuePair<int, int>(), typeof(KeyValuePair<int, int>).AsScopeTypeOrUdt().DefaultValue);
        }

        [Fact]
        public void LiteralsAndExpressions()
        {
            Assert.Equal("5", ScopeTypes.Int.ToExpression(5));
            // Negative numbers are wrapped in parentheses and carry their suffix, L for long and D
            // for double.
            Assert.Equal("(-5)", ScopeTypes.Int.ToExpression(-5));
            Assert.Equal("(-5L)", ScopeTypes.Long.ToExpression(-5L));
            Assert.Equal("(-1.5D)", ScopeTypes.Double.ToExpression(-1.5));
            // Nullable values are cast to int?, null included.
            Assert.Equal("((int?)5)", ScopeTypes.IntQ.ToExpression((int?)5));
            Assert.Equal("((int?)null)", ScopeTypes.IntQ.ToExpression((int?)null));
            // Strings become verbatim literals: quotes are doubled, backslashes stay as they are.
            Assert.Equal("@\"a\"\"b\\c\"", ScopeTypes.String.ToExpression("a\"b\\c"));
            Assert.Equal("((string)null)", ScopeTypes.String.ToExpression(null));
            Assert.Equal("'\\''", ScopeTypes.Char.ToExpression('\''));
            Assert.Equal("'\\n'", ScopeTypes.Char.ToExpression('\n'));
            // Each element is rendered as a byte cast.
            Assert.Equal("new byte[] {((byte)1), ((byte)255)}", ScopeTypes.Binary.ToExpression(new byte[] { 1, 255 }));
        }

        [Fact]
        public void SqlAndComplexLiterals()
        {
            Assert.Equal("new SqlInt32((-7))", ScopeTypes.SqlInt32.ToExpression(new SqlInt32(-7)));
            Assert.Equal("((SqlInt32)null)", ScopeTypes.SqlInt32.ToExpression((object)null));
            Assert.Equal("null", ScopeTypes.SqlInt32.ToLiteral((object)null));
            // SQL constructors carry extra state: the locale id and maximum length for SqlString,
            // the length for SqlBinary, precision and scale for SqlDecimal.
            Assert.Equal("new SqlString(@\"hi\",1033,50)", ScopeTypes.SqlString.ToExpression(new SqlString("hi", 1033, 50)));
            Assert.Equal("new SqlBinary(new byte[] {((byte)1), ((byte)2)}, 10)", ScopeTypes.SqlBinary.ToExpression(new SqlBinary(new byte[] { 1, 2 }, 10)));
            Assert.Equal("new SqlDecimal(1.5M,10,2)", ScopeTypes.SqlDecimal.ToExpression(new SqlDecimal(1.5m, 10, 2)));

            var map = ScopeTypes.Supported["MAP<int,string>"];
            // Complex types name the constructed type with full CLR names but write the
            // initializer with C# keywords, and elements reuse scalar rendering.
            Assert.Equal("new Microsoft.SCOPE.Types.ScopeMap<System.Int32, System.String>(new Dictionary<int,string>{{1, @\"a\"}})",
                map.ToExpression(new ScopeMap<int, string>(new Dictionary<int, string> { { 1, "a" } })));
            Assert.Equal("null", map.ToLiteral(null));
            Assert.Equal("new Microsoft.Analytics.Types.Sql.SqlArray<System.Int32>(new int[]{1, (-2)})",
                ScopeTypes.Supported["SQL.ARRAY<int>"].ToExpression(new SqlArray<int>(new[] { 1, -2 })));
            Assert.Equal("new Microsoft.SCOPE.Types.ScopeStruct(new Dictionary<string,object>{{@\"a\", 1}, {@\"b\", @\"q\"}})",
                ScopeTypes.Supported["STRUCT<a int, b string>"].ToExpression(new ScopeStruct(new Dictionary<string, object> { { "a", 1 }, { "b", "q" } })));
        }

        /// <summary>
        /// Formatting writes bool in lower case, dates in ISO 8601 round-trip form with seven
        /// fraction digits, and bytes as upper-case hex; SQL.INT and SqlBit are both accepted
        /// names.
        /// </summary>
        [Theory]
        [InlineData("int", "12", "12")]
        [InlineData("int?", "-3", "-3")]
        [InlineData("double", "-1.5", "-1.5")]
        [InlineData("bool", "TRUE", "true")]
        [InlineData("char", "x", "x")]
        [InlineData("DateTime", "2020-01-02 03:04:05", "2020-01-02T03:04:05.0000000")]
        [InlineData("Guid", "00000000-0000-0000-0000-000000000001", "00000000-0000-0000-0000-000000000001")]
        [InlineData("byte[]", "01FF", "01FF")]
        [InlineData("SQL.INT", "12", "12")]
        [InlineData("SqlBit", "false", "false")]
        [InlineData("SqlDouble", "0.25", "0.25")]
        [InlineData("SqlDateTime", "2020-01-02 03:04:05", "2020-01-02T03:04:05.0000000")]
        [InlineData("SqlGuid", "00000000-0000-0000-0000-000000000001", "00000000-0000-0000-0000-000000000001")]
        public void ParseAndFormat(string typeName, string text, string formatted)
        {
            var type = (ScalarType)ScopeTypes.Supported[typeName];

            object value;
            Assert.True(type.TryParse(text, out value));
            // Nullable types parse to their underlying value type, while SQL types parse to the
            // SQL type itself.
            Assert.IsType(type.IsSqlType ? type.ClrType : Nullable.GetUnderlyingType(type.ClrType) ?? type.ClrType, value);
            Assert.Equal(formatted, type.ToString(value));
        }

        [Fact]
        public void BadInputAndNullFormatting()
        {
            object value;
            Assert.False(ScopeTypes.Int.TryParse("x", out value));
            // A failed parse sets the out value to null.
            Assert.Null(value);
            Assert.False(ScopeTypes.SqlInt32.TryParse("x", out value));
            Assert.Null(value);
            Assert.False(ScopeTypes.SqlDate.TryParse("not a date", out value));
            // Formatting a null SQL value gives null, and SqlString formats as its bare text.
            Assert.Null(ScopeTypes.SqlInt32.ToString(null));
            Assert.Equal("hi", ScopeTypes.SqlString.ToString(new SqlString("hi", 1033, 50)));
        }

        [Fact]
        public void CompareWithNulls()
        {
            // Null sorts after every value, for nullable types, SQL types and reference types such
            // as string.
            Assert.Equal(1, ScopeTypes.IntQ.Compare(null, 1));
            Assert.Equal(-1, ScopeTypes.IntQ.Compare(1, null));
            Assert.Equal(0, ScopeTypes.IntQ.Compare(null, null));
            Assert.Equal(1, ScopeTypes.String.Compare(null, "a"));
            Assert.Equal(1, ScopeTypes.SqlInt32.Compare(null, new SqlInt32(1)));
            Assert.Equal(-1, ScopeTypes.SqlInt32.Compare(new SqlInt32(1), null));
            Assert.True(ScopeTypes.SqlInt32.Compare(new SqlInt32(2), new SqlInt32(10)) < 0);
            // SqlBinary compares bytes first: 2 beats 1 0 despite being shorter, while 1 sorts
            // before 1 0 as its prefix.
            Assert.True(ScopeTypes.SqlBinary.Compare(new SqlBinary(new byte[] { 2 }, 1), new SqlBinary(new byte[] { 1, 0 }, 2)) > 0);
            Assert.True(ScopeTypes.SqlBinary.Compare(new SqlBinary(new byte[] { 1 }, 1), new SqlBinary(new byte[] { 1, 0 }, 2)) < 0);
        }

        [Fact]
        public void CommonTypeAndImplicitCast()
        {
            Assert.Same(ScopeTypes.Long, ScopeCasts.CommonType(ScopeTypes.Int, ScopeTypes.Long));
            Assert.Same(ScopeTypes.IntQ, ScopeCasts.CommonType(ScopeTypes.Int, ScopeTypes.IntQ));
            // int and uint meet at long, which holds both ranges; int and string have no common
            // type.
            Assert.Same(ScopeTypes.Long, ScopeCasts.CommonType(ScopeTypes.Int, ScopeTypes.UInt));
            Assert.Null(ScopeCasts.CommonType(ScopeTypes.Int, ScopeTypes.String));
            // Implicit casts only widen, and a UDT casts implicitly to object but not back.
            Assert.True(ScopeCasts.ImplicitCast(ScopeTypes.Int, ScopeTypes.Long));
            Assert.False(ScopeCasts.ImplicitCast(ScopeTypes.Long, ScopeTypes.Int));
            Assert.True(ScopeCasts.ImplicitCast(typeof(Udt).AsScopeTypeOrUdt(), typeof(object).AsScopeTypeOrUdt()));
            Assert.False(ScopeCasts.ImplicitCast(typeof(object).AsScopeTypeOrUdt(), typeof(Udt).AsScopeTypeOrUdt()));
        }

        [Fact]
        public void JsonRoundTrip()
        {
            var mapType = (ComplexType)ScopeTypes.Supported["MAP<int,string>"];
            var map = new ScopeMap<int, string>(new Dictionary<int, string> { { 1, "a" }, { 2, "b" } });
            string json = mapType.ToJson(map);
            // A map serializes as an array with one Key/Value object per entry.
            Assert.Equal("[{\"Key\":1,\"Value\":\"a\"},{\"Key\":2,\"Value\":\"b\"}]", json);
            Assert.Equal(map, (ScopeMap<int, string>)mapType.FromJson(json));

            var arrayType = (ComplexType)ScopeTypes.Supported["SQL.ARRAY<MAP<int,string>>"];
            var array = new SqlArray<ScopeMap<int, string>>(new[] { map, new ScopeMap<int, string>(new Dictionary<int, string> { { 3, "c" } }) });
            // Nested complex values survive ToJson then FromJson with equal contents.
            var back = (SqlArray<ScopeMap<int, string>>)arrayType.FromJson(arrayType.ToJson(array));
            Assert.Equal(array, back);
        }

        [Fact]
        public void CSharpAndCppNames()
        {
            // Generic arguments print as full names, a type nested in a generic follows its closed
            // outer type, and arrays keep C# order, so int[,][] is a two-dimensional array of
            // int[].
            Assert.Equal("System.Collections.Generic.Dictionary<System.String, System.Collections.Generic.List<System.Int32>>",
                TypeNames.GetFullCSharpName(typeof(Dictionary<string, List<int>>)));
            Assert.Equal("System.Collections.Generic.Dictionary<System.Int32, System.String>.KeyCollection",
                TypeNames.GetFullCSharpName(typeof(Dictionary<int, string>.KeyCollection)));
            Assert.Equal("System.Int32[,][]", TypeNames.GetFullCSharpName(typeof(int[,][])));

            // In C++/CLI names reference types gain a ^ handle and value types do not; arrays
            // become cli::array of element and rank, so int[][,] is a one-dimensional array of
            // two-dimensional arrays.
            Assert.Equal("System::Collections::Generic::Dictionary<System::String^, System::Collections::Generic::List<System::Int32>^>^",
                new ClrTypeInfo(typeof(Dictionary<string, List<int>>)).FullCppClrName);
            Assert.Equal("System::Collections::Generic::Dictionary<System::Int32, System::String^>::KeyCollection^",
                new ClrTypeInfo(typeof(Dictionary<int, string>.KeyCollection)).FullCppClrName);
            Assert.Equal("cli::array<cli::array<System::Int32, 2>^, 1>^", new ClrTypeInfo(typeof(int[][,])).FullCppClrName);
            Assert.Equal("cli::array<System::Collections::Generic::List<System::String^>^, 1>^", new ClrTypeInfo(typeof(List<string>[])).FullCppClrName);
        }
    }
}
