using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Analytics.Interfaces;
using Microsoft.Analytics.Types.Sql;

namespace ScopeRuntime
{
    /// <summary>
    /// Represents a reference to a value in a SQL rowset. Allows for reading the value in different ways.
    /// </summary>
    public class SqlRow : IRow
    {
        private ISchema schema;
        private SqlValue[] values;

        /// <summary>
        /// Constructs a SQL rowset with the given schema and values.
        /// </summary>
        /// <param name="schema"> Columns in the rowset.</param>
        /// <param name="values"> Values in the rowset.</param>
        public SqlRow(ISchema schema, SqlValue[] values)
        {
            this.schema = schema;
            this.values = values;
        }

        /// <summary>
        /// SQL schema of this row.
        /// </summary>
        public override ISchema Schema
        {
            get
            {
                return this.schema;
            }
        }

        /// <summary>
        /// Retrieves the value using the index.
        /// </summary>
        /// <param name="index">Index of the value to retrieve</param>
        public override T Get<T>(int index)
        {
            return (T)this.values[index].Value;
        }

        /// <summary>
        /// Retrieves the value using the column name.
        /// </summary>
        /// <param name="column"> Name of the column whose value to retrieve.</param>
        public override T Get<T>(string column)
        {
            return this.Get<T>(this.schema.IndexOf(column));
        }

        /// <summary>
        /// Returns an updatable row referencing this row.
        /// </summary>
        public override IUpdatableRow AsUpdatable()
        {
            return new SqlUpdatableRow(this);
        }
    }

    /// <summary>
    /// Wrapper type for a SQL value.
    /// </summary>
    public struct SqlValue
    {
        /// <summary>
        /// SQL Value.
        /// </summary>
        public object Value;
        /// <summary>
        /// Constructor for the SQL value.
        /// </summary>
        /// <param name="v">SQL Value to wrap.</param>
        public SqlValue(object v) { this.Value = v; }
    }
    /// <summary>
    /// Represents an updatable row in a SQL rowset.
    /// </summary>
    public class SqlUpdatableRow : IUpdatableRow
    {
        private IRow row;
        private bool byref;
        private SqlValue[] changed;

        /// <summary>
        /// Constructs a SQL updatable rowset using the given IRow. Values can
        /// be updated by reference using this method.
        /// </summary>
        /// <param name="row"> Row to update.</param>
        public SqlUpdatableRow(IRow row)
        {
            this.row = row;
            this.byref = true;
        }

        /// <summary>
        /// Set a value in the row using the column name.
        /// </summary>
        /// <param name="column"> Name of the column to set.</param>
        /// <param name="value"> Value to set the column to.</param>
        public override void Set<T>(string column, T value)
        {
            this.Set<T>(this.Schema.IndexOf(column), value);
        }

        /// <summary>
        /// Set a value in the row using the column index.
        /// </summary>
        /// <param name="index"> Index of the column to set.</param>
        /// <param name="value"> Value to set the column to.</param>
        public override void Set<T>(int index, T value)
        {
            this.ValidateType<T>(index, value);
            if (this.byref)
            {
                // Copy over all the values to the new array
                this.changed = this.CopyValues();
                this.row = new SqlRow(this.row.Schema, this.changed);
                this.byref = false;
            }
            this.changed[index].Value = value;
        }

        /// <summary>
        /// SQL schema of this row.
        /// </summary>
        public override ISchema Schema
        {
            get
            {
                return this.row.Schema;
            }
        }

        /// <summary>
        /// Retrieves the value using the index.
        /// </summary>
        /// <param name="index">Index of the value to retrieve</param>
        public override T Get<T>(int index)
        {
            return this.row.Get<T>(index);
        }

        /// <summary>
        /// Retrieves the value using the column name.
        /// </summary>
        /// <param name="column"> Name of the column whose value to retrieve.</param>
        public override T Get<T>(string column)
        {
            return this.row.Get<T>(column);
        }

        /// <summary>
        /// Creates a readonly row referencing this row from the beginning of
        /// the record until the updatable row is modified.
        /// </summary>
        public override IRow AsReadOnly()
        {
            this.byref = true;
            return this.row;
        }

        private void ValidateType<T>(int index, T value)
        {
        }
        /// <summary>
        /// Copy all the values into a separate safe buffer.
        /// </summary>
        /// <returns>The array of copied of values</returns>
        private SqlValue[] CopyValues()
        {
            SqlValue[] buf = new SqlValue[this.Schema.Count];
            if (this.changed != null)
            {
                Array.Copy(this.changed, buf, buf.Length);
            }
            else
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    buf[i].Value = this.row.Get<object>(i);
                }
            }
            return buf;
        }
    }

    /// <summary>
    /// Represents the definition of a row or a structure in SQL.
    /// </summary>
    public class SqlSchema : ISchema
    {
        private Dictionary<string, int> indices;
        private List<SqlColumn> columns;
        private IRow defaults;

        /// <summary>
        /// Constructs a SQL schema using the list of columns.
        /// </summary>
        public SqlSchema(IEnumerable<SqlColumn> columns)
        {
            this.columns = columns.ToList();
            this.indices = null;
            this.defaults = null;
        }

        /// <summary>
        /// Count of columns in this schema.
        /// </summary>
        public override int Count { get { return this.columns.Count; } }


        /// <summary>
        /// Returns the index of a given column by the name. Returns -1
        /// if the column does not exist in the schema.
        /// </summary>
        /// <param name="column">Name of the  column whose index is being looked up</param>
        public override int IndexOf(string column)
        {
            int ix = 0;
            //
            // First, initialize the cache for fast lookups if it was not done so
            //
            if (this.indices == null)
            {
                this.indices = this.columns.ToDictionary(c => c.Name, c => ix++);
            }

            // Now check the cache
            if (!this.indices.TryGetValue(column, out ix))
            {
                return -1;
            }
            return ix;
        }

        /// <summary>
        /// Retrieves the column at a given index. If the index
        /// is outside the bounds of the count of columns, throws.
        /// </summary>
        /// <param name="index">Index of the column to return</param>
        public override IColumn this[int index] { get { return this.columns[index]; } }

        /// <summary>
        /// Constructs a row with the default values of the schema.
        /// </summary>
        public override IRow Defaults
        {
            get
            {
                if (this.defaults == null)
                {
                    SqlValue[] values = new SqlValue[this.Count];
                    for (int i = 0; i < this.Count; i++)
                    {
                        values[i].Value = columns[i].ScopeType.DefaultValue;
                    }
                    this.defaults = new SqlRow(this, values);
                }
                return this.defaults;
            }
        }

        /// <summary>
        /// IEnumerable over the list of columns in this row
        /// </summary>
        /// <returns>Enumerator of columns in the row schema</returns>
        public override IEnumerator<IColumn> GetEnumerator()
        {
            return this.columns.GetEnumerator();
        }
    }
    /// <summary>
    /// Represents a column in a SQL schema.
    /// </summary>
    public class SqlColumn : IColumn
    {
        private readonly string name;

        /// <summary>
        /// The Scope type corresponding to this column.
        /// </summary>
        internal ScopeType ScopeType { get; private set; }

        internal SqlColumn(string name, ScopeType type)
        {
            this.name = name;
            this.ScopeType = type;
        }

        /// <summary>
        /// Constructs a SQL column.
        /// </summary>
        /// <param name="name"> Name of the column.</param>
        /// <param name="type"> .NET type of the column.</param>
        public SqlColumn(string name, Type type)
            : this(name, type.AsScopeTypeOrUdt())
        {
        }

        /// <summary>
        /// Name of the column.
        /// </summary>
        public override string Name { get { return this.name; } }

        /// <summary>
        /// Type of the column.
        /// </summary>
        public override Type Type { get { return this.ScopeType.ClrType; } }

        /// <summary>
        /// Default value of the column.
        /// </summary>
        public override object DefaultValue { get { return this.ScopeType.DefaultValue; } }
    }


    internal class ComplexTypes : ScopeTypeCollection<ComplexType>
    {
        public ComplexTypes() { }

        protected override List<ComplexType> BuildTypes()
        {
            return new List<ComplexType>()
            {
                new SqlTypeStruct(),
                new ScopeTypeStruct(),
                new SqlTypeColumnSet()
            };
        }

        // Lazy initialization of complex types

        /// <summary>
        /// Given a .NET CLR type, returns a complex type object for it
        /// </summary>
        public override ComplexType this[Type clrtype]
        {
            get
            {
                ComplexType t = null;
                if (clrtype != null && !TypeIndex.TryGetValue(clrtype, out t))
                {
                    Type result;
                    if (clrtype.Name == typeof(Microsoft.Analytics.Types.Sql.SqlMap<,>).Name) result = typeof(SqlTypeMap<,>);
                    else if (clrtype.Name == typeof(Microsoft.Analytics.Types.Sql.SqlArray<>).Name) result = typeof(SqlTypeArray<>);
                    else if (clrtype.Name == typeof(Microsoft.SCOPE.Types.ScopeMap<,>).Name) result = typeof(ScopeTypeMap<,>);
                    else if (clrtype.Name == typeof(Microsoft.SCOPE.Types.ScopeArray<>).Name) result = typeof(ScopeTypeArray<>);
                    else return null;
                    t = (ComplexType)Activator.CreateInstance(result.MakeGenericType(clrtype.GetGenericArguments()),
                                                                  true);
                }
                return t;
            }
        }


        /// <summary>
        /// Given a type-name (e.g. MAP&lt;int,string&gt;), returns the complex type object for it
        /// </summary>
        public override ComplexType this[string name]
        {
            get
            {
                ComplexType t = null;
                if (name != null && !NameIndex.TryGetValue(name, out t))
                {
                    t = this.Parse(name);
                }
                return t;
            }
        }

        /// <summary>
        /// Parses the given typename, returning the complex type object if possible
        /// Supports strongly-typed MAP, ARRAY, STRUCT declarations, returns null 
        /// if not recognized.
        /// </summary>
        /// <param name="name">Name of the type to parse</param>
        /// <returns>Complex type if parse successful, null otherwise</returns>
        internal virtual ComplexType Parse(string name)
        {
            if (name.StartsWith("SQL.MAP<") || name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlMap).Name + "<") ||
                name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlMap).FullName + "<"))
            {
                return ComplexTypes.Create(typeof(SqlTypeMap<,>), 2, ParseMapArguments(name));
            }
            else if (name.StartsWith("SQL.ARRAY<") || name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlArray).Name + "<") ||
                     name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlArray).FullName + "<"))
            {
                return ComplexTypes.Create(typeof(SqlTypeArray<>), 1, ParseArrayArgument(name));
            }
            else if (name.StartsWith("SQL.STRUCT<") || name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlStruct).Name + "<") ||
                     name.StartsWith(typeof(Microsoft.Analytics.Types.Sql.SqlStruct).FullName + "<"))
            {
                return new SqlTypeStruct(ParseArrayArgument(name), null);
            }
            else if (name.StartsWith("MAP<") || name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeMap).Name + "<") ||
                     name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeMap).FullName + "<"))
            {
                return ComplexTypes.Create(typeof(ScopeTypeMap<,>), 2, ParseMapArguments(name));
            }
            else if (name.StartsWith("ARRAY<") || name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeArray).Name + "<") ||
                     name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeArray).FullName + "<"))
            {
                return ComplexTypes.Create(typeof(ScopeTypeArray<>), 1, ParseArrayArgument(name));
            }
            else if (name.StartsWith("STRUCT<") || name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeStruct).Name + "<") ||
                     name.StartsWith(typeof(Microsoft.SCOPE.Types.ScopeStruct).FullName + "<"))
            {
                return new ScopeTypeStruct(ParseArrayArgument(name), null);
            }
            else return null;
        }
        #region Utilities

        protected static string ParseArrayArgument(string name)
        {
            var startIdx = name.IndexOf('<') + 1;
            // Length of the text between '<' and the closing '>' at the end
            var len = name.TrimEnd().Length - startIdx - 1;
            return name.Substring(startIdx, len > 0 ? len : 0);
        }

        protected static string[] ParseMapArguments(string name)
        {
            var text = ParseArrayArgument(name);
            int comma = ParseMapSeparator(text);
            var key = comma < 0 ? null : text.Substring(0, comma).Trim();
            var value = comma < 0 ? null : text.Substring(comma + 1).Trim();
            return new[] { key, value };
        }

        /// <summary>
        /// Finds the top-level comma separating key and value of a MAP argument
        /// </summary>
        private static int ParseMapSeparator(string text)
        {
            int i = 0;
            int nest = 0;
            for (; i < text.Length; i++)
            {
                char c = text[i];
                nest += c == '<' ? 1 : 0;
                nest -= c == '>' ? 1 : 0;
                if (nest == 0 && c == ',') return i;
            }
            return -1;
        }
        #endregion
        internal static ComplexType Create(Type complexType, int expected, params string[] genericargs)
        {
            if (genericargs.Length == expected)
            {

                var typeargs = genericargs.Select(a => ScopeTypes.Supported[a?.Trim()]).ToArray();
                if (typeargs.All(t => t != null))
                {
                    return ComplexTypes.Create(complexType, typeargs);
                }
            }
            return null;
        }

        static private ComplexType Create(Type complexType, ScopeType[] genericargs)
        {
            var type = complexType.MakeGenericType(genericargs.Select(t => t.ClrType).ToArray());
            return (ComplexType)Activator.CreateInstance(type, System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.CreateInstance,
                null,
                genericargs,
                null);
        }
    }

    internal abstract class ComplexType : ScopeType
    {

        // Enumeration of element types, if applicable
        public abstract IEnumerable<ScopeType> Elements { get; }

        /// <summary>
        /// Evaluate the expression-string corresponding to a given value for this type
        /// </summary>
        public override string ToLiteral(object v)
        {
            return v == null ? Null : ToExpression(v);
        }
        public virtual string ToJson(object v)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            return jss.Serialize(v);
        }

        public virtual object FromJson(string token)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            var objArray = (object[])jss.DeserializeObject(token);
            return FromJsonObj(objArray);
        }

        public abstract object FromJsonObj(object[] objs);

        internal ComplexType(string csharpname, string fullcsharpname, params string[] synonyms)
            : base(csharpname, fullcsharpname, synonyms)
        { }

        public override bool IsComplex { get { return true; } }

        public override bool IsValueType { get { return false; } }

        public override string AssemblyName { get { return this.ClrType.Assembly.FullName; } }

        public override bool IsRemotable { get { return false; } }

        /// <summary>
        /// True iff this type is a legacy type (not yet supported by database tables/views)
        /// </summary>
        internal virtual bool IsLegacy { get { return false; } }

        // These overriders are used by database, to be general
        public virtual bool IsMap { get { return false; } }
        public virtual bool IsArray { get { return false; } }
        public virtual bool IsStruct { get { return false; } } // includes ColumnSets

        public override int Size { get { return -1; } }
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
            return  null;
        }
        /// <summary>
        /// Determine potential casts from a given scope type to this type
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this) { { this, null } };
        }

        public override object DefaultValue
        {
            get { return null; }
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Unknown; } } // To be overridden in derived classes
    }

    /// <summary>
    /// Define a complex type. This class implements the parts of ScopeType that we can compute
    /// directly without complex handling.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal abstract class ComplexType<T> : ComplexType
    {
        internal ComplexType(params string[] synonyms)
            : base(TypeNames.GetFullCSharpName(typeof(T)), null, synonyms)  // Get the class name for this type.
        { }
        public override Type ClrType { get { return typeof(T); } }

        public override string ToExpression(object v)
        {
            return this.ToExpression((T)v);
        }

        public abstract string ToExpression(T v);
    }

    /// <summary>
    /// Define a complex Map type
    /// </summary>
    /// <typeparam name="K">.NET CLR type Corresponding to the complex Key type </typeparam>
    /// <typeparam name="V">.NET CLR type Corresponding to the complex Value type</typeparam>
    /// <typeparam name="ClrT">.NET CLR map type. Any implementation need not be a Dictionary<> or derived from IDictionary</typeparam>
    internal abstract class ComplexTypeMap<K, V, ClrT> : ComplexType<ClrT>
        where ClrT : IEnumerable<KeyValuePair<K, V>>
    {
        abstract internal ClrT Create(IDictionary<K, V> values);

        // Scope equivalent of K
        protected ScopeType KeyType { get; private set; }

        // Scope equivalent of V
        protected ScopeType ValueType { get; private set; }

        internal ComplexTypeMap(ScopeType k, ScopeType v)
            : base()
        {
            KeyType = k ?? ScopeTypes.Supported[typeof(K)];
            ValueType = v ?? ScopeTypes.Supported[typeof(V)];
        }
        public override bool IsMap { get { return true; } }

        /// <summary>
        /// Elements inside a map type (KeyValuePair, i.e. "pairs")
        /// </summary>
        public override IEnumerable<ScopeType> Elements
        {
            get
            {
                yield return KeyType;
                yield return ValueType;
            }
        }

        /// <summary>
        /// Get a ScopeType of the KeyValuePair associated with the element inside the Map type
        /// </summary>
        public override ScopeType GetElementType()
        {
            return typeof(KeyValuePair<K, V>).AsScopeUdt();
        }

        public override string ToExpression(ClrT map)
        {
            if (map == null) return ToTypedLiteral(map);
            if (KeyType == null || ValueType == null) throw new NotSupportedException();
            var term = from d in map
                       select ("{" + KeyType.ToExpression(d.Key) + ", " + ValueType.ToExpression(d.Value) + "}");
            return string.Format("new {0}(new Dictionary<{1},{2}>{{{3}}})", CSharpName,
                                                                             KeyType.CSharpName,
                                                                             ValueType.CSharpName,
                                                                             string.Join(", ", term));
        }

        public override object FromJsonObj(object[] objs)
        {
            if (objs == null)
            {
                return null;
            }
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();

            var dictionary = new Dictionary<K, V>();
            foreach (Dictionary<string, object> obj in objs)
            {
                var k = obj["Key"];
                var v = obj["Value"];
                K key = jss.ConvertToType<K>(k);
                V value;

                if (!ValueType.IsComplex)
                {
                    value = jss.ConvertToType<V>(v);
                }
                else
                {
                    var vals = (object[])v;
                    value = (V)((ComplexType)ValueType).FromJsonObj(vals);
                }
                dictionary.Add(key, value);
            }
            return Create(dictionary);

        }

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Map; } }
        public override bool IsSupportedInColumnstore()
        {
            return true;
        }
    }

    /// <summary>
    /// Define a complex Map type
    /// </summary>
    /// <typeparam name="K">.NET CLR type Corresponding to the complex Key type </typeparam>
    /// <typeparam name="V">.NET CLR type Corresponding to the complex Value type</typeparam>
    internal class SqlTypeMap<K, V> : ComplexTypeMap<K, V, Microsoft.Analytics.Types.Sql.SqlMap<K, V>>
    {
        internal SqlTypeMap() : this(null, null) { }
        internal SqlTypeMap(ScopeType key, ScopeType value) : base(key, value) { }

        internal override Microsoft.Analytics.Types.Sql.SqlMap<K, V> Create(IDictionary<K, V> values)
        {
            return new Microsoft.Analytics.Types.Sql.SqlMap<K, V>(values);
        }

        public override string CppName { get { return string.Format("ScopeMapNative<{0},{1}>", KeyType.CppName, ValueType.CppName); } }
        public override string CppCLRName { get { return string.Format("Microsoft::Analytics::Types::Sql::SqlMap<{0},{1}>^", KeyType.CppCLRName, ValueType.CppCLRName); } }
        public override bool IsMDFRemotable { get { return false; } }
    }

    /// <summary>
    /// Define a complex Array type
    /// </summary>
    /// <typeparam name="T">.NET CLR type Corresponding to the complex element type</typeparam>
    /// <typeparam name="ClrT">.NET CLR type of the array Any implementation need not derive List, is just enumerable</typeparam>
    internal abstract class ComplexTypeArray<T, ClrT> : ComplexType<ClrT>
        where ClrT : IEnumerable<T>
    {
        // Must be overridden
        abstract internal ClrT Create(IEnumerable<T> values);

        // Scope equivalent of T
        protected ScopeType ElementType { get; private set; }

        internal ComplexTypeArray(ScopeType t)
            : base()
        {
            ElementType = t ?? ScopeTypes.Supported[typeof(T)];
        }

        public override bool IsArray { get { return true; } }

        /// <summary>
        /// Elements inside the array type (T)
        /// </summary>
        public override IEnumerable<ScopeType> Elements
        {
            get
            {
                yield return ElementType;
            }
        }

        /// <summary>
        /// Get the ScopeType of the T inside the array type
        /// </summary>
        public override ScopeType GetElementType()
        {
            return ElementType;
        }

        public override string ToExpression(ClrT array)
        {
            if (array == null) return ToTypedLiteral(array);
            if (ElementType == null) throw new NotSupportedException();
            var ie = from e in array select ElementType.ToExpression(e);
            return string.Format("new {0}(new {1}[]{{{2}}})", CSharpName, ElementType.CSharpName, string.Join(", ", ie));
        }

        public override object FromJsonObj(object[] objs)
        {
            if (objs == null)
            {
                return null;
            }
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            var list = new List<T>();
            foreach (var obj in objs)
            {
                T value;
                if (!ElementType.IsComplex)
                {
                    value = jss.ConvertToType<T>(obj);
                }
                else
                {
                    var vals = (object[])obj;
                    value = (T)((ComplexType)ElementType).FromJsonObj(vals);
                }
                list.Add(value);
            }
            return Create(list);

        }

        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Array; } }
        public override bool IsSupportedInColumnstore()
        {
            return true;
        }
    }

    /// <summary>
    /// Define a complex Array type
    /// </summary>
    /// <typeparam name="T">.NET CLR type Corresponding to the complex element type</typeparam>
    internal class SqlTypeArray<T> : ComplexTypeArray<T, Microsoft.Analytics.Types.Sql.SqlArray<T>>
    {
        internal SqlTypeArray() : this(null) { }
        internal SqlTypeArray(ScopeType value) : base(value) { }
        internal override Microsoft.Analytics.Types.Sql.SqlArray<T> Create(IEnumerable<T> values)
        {
            return new Microsoft.Analytics.Types.Sql.SqlArray<T>(values);
        }

        public override string CppName { get { return string.Format("ScopeArrayNative<{0}>", ElementType.CppName); } }
        public override string CppCLRName { get { return string.Format("Microsoft::Analytics::Types::Sql::SqlArray<{0}>^", ElementType.CppCLRName); } }
        public override bool IsMDFRemotable { get { return false; } }
    }

    /// <summary>
    /// Base class for all structural complex types
    /// </summary>
    internal abstract class ComplexTypeStructural : ComplexType
    {

        private SqlSchema schema;

        internal abstract ComplexTypeStructural Create(string ddlName, SqlSchema schema);

        /// <summary>
        /// True iff this type is a anonymous - inferred from a query rather than declared
        /// </summary>
        internal bool IsAnonymous { get; private set; }

        internal ComplexTypeStructural(string csharpname, string nameForDiagnostic, string clrName, string ddlName, SqlSchema schema)
            : base(csharpname, null, nameForDiagnostic, clrName)
        {
            this.DdlName = ddlName;
            this.schema = schema;
            this.IsAnonymous = string.IsNullOrEmpty(ddlName);  // Anonymous type if ddl name is empty
            this.NameForDiagnostic = nameForDiagnostic;
        }

        // For SqlColumnSets, field contains their schema, typically. For structs, these are their fields.
        public ISchema Fields
        {
            get
            {
                if (this.schema == null)
                {
                    return schema = new SqlSchema(Enumerable.Empty<SqlColumn>());   // Ensure lazy initialization only if needed
                }
                return this.schema;
            }
        }

        internal SqlColumn TryResolve(string fieldname)
        {
            // Columns from our schema
            var index = this.schema != null ? this.schema.IndexOf(fieldname) : -1;
            if (index < 0) return null;
            return (SqlColumn)this.schema[index];
        }

        public override IEnumerable<ScopeType> Elements { get { yield break; } }  // Deliberately empty

        public override ScopeType GetElementType()
        {
            return null;
        }
        public override string CppName { get { return null; } }

        public override object FromJsonObj(object[] objs)
        {
            throw new NotSupportedException();
        }

        // Diagnostic name for User. COLUMNSET, MAP and ARRAY when registered as types, or STRUCT for struct itself.
        internal string NameForDiagnostic { get; private set; }
    }
    /// <summary>
    /// Base class for all complex struct types.
    /// </summary>
    internal abstract class ComplexTypeStruct : ComplexTypeStructural
    {
        internal ComplexTypeStruct(string csharpname, string nameForDiagnostic, string clrName, string ddlName, SqlSchema schema)
            : base(csharpname, nameForDiagnostic, clrName, ddlName, schema)
        { }
        public override bool IsStruct { get { return true; } }
    }

    /// <summary>
    /// Class corresponding to complex Structs, used for SqlStruct and ScopeStruct types
    /// </summary>
    /// <typeparam name="T"> CLR representation of the StructType (IEnumerable key/value pairs)</typeparam>
    internal abstract class ComplexTypeStruct<T> : ComplexTypeStruct where T : IEnumerable<KeyValuePair<string, object>>
    {
        internal ComplexTypeStruct(string nameForDiagnostic, string clrName, string ddlName, SqlSchema schema)
            : base(TypeNames.GetFullCSharpName(typeof(T)), nameForDiagnostic, clrName, ddlName, schema)
        { }

        public override Type ClrType { get { return typeof(T); } }

        public override string ToExpression(object v)
        {
            return this.ToExpression((T)v);
        }

        public virtual string ToExpression(T s)
        {
            if (s == null) return ToTypedLiteral(s);
            var dlist = new List<string>();
            foreach (var d in s)
            {
                var key = d.Key;
                var value = d.Value;
                var valueType = value != null ? value.GetType() : typeof(string);
                var type = ScopeTypes.Supported[valueType];
                dlist.Add("{" + ScopeTypes.String.ToExpression(key) + ", " + type.ToExpression(value) + "}");
            }
            return string.Format("new {0}(new Dictionary<string,object>{{{1}}})", CSharpName, string.Join(", ", dlist));
        }
    }

    /// <summary>
    /// Define a complex struct type
    /// </summary>
    internal class SqlTypeStruct : ComplexTypeStruct<Microsoft.Analytics.Types.Sql.SqlStruct>
    {
        internal SqlTypeStruct() : this(null, null) { }
        internal SqlTypeStruct(string ddlName, SqlSchema schema) : base("SQL.STRUCT",typeof(Microsoft.Analytics.Types.Sql.SqlStruct).Name, ddlName, schema) { }

        internal override ComplexTypeStructural Create(string ddlName, SqlSchema schema)
        {
            return new SqlTypeStruct(ddlName, schema);
        }

        public override bool IsMDFRemotable { get { return false; } }
    }


    /// <summary>
    /// Define a generic column set
    /// </summary>
    internal class SqlTypeColumnSet : ComplexTypeStructural
    {
        internal bool IsFlexibleSchema { get; }
        internal bool IsGeneric { get; }


        internal SqlTypeColumnSet() : this(null, null) { IsFlexibleSchema = true; }

        internal SqlTypeColumnSet(string ddlName, SqlSchema schema) : base(TypeNames.GetFullCSharpName(typeof(Microsoft.Analytics.Types.Sql.SqlColumnSet)), "COLUMNSET", typeof(Microsoft.Analytics.Types.Sql.SqlColumnSet).Name, ddlName, schema)
        {
        }

        internal SqlTypeColumnSet(string name) : base(name, name, typeof(Microsoft.Analytics.Types.Sql.SqlColumnSet).Name, null, null)
        {
            this.IsFlexibleSchema = true;
            this.IsGeneric = true;
        }

        internal SqlTypeColumnSet(IEnumerable<SqlColumn> columns) : this(null, new SqlSchema(columns)) { }

        internal bool IsReferencedInParameter { get; set; }

        internal SqlTypeColumnSet ResolvedType { get; set; }

        /// <summary>
        /// The .NET type for the column set.
        /// </summary>
        public override Type ClrType { get { return typeof(Microsoft.Analytics.Types.Sql.SqlColumnSet); } }

        public override string ToExpression(object v)
        {
            throw new NotSupportedException();
        }

        internal override ComplexTypeStructural Create(string ddlName, SqlSchema schema)
        {
            return new SqlTypeColumnSet(ddlName, schema);
        }
        public override bool IsMDFRemotable { get { return false; } }
    }

    /// <summary>
    /// Define a complex Map type
    /// </summary>
    /// <typeparam name="K">.NET CLR type Corresponding to the complex Key type </typeparam>
    /// <typeparam name="V">.NET CLR type Corresponding to the complex Value type</typeparam>
    internal class ScopeTypeMap<K, V> : ComplexTypeMap<K, V, Microsoft.SCOPE.Types.ScopeMap<K, V>>
    {
        internal ScopeTypeMap() : this(null, null) { }
        internal ScopeTypeMap(ScopeType key, ScopeType value) : base(key, value) { }

        internal override Microsoft.SCOPE.Types.ScopeMap<K, V> Create(IDictionary<K, V> values)
        {
            return new Microsoft.SCOPE.Types.ScopeMap<K, V>(values);
        }

        public override string CppName { get { return string.Format("ScopeMapNative<{0},{1}>", KeyType.CppName, ValueType.CppName); } }
        public override string CppCLRName { get { return string.Format("Microsoft::SCOPE::Types::ScopeMap<{0},{1}>^", KeyType.CppCLRName, ValueType.CppCLRName); } }
        public override bool IsMDFRemotable { get { return false; } }

        internal override bool IsLegacy { get { return true; } }
    }

    /// <summary>
    /// Define a complex Array type
    /// </summary>
    /// <typeparam name="T">.NET CLR type Corresponding to the complex element type</typeparam>
    internal class ScopeTypeArray<T> : ComplexTypeArray<T, Microsoft.SCOPE.Types.ScopeArray<T>>
    {
        internal ScopeTypeArray() : this(null) { }
        internal ScopeTypeArray(ScopeType value) : base(value) { }
        internal override Microsoft.SCOPE.Types.ScopeArray<T> Create(IEnumerable<T> values)
        {
            return new Microsoft.SCOPE.Types.ScopeArray<T>(values);
        }

        public override string CppName { get { return string.Format("ScopeArrayNative<{0}>", ElementType.CppName); } }
        public override string CppCLRName { get { return string.Format("Microsoft::SCOPE::Types::ScopeArray<{0}>^", ElementType.CppCLRName); } }
        public override bool IsMDFRemotable { get { return false; } }

        internal override bool IsLegacy { get { return true; } }
    }

    /// <summary>
    /// Define a scope (legacy, not SqlType) struct type which has everything dynamic in it.
    /// Is STRUCT&lt; e.g. (string,object) pairs &gt; which are typically provided by SELECT * EXCEPT calls
    /// </summary>
    internal class ScopeTypeStruct : ComplexTypeStruct<Microsoft.SCOPE.Types.ScopeStruct>
    {
        internal ScopeTypeStruct() : this(null, null) { }
        internal ScopeTypeStruct(string ddlName, SqlSchema schema) : base("STRUCT", typeof(Microsoft.SCOPE.Types.ScopeStruct).Name, ddlName, schema) { }

        internal override ComplexTypeStructural Create(string ddlName, SqlSchema schema)
        {
            return new ScopeTypeStruct(ddlName, schema);
        }
        public override bool IsMDFRemotable { get { return false; } }
        internal override bool IsLegacy { get { return true; } }
    }
}
