// Stand-in for the SQL value and complex types of Microsoft.Analytics.Types.Sql, which no package
// registry serves. Each value type holds one CLR value; only the members and constructors that
// ScopeRuntime calls, or prints into C# expressions, are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Analytics.Types.Sql
{
    public abstract class SqlType
    {
        /// <summary>
        /// Orders two values of one SQL type; null sorts after any value.
        /// </summary>
        public static int Compare<T>(T x, T y) where T : SqlType
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return 1;
            if (y == null) return -1;
            return x.CompareValue(y);
        }

        protected abstract int CompareValue(SqlType other);
    }

    public abstract class SqlType<TSqlType, TClrType> : SqlType
        where TSqlType : SqlType<TSqlType, TClrType>
    {
        protected SqlType(TClrType value)
        {
            this.Value = value;
        }

        public TClrType Value { get; private set; }

        /// <summary>
        /// The held value, read as SqlValue.Value.
        /// </summary>
        public SqlType<TSqlType, TClrType> SqlValue { get { return this; } }

        protected override int CompareValue(SqlType other)
        {
            return Comparer<TClrType>.Default.Compare(this.Value, ((TSqlType)other).Value);
        }
    }

    public class SqlBinary : SqlType<SqlBinary, byte[]>
    {
        public SqlBinary(byte[] value, int maxSize) : base(value) { this.MaxSize = maxSize; }
        public int MaxSize { get; private set; }

        protected override int CompareValue(SqlType other)
        {
            byte[] x = this.Value, y = ((SqlBinary)other).Value;
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                if (x[i] != y[i]) return x[i].CompareTo(y[i]);
            }
            return x.Length.CompareTo(y.Length);
        }
    }

    public class SqlString : SqlType<SqlString, string>
    {
        public SqlString(string value, int lcid, int maxSize) : base(value) { this.LCID = lcid; this.MaxSize = maxSize; }
        public int LCID { get; private set; }
        public int MaxSize { get; private set; }
    }

    public class SqlDecimal : SqlType<SqlDecimal, decimal>
    {
        public SqlDecimal(decimal value, byte maxPrecision, byte maxScale) : base(value) { this.MaxPrecision = maxPrecision; this.MaxScale = maxScale; }
        public byte MaxPrecision { get; private set; }
        public byte MaxScale { get; private set; }
    }

    public class SqlBit : SqlType<SqlBit, bool>
    {
        public SqlBit(bool value) : base(value) { }
        public SqlBit(SqlBit copy) : base(copy.Value) { }
    }

    public class SqlByte : SqlType<SqlByte, byte>
    {
        public SqlByte(byte value) : base(value) { }
        public SqlByte(SqlByte copy) : base(copy.Value) { }
    }

    public class SqlDate : SqlType<SqlDate, DateTime>
    {
        public SqlDate(DateTime value) : base(value) { }
        public SqlDate(SqlDate copy) : base(copy.Value) { }
    }

    public class SqlDateTime : SqlType<SqlDateTime, DateTime>
    {
        public SqlDateTime(DateTime value) : base(value) { }
        public SqlDateTime(SqlDateTime copy) : base(copy.Value) { }
    }

    public class SqlDouble : SqlType<SqlDouble, double>
    {
        public SqlDouble(double value) : base(value) { }
        public SqlDouble(SqlDouble copy) : base(copy.Value) { }
    }

    public class SqlGuid : SqlType<SqlGuid, Guid>
    {
        public SqlGuid(Guid value) : base(value) { }
        public SqlGuid(SqlGuid copy) : base(copy.Value) { }
    }

    public class SqlInt16 : SqlType<SqlInt16, short>
    {
        public SqlInt16(short value) : base(value) { }
        public SqlInt16(SqlInt16 copy) : base(copy.Value) { }
    }

    public class SqlInt32 : SqlType<SqlInt32, int>
    {
        public SqlInt32(int value) : base(value) { }
        public SqlInt32(SqlInt32 copy) : base(copy.Value) { }
    }

    public class SqlInt64 : SqlType<SqlInt64, long>
    {
        public SqlInt64(long value) : base(value) { }
        public SqlInt64(SqlInt64 copy) : base(copy.Value) { }
    }

    public class SqlMoney : SqlType<SqlMoney, decimal>
    {
        public SqlMoney(decimal value) : base(value) { }
        public SqlMoney(SqlMoney copy) : base(copy.Value) { }
    }

    public class SqlSingle : SqlType<SqlSingle, float>
    {
        public SqlSingle(float value) : base(value) { }
        public SqlSingle(SqlSingle copy) : base(copy.Value) { }
    }

    /// <summary>
    /// A map of keys to values; not an IDictionary, so JSON writes it as a list of Key/Value pairs.
    /// </summary>
    public class SqlMap<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        private readonly List<KeyValuePair<K, V>> pairs;

        public SqlMap(IDictionary<K, V> values) { this.pairs = values.ToList(); }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return this.pairs.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class SqlArray<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public SqlArray(IEnumerable<T> values) { this.items = values.ToList(); }

        public IEnumerator<T> GetEnumerator() { return this.items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class SqlStruct : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> fields;

        public SqlStruct(IDictionary<string, object> fields) { this.fields = fields.ToList(); }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return this.fields.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class SqlColumnSet
    {
    }

    // The non-generic names that the type-name parser reads.
    public static class SqlMap
    {
    }

    public static class SqlArray
    {
    }
}

namespace Microsoft.Analytics.Types.Sql.BackingStore
{
    /// <summary>
    /// Backing store of SqlDate; ScopeRuntime reads only its type name.
    /// </summary>
    public struct SqlDateTime2
    {
    }
}
