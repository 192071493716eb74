/*
 * Describes types for the runtime through the abstract TypeInfo, with ClrTypeInfo as an
 * implementation over System.Type. Name strings and generic argument arrays are built on first
 * request and cached in fields. GetCppClrName recursively builds C++/CLI names for arrays, nested
 * types and generics. AsNullable and AsNonNullable move between a value type and its Nullable<T>
 * wrapper.
 */
using System;
using System.Linq;

namespace ScopeRuntime
{
    /// <summary>
    /// Describes a type used by the runtime.
    /// </summary>
    internal abstract class TypeInfo
    {
        internal abstract string Namespace { get; }
        internal abstract string FullCSharpName { get; }
        internal abstract string AssemblyName { get; }
        internal abstract string FullCppClrName { get; }
        internal abstract bool IsNullable { get; }
        internal abstract Type ClrType { get; }
        internal abstract bool IsValueType { get; }
        internal abstract bool IsGenericType { get; }
        internal abstract TypeInfo[] GetGenericArguments();
        internal abstract TypeInfo AsNullable();
        internal abstract TypeInfo AsNonNullable();
        internal abstract TypeInfo GetInterface(string typeMetadataName);
        internal abstract TypeInfo GetGenericTypeDefinition();
    }

    /// <summary>
    /// Type information backed by a CLR type.
    /// </summary>
    internal sealed class ClrTypeInfo : TypeInfo
    {
        /// <summary>
        /// typeMetadataName is namespace plus "." plus Name, so List&lt;int&gt; gives
        /// "System.Collections.Generic.List`1"; GetInterface compares it before searching
        /// interfaces.
        /// </summary>
        private readonly Type clrType;
        private readonly string typeMetadataName;
        /// <summary>
        /// Both names stay null until their properties are first read, then hold the computed
        /// value.
        /// </summary>
        private string fullCSharpName;
        private string fullCppClrName;
        private TypeInfo[] genericArguments;

        internal ClrTypeInfo(Type clrType)
        {
            this.clrType = clrType;
            typeMetadataName = clrType.Namespace + "." + clrType.Name;
        }

        internal override string Namespace { get { return clrType.Namespace; } }

        internal override string FullCSharpName
        {
            get { return fullCSharpName ?? (fullCSharpName = TypeNames.GetFullCSharpName(clrType)); }
        }

        internal override string AssemblyName { get { return clrType.Assembly.FullName; } }

        /// <summary>
        /// typeArguments holds the arguments of the type and of all its declaring types in order;
        /// lastSegment is true only for the outermost name segment, which alone may get the "^"
        /// handle suffix.
        /// </summary>
        private static string GetCppClrName(Type type, Type[] typeArguments, bool lastSegment)
        {
            if (type.IsGenericParameter)
            {
                return type.Name;
            }

            // Each array level wraps the format in another cli::array; int[][,] goes
            // "cli::array<{0}, 1>^", then "cli::array<cli::array<{0}, 2>^, 1>^", and the Int32
            // element gives "cli::array<cli::array<System::Int32, 2>^, 1>^".
            if (type.IsArray)
            {
                string format = "{0}";
                do
                {
                    format = string.Format(format, "cli::array<{0}, " + type.GetArrayRank() + ">^");
                    type = type.GetElementType();
                } while (type.IsArray);
                return string.Format(format, GetCppClrName(type, type.GetGenericArguments(), true));
            }

            // The arity after the backtick counts only this type's own parameters, e.g.
            // "Dictionary`2" gives 2; the leading rest belong to declaring types.
            int tickIndex = type.Name.IndexOf('`');
            int ownArgumentCount = tickIndex >= 0 ? ScopeTypes.Int.Parse(type.Name.Substring(tickIndex + 1)) : 0;
            int outerArgumentCount = typeArguments.Length - ownArgumentCount;

            string name;
            // The declaring type gets the leading outer arguments and lastSegment false, so no "^"
            // appears inside a nested name such as A::B.
            if (type.DeclaringType != null)
            {
                name = GetCppClrName(type.DeclaringType, typeArguments.Take(outerArgumentCount).ToArray(), false) + "::";
            }
            else
            {
                name = type.Namespace != null ? type.Namespace.Replace(".", "::") + "::" : string.Empty;
            }

            name += tickIndex >= 0 ? type.Name.Substring(0, tickIndex) : type.Name;

            if (ownArgumentCount > 0)
            {
                name = name + "<" + string.Join(", ", typeArguments.Skip(outerArgumentCount).Select(t => GetCppClrName(t, t.GetGenericArguments(), true))) + ">";
            }

            // Only reference types get the "^" handle; value types stay bare.
            string suffix = lastSegment && !type.IsValueType ? "^" : string.Empty;
            return name + suffix;
        }

        internal override string FullCppClrName
        {
            get { return fullCppClrName ?? (fullCppClrName = GetCppClrName(clrType, clrType.GetGenericArguments(), true)); }
        }

        /// <summary>
        /// True for reference types and for Nullable&lt;T&gt;; false for other value types.
        /// </summary>
        internal override bool IsNullable
        {
            get { return !ClrType.IsValueType || Nullable.GetUnderlyingType(ClrType) != null; }
        }

        internal override Type ClrType { get { return clrType; } }

        internal override bool IsValueType { get { return clrType.IsValueType; } }

        internal override bool IsGenericType { get { return clrType.IsGenericType; } }

        internal override TypeInfo[] GetGenericArguments()
        {
            return genericArguments ?? (genericArguments = clrType.GetGenericArguments().Select(t => new ClrTypeInfo(t)).ToArray());
        }

        /// <summary>
        /// Only a non-nullable value type is wrapped, e.g. int becomes int?; anything already
        /// nullable is returned as is.
        /// </summary>
        internal override TypeInfo AsNullable()
        {
            if (!IsNullable)
            {
                return new ClrTypeInfo(typeof(Nullable<>).MakeGenericType(ClrType));
            }
            return this;
        }

        /// <summary>
        /// A Nullable&lt;T&gt; returns T, but a reference type returns null because it has no
        /// underlying non-nullable type.
        /// </summary>
        internal override TypeInfo AsNonNullable()
        {
            if (!IsNullable)
            {
                return this;
            }
            Type underlyingType = Nullable.GetUnderlyingType(ClrType);
            return underlyingType != null ? new ClrTypeInfo(underlyingType) : null;
        }

        /// <summary>
        /// A match on this type's own metadata name returns this; otherwise Type.GetInterface
        /// searches the implemented interfaces and null means none matched.
        /// </summary>
        internal override TypeInfo GetInterface(string typeMetadataName)
        {
            if (this.typeMetadataName == typeMetadataName)
            {
                return this;
            }
            Type interfaceType = clrType.GetInterface(typeMetadataName);
            return interfaceType != null ? new ClrTypeInfo(interfaceType) : null;
        }

        /// <summary>
        /// Non-generic types return null; a closed type such as List&lt;int&gt; returns the open
        /// List&lt;&gt; definition.
        /// </summary>
        internal override TypeInfo GetGenericTypeDefinition()
        {
            if (!clrType.IsGenericType)
            {
                return null;
            }
            return new ClrTypeInfo(clrType.GetGenericTypeDefinition());
        }
    }
}
