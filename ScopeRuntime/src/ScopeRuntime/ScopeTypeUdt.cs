/*
 * Describes a user-defined CLR type to the runtime by wrapping a TypeInfo, which supplies the CLR
 * type, assembly, C++/CLI name, value-type and generic details, and nullability. Generic arguments
 * and the nullable form are computed once and cached in fields, while the non-nullable form is
 * rebuilt on every call. Values have no C# literal form, so only null can be written as a literal
 * or expression. The type also registers no casts and reports an Unknown id.
 */
using System;
using System.Linq;

namespace ScopeRuntime
{
    internal class ScopeTypeUdt : ScopeType
    {
        private readonly TypeInfo typeInfo;
        private ScopeType[] genericArguments;
        private ScopeTypeUdt asNullable;

        internal ScopeTypeUdt(Type clrtype)
            : this(new ClrTypeInfo(clrtype))
        {
        }

        /// <summary>
        /// The base receives the full C# name and no other names or flags.
        /// </summary>
        internal ScopeTypeUdt(TypeInfo typeInfo)
            : base(typeInfo.FullCSharpName, null, null)
        {
            this.typeInfo = typeInfo;
        }

        public override Type ClrType
        {
            get
            {
                return this.typeInfo.ClrType;
            }
        }

        public override bool IsUdt
        {
            get
            {
                return true;
            }
        }

        public override int Size
        {
            get
            {
                return -1;
            }  // Reference type
        }

        public override string AssemblyName
        {
            get
            {
                return this.typeInfo.AssemblyName;
            }
        }

        public override string CppCLRName
        {
            get
            {
                return this.typeInfo.FullCppClrName;
            }
        }

        public override bool IsValueType
        {
            get
            {
                return this.typeInfo.IsValueType;
            }
        }

        internal bool IsGenericType
        {
            get
            {
                return this.typeInfo.IsGenericType;
            }
        }

        internal ScopeType[] GetGenericArguments()
        {
            // Converted on the first call with AsScopeTypeOrUdt and stored, so later calls return
            // the same array instance.
            return this.genericArguments ??
                   (this.genericArguments = typeInfo.GetGenericArguments().Select(t => t.AsScopeTypeOrUdt()).ToArray());
        }

        public override bool IsNullable()
        {
            return this.typeInfo.IsNullable;
        }

        public override object DefaultValue
        {
            get
            {
                // Value types get a fresh default instance with all fields zeroed via Activator;
                // reference types default to null.
                return this.IsValueType ? Activator.CreateInstance(this.ClrType) : null;
            }
        }

        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this);
        }

        public override string ToLiteral(object v)
        {
            // Any non-null value throws NotSupportedException; null returns the plain Null
            // literal.
            if (v != null)
            {
                throw new NotSupportedException();
            }
            return Null;
        }

        public override string ToExpression(object v)
        {
            if (v != null)
            {
                throw new NotSupportedException();
            }
            return ToTypedLiteral(null);
        }

        public override ScopeType AsNullable()
        {
            // Cached after the first call, unlike AsNonNullable below.
            return this.asNullable ?? (this.asNullable = this.typeInfo.AsNullable().AsScopeUdt());
        }

        public override ScopeType AsNonNullable()
        {
            return this.typeInfo.AsNonNullable().AsScopeUdt();
        }

        internal override ScopeTypes.TypeIds Id
        {
            get
            {
                return ScopeTypes.TypeIds.Unknown;
            }
        }

        // If this UDT is an IEnumerable<T>, return the type T
        public override ScopeType GetElementType()
        {
            // Looks the interface up by the open generic's full name,
            // "System.Collections.Generic.IEnumerable`1"; this local shadows the field. Single
            // holds because IEnumerable<> has exactly one type argument. Null comes back when the
            // interface is absent.
            TypeInfo typeInfo = this.typeInfo.GetInterface(typeof(System.Collections.Generic.IEnumerable<>).FullName);
            if (typeInfo != null)
            {
                return typeInfo.GetGenericArguments().Single().AsScopeTypeOrUdt();
            }

            return null;
        }

        public ScopeTypeUdt GetGenericTypeDefinition()
        {
            return this.typeInfo.GetGenericTypeDefinition().AsScopeUdt();
        }

        public override bool IsRemotable
        {
            get
            {
                return false;
            }
        }  // Not known

        public override bool IsMDFRemotable
        {
            get
            {
                return false;
            }
        } // Not known
    }
}
