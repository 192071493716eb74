// Stand-in for the legacy complex types of Microsoft.SCOPE.Types, which no package registry
// serves; shaped like the SqlMap, SqlArray and SqlStruct stand-ins.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.SCOPE.Types
{
    public class ScopeMap<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        private readonly List<KeyValuePair<K, V>> pairs;

        public ScopeMap(IDictionary<K, V> values) { this.pairs = values.ToList(); }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return this.pairs.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class ScopeArray<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public ScopeArray(IEnumerable<T> values) { this.items = values.ToList(); }

        public IEnumerator<T> GetEnumerator() { return this.items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class ScopeStruct : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> fields;

        public ScopeStruct(IDictionary<string, object> fields) { this.fields = fields.ToList(); }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return this.fields.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    // The non-generic names that the type-name parser reads.
    public static class ScopeMap
    {
    }

    public static class ScopeArray
    {
    }
}
