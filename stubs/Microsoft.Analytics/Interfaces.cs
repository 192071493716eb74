// Stand-in for the row and schema interfaces of Microsoft.Analytics.Interfaces, which no package
// registry serves. They are abstract classes, as SqlRow, SqlUpdatableRow, SqlSchema and SqlColumn
// override their members; only the members those classes use are here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Analytics.Interfaces
{
    public abstract class IRow
    {
        public abstract ISchema Schema { get; }

        public abstract T Get<T>(int index);

        public abstract T Get<T>(string column);

        public abstract IUpdatableRow AsUpdatable();
    }

    public abstract class IUpdatableRow
    {
        public abstract ISchema Schema { get; }

        public abstract T Get<T>(int index);

        public abstract T Get<T>(string column);

        public abstract void Set<T>(int index, T value);

        public abstract void Set<T>(string column, T value);

        public abstract IRow AsReadOnly();
    }

    public abstract class ISchema : IEnumerable<IColumn>
    {
        public abstract int Count { get; }

        public abstract int IndexOf(string column);

        public abstract IColumn this[int index] { get; }

        public abstract IRow Defaults { get; }

        public abstract IEnumerator<IColumn> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public abstract class IColumn
    {
        public abstract string Name { get; }

        public abstract Type Type { get; }

        public abstract object DefaultValue { get; }
    }
}
