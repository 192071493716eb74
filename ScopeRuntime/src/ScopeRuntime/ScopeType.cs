/*
 * Builds a fixed catalogue of scripting-language scalar types (CLR primitives, their nullable
 * forms and SQL-style types) as singletons, indexes them by name and CLR type, and answers
 * implicit-cast questions between them. The static constructor of ScopeTypes creates every
 * singleton before any collection, because each collection's constructor calls BuildTypes, which
 * reads those static properties. A collection builds its list, then a name index and a CLR-type
 * index, and the ScopeTypes indexers fall back to the Complex and Sql collections. Each type
 * lazily builds a ScopeCasts table that maps a second type to the common type of the pair, and
 * CommonType, CanCastTo and ImplicitCast read that table. Bool and nullable bool show how a
 * concrete scalar supplies names, literals, parsing, comparison and casts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Analytics.Common;
using Microsoft.Analytics.Types.Sql;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using ScopeRuntime;

namespace ScopeRuntime
{
    #region Scope Type

    internal class ScopeTypes : ScopeTypeCollection<ScopeType>
    {
        internal static ScalarTypes Scalars { get; private set; }
        internal static ComplexTypes Complex { get; private set; }
        internal static SqlTypes Sql { get; private set; }
        /// <summary>
        /// Set last in the static constructor, after Scalars, Complex and Sql exist, because its
        /// BuildTypes reads Scalars and Complex and its indexers read Complex and Sql.
        /// </summary>
        internal static ScopeTypes Supported { get; private set; }

        /// <summary>
        ///     Predefined scripting language types.
        /// </summary>
        static ScopeTypes()
        {
            // Order matters: each nullable wrapper's constructor reads its non-nullable
            // singleton's names, so Bool must be assigned before BoolQ is created, or the base
            // constructor call dereferences null.
            Bool = new ScopeTypeBool();
            BoolQ = new ScopeTypeBoolQ();
            Byte = new ScopeTypeByte();
            ByteQ = new ScopeTypeByteQ();
            SByte = new ScopeTypeSByte();
            SByteQ = new ScopeTypeSByteQ();
            Short = new ScopeTypeShort();
            ShortQ = new ScopeTypeShortQ();
            UShort = new ScopeTypeUShort();
            UShortQ = new ScopeTypeUShortQ();
            Char = new ScopeTypeChar();
            CharQ = new ScopeTypeCharQ();
            Int = new ScopeTypeInt();
            IntQ = new ScopeTypeIntQ();
            UInt = new ScopeTypeUInt();
            UIntQ = new ScopeTypeUIntQ();
            Long = new ScopeTypeLong();
            LongQ = new ScopeTypeLongQ();
            ULong = new ScopeTypeULong();
            ULongQ = new ScopeTypeULongQ();
            Float = new ScopeTypeFloat();
            FloatQ = new ScopeTypeFloatQ();
            Double = new ScopeTypeDouble();
            DoubleQ = new ScopeTypeDoubleQ();
            Decimal = new ScopeTypeDecimal();
            DecimalQ = new ScopeTypeDecimalQ();
            DateTime = new ScopeTypeDateTime();
            DateTimeQ = new ScopeTypeDateTimeQ();
            Binary = new ScopeTypeBinary();
            String = new ScopeTypeString();
            Guid = new ScopeTypeGuid();
            GuidQ = new ScopeTypeGuidQ();
            SqlInt16 = new SqlTypeInt16();
            SqlInt32 = new SqlTypeInt32();
            SqlInt64 = new SqlTypeInt64();
            SqlBit = new SqlTypeBit();
            SqlString = new SqlTypeString();
            SqlDecimal = new SqlTypeDecimal();
            SqlBinary = new SqlTypeBinary();
            SqlByte = new SqlTypeByte();
            SqlDate = new SqlTypeDate();
            SqlDouble = new SqlTypeDouble();
            SqlGuid = new SqlTypeGuid();
            SqlMoney = new SqlTypeMoney();
            SqlSingle = new SqlTypeSingle();
            SqlDateTime = new SqlTypeDateTime();
            // The collections come after every singleton because ScalarTypes.BuildTypes lists
            // them; a null entry would make ToDictionary(t => t.ClrType) throw when the type index
            // is built.
            Scalars = new ScalarTypes();
            Complex = new ComplexTypes();
            Sql = new SqlTypes();
            Supported = new ScopeTypes();
        }
        internal static ScopeTypeBool Bool { get; private set; }
        internal static ScopeTypeBoolQ BoolQ { get; private set; }
        internal static ScopeTypeByte Byte { get; private set; }
        internal static ScopeTypeByteQ ByteQ { get; private set; }
        internal static ScopeTypeSByte SByte { get; private set; }
        internal static ScopeTypeSByteQ SByteQ { get; private set; }
        internal static ScopeTypeShort Short { get; private set; }
        internal static ScopeTypeShortQ ShortQ { get; private set; }
        internal static ScopeTypeUShort UShort { get; private set; }
        internal static ScopeTypeUShortQ UShortQ { get; private set; }
        internal static ScopeTypeChar Char { get; private set; }
        internal static ScopeTypeCharQ CharQ { get; private set; }
        internal static ScopeTypeInt Int { get; private set; }
        internal static ScopeTypeIntQ IntQ { get; private set; }
        internal static ScopeTypeUInt UInt { get; private set; }
        internal static ScopeTypeUIntQ UIntQ { get; private set; }
        internal static ScopeTypeLong Long { get; private set; }
        internal static ScopeTypeLongQ LongQ { get; private set; }
        internal static ScopeTypeULong ULong { get; private set; }
        internal static ScopeTypeULongQ ULongQ { get; private set; }
        internal static ScopeTypeFloat Float { get; private set; }
        internal static ScopeTypeFloatQ FloatQ { get; private set; }
        internal static ScopeTypeDouble Double { get; private set; }
        internal static ScopeTypeDoubleQ DoubleQ { get; private set; }
        internal static ScopeTypeDecimal Decimal { get; private set; }
        internal static ScopeTypeDecimalQ DecimalQ { get; private set; }
        internal static ScopeTypeDateTime DateTime { get; private set; }
        internal static ScopeTypeDateTimeQ DateTimeQ { get; private set; }
        internal static ScopeTypeBinary Binary { get; private set; }
        internal static ScopeTypeString String { get; private set; }
        internal static ScopeTypeGuid Guid { get; private set; }
        internal static ScopeTypeGuidQ GuidQ { get; private set; }
        internal static SqlTypeInt16 SqlInt16 { get; private set; }
        internal static SqlTypeInt32 SqlInt32 { get; private set; }
        internal static SqlTypeInt64 SqlInt64 { get; private set; }
        internal static SqlTypeBit SqlBit { get; private set; }
        internal static SqlTypeString SqlString { get; private set; }
        internal static SqlTypeDecimal SqlDecimal { get; private set; }
        internal static SqlTypeBinary SqlBinary { get; private set; }
        internal static SqlTypeByte SqlByte { get; private set; }
        internal static SqlTypeDate SqlDate { get; private set; }
        internal static SqlTypeDouble SqlDouble { get; private set; }
        internal static SqlTypeGuid SqlGuid { get; private set; }
        internal static SqlTypeMoney SqlMoney { get; private set; }
        internal static SqlTypeSingle SqlSingle { get; private set; }
        internal static SqlTypeDateTime SqlDateTime { get; private set; }

        /// <summary>
        /// Runs from the base constructor; scalar and complex types are merged, and the SQL
        /// singletons arrive through Scalars, whose list already contains them. Any CLR type
        /// present in both Scalars and Complex would make BuildTypeIndex throw on the duplicate
        /// key.
        /// </summary>
        protected override List<ScopeType> BuildTypes()
        {
            return Scalars.OfType<ScopeType>().Concat(Complex).ToList();
        }

        /// <summary>
        /// Lookup order is this collection's own index first, then Complex, then Sql; the first
        /// non-null hit wins, and null means no catalogue type matches.
        /// </summary>
        public override ScopeType this[Type type]
        {
            get
            {
                ScopeType value = base[type];
                if (value == null)
                {
                    value = Complex[type];
                }
                if (value == null)
                {
                    value = Sql[type];
                }
                return value;
            }
        }

        /// <summary>
        /// Same fallback chain as the Type indexer, but keyed by any registered name, such as
        /// "bool", "System.Boolean" or "bool?".
        /// </summary>
        public override ScopeType this[string name]
        {
            get
            {
                ScopeType value = base[name];
                if (value == null)
                {
                    value = Complex[name];
                }
                if (value == null)
                {
                    value = Sql[name];
                }
                return value;
            }
        }

        /// <summary>
        /// Unknown is the first member and so the default value; the members are numbered by
        /// position, so inserting one shifts the numbers of all later members. Map and Array have
        /// no scalar singleton in the static constructor.
        /// </summary>
        internal enum TypeIds
        {
            Unknown,
            Bool,
            BoolQ,
            Byte,
            ByteQ,
            SByte,
            SByteQ,
            Short,
            ShortQ,
            UShort,
            UShortQ,
            Char,
            CharQ,
            Int,
            IntQ,
            UInt,
            UIntQ,
            Long,
            LongQ,
            ULong,
            ULongQ,
            Float,
            FloatQ,
            Double,
            DoubleQ,
            Decimal,
            DecimalQ,
            DateTime,
            DateTimeQ,
            Binary,
            String,
            Guid,
            GuidQ,
            Map,
            Array,
            SqlInt16,
            SqlInt32,
            SqlInt64,
            SqlBit,
            SqlString,
            SqlDecimal,
            SqlBinary,
            SqlByte,
            SqlDate,
            SqlDouble,
            SqlGuid,
            SqlMoney,
            SqlSingle,
            SqlDateTime,
        }
    }

    // Trivial CLR type wrappers to assist implicit conversions
    internal static class ScopeTypeExtensions
    {
        /// <summary>
        /// Known CLR types resolve to their catalogue singleton; any other type is wrapped in a new
        /// ScopeTypeUdt on every call, so repeated calls for the same unknown type give distinct
        /// instances.
        /// </summary>
        internal static ScopeType AsScopeTypeOrUdt(this Type /*!*/ clrtype)
        {
            return ScopeTypes.Supported[clrtype] ?? clrtype.AsScopeUdt();
        }

        /// <summary>
        /// Looks the type up by its full C# name rather than by CLR type; a null TypeInfo gives
        /// null instead of a wrapper.
        /// </summary>
        internal static ScopeType AsScopeTypeOrUdt(this TypeInfo typeInfo)
        {
            return (typeInfo != null) ? (ScopeTypes.Supported[typeInfo.FullCSharpName] ?? typeInfo.AsScopeUdt()) : null;
        }

        internal static ScopeTypeUdt AsScopeUdt(this Type /*!*/ clrtype)
        {
            return (clrtype != null) ? new ScopeTypeUdt(clrtype) : null;
        }

        internal static ScopeTypeUdt AsScopeUdt(this TypeInfo typeInfo)
        {
            return (typeInfo != null) ? new ScopeTypeUdt(typeInfo) : null;
        }

        internal static Type AsClrType(this ScopeType type)
        {
            return (type != null) ? type.ClrType : null;
        }

        /// <summary>
        /// Only scalar types can be comparable, and only when their flags include Comparable;
        /// complex and UDT types always give false here.
        /// </summary>
        internal static bool IsComparable(this ScopeType type)
        {
            return type != null && type.IsScalar && ((ScalarType)type).IsComparable;
        }

        /// <summary>
        /// A null value matches only a nullable type, and a non-null value must be an instance of
        /// the CLR type: Int rejects null, while BoolQ accepts it. The type itself must be
        /// non-null, because IsNullable is called on it.
        /// </summary>
        internal static bool IsInstanceOfType(this ScopeType type, Object value)
        {
            return value == null && type.IsNullable() || (type.ClrType != null && type.ClrType.IsInstanceOfType(value));
        }

        internal static bool IsEnum(this ScopeType type)
        {
            return type != null && type.ClrType?.IsEnum == true;
        }
    }

    /// <summary>
    /// Base for every scripting type: it holds the C# and DDL names and the lookup names, defines
    /// equality by full C# name plus assembly name, and caches the cast table that a subclass
    /// builds in DetermineCasts.
    /// </summary>
    internal abstract class ScopeType
    {
        // Cached Casts value, to avoid allocating a new instance on each request).
        private ScopeCasts casts;

        public abstract string AssemblyName { get; }
        public abstract Type /*!*/ ClrType { get; }
        /// <summary>
        /// A negative size marks a variable-size type, which is what IsFixedSize tests; Bool and
        /// BoolQ report 1.
        /// </summary>
        public abstract int Size { get; }
        public abstract object DefaultValue { get; }
        public string CSharpName { get; private set; }
        public string FullCSharpName { get; private set; }
        public string DdlName { get; protected set; }
        public string[] Names { get; private set; }
        /// <summary>
        /// Types without a native name report an empty string rather than null.
        /// </summary>
        public virtual String CppName { get { return String.Empty; } }
        public virtual String CppCLRName { get { return String.Empty; } }
        public bool IsFixedSize { get { return Size >= 0; } }
        public virtual bool IsScalar { get { return false; } }
        public virtual bool IsComplex { get { return false; } }
        public virtual bool IsUdt { get { return false; } }
        public virtual bool IsSqlType { get { return false; } }
        public virtual bool IsSupportedInColumnstore()
        {
            return false;
        }

        /// <summary>
        /// FullCSharpName falls back to the short name when no full name is given, and DdlName
        /// starts equal to it but may be reassigned by subclasses. For Bool, Names becomes "bool",
        /// "System.Boolean", "Boolean"; when the full name is missing, the short name simply
        /// appears twice.
        /// </summary>
        protected ScopeType(string csharpname, string fullcsharpname, IEnumerable<string> synonyms)
        {
            CSharpName = csharpname;
            FullCSharpName = fullcsharpname ?? csharpname;
            DdlName = FullCSharpName;
            Names = new string[] { CSharpName, FullCSharpName };
            if (synonyms != null)
            {
                Names = Names.Concat(synonyms).ToArray();
            }
        }

        /// <summary>
        /// BoolQ yields Bool, while a ScalarType&lt;T&gt; whose AsNonNullable is left at the base
        /// default returns null and so yields itself.
        /// </summary>
        public ScopeType AsNonNullableOrOriginal()
        {
            return AsNonNullable() ?? this;
        }

        public abstract bool IsNullable();
        public abstract ScopeType AsNullable();
        public abstract ScopeType AsNonNullable();
        public abstract bool IsRemotable { get; }
        public abstract bool IsMDFRemotable { get; }
        public abstract bool IsValueType { get; }
        /// <summary>
        /// Built by DetermineCasts on the first read and reused afterwards, so a type's cast table
        /// is fixed once it has been read.
        /// </summary>
        public ScopeCasts Casts
        {
            get
            {
                if (casts == null)
                {
                    casts = DetermineCasts();
                }
                return casts;
            }
        }
        internal abstract ScopeCasts DetermineCasts();
        public abstract string ToLiteral(object v);
        public abstract string ToExpression(object v);

        internal virtual string ToConstantLiteral(object v)
        {
            return ToLiteral(v);
        }

        /// <summary>
        /// Wraps the plain literal in a cast; for BoolQ and true, ToLiteral gives "true", so the
        /// result is "((bool?)true)", and for null it is "((bool?)null)".
        /// </summary>
        protected virtual string ToTypedLiteral(object t)
        {
            return new StringBuilder("((").Append(CSharpName).Append(')').Append(ToLiteral(t)).Append(')').ToString();
        }

        protected const string Null = "null";

        /// <summary>
        /// Uses ReferenceEquals instead of == so that the overloaded operator below is not
        /// re-entered. The full C# name is compared case-sensitively and the assembly name
        /// case-insensitively.
        /// </summary>
        public override bool Equals(Object x)
        {
            var other = x as ScopeType;
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // reference ptr fast path
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            //Expected use cases: TypeInfos that represent the same CLR type may have different assembly name (resource assemblies).
            //TypeInfos that represent the same CLR type with no assemblyname can occur for C++ UDTs.
            //Alternatively the other type could be a C++ TypeInfo.
            return (FullCSharpName == other.FullCSharpName) && StringComparer.OrdinalIgnoreCase.Equals(AssemblyName, other.AssemblyName);
        }

        /// <summary>
        /// Two nulls are equal; a null left side against a non-null right side is unequal;
        /// otherwise the virtual Equals decides.
        /// </summary>
        public static bool operator ==(ScopeType left, ScopeType right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(ScopeType left, ScopeType right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The assembly name is lower-cased so that names differing only in case, which Equals
        /// treats as equal, hash alike; multiplication binds tighter than ^, so this is
        /// (assemblyHash * 397) ^ nameHash. A null AssemblyName would throw here.
        /// </summary>
        public override int GetHashCode()
        {
            return AssemblyName.ToLowerInvariant().GetHashCode() * 397 ^ FullCSharpName.GetHashCode();
        }

        public abstract ScopeType GetElementType();
        internal abstract ScopeTypes.TypeIds Id { get; }
    }

    #endregion Scope Type

    #region Scalar Type
    /// <summary>
    /// Adds flag-based traits, parsing and string conversion, and the non-generic IComparer for the
    /// scalar types; each scalar also maps to a SQL scalar type through ToSqlType.
    /// </summary>
    internal abstract class ScalarType : ScopeType, IComparer
    {
        public ScalarTypeFlags Flags { get; private set; }
        internal abstract bool IsUnsigned { get; }
        public abstract int Compare(object x, object y);
        public abstract string ToString(object v);
        public abstract bool TryParse(string s, out object v);
        public abstract SqlScalarType ToSqlType();

        protected ScalarType(string csharpname, string fullcsharpname, IEnumerable<string> synonyms, ScalarTypeFlags flags)
            : base(csharpname, fullcsharpname, synonyms)
        {
            Flags = flags;
        }

        public override bool IsScalar
        {
            get { return true; }
        }

        public override bool IsValueType
        {
            get { return ClrType.IsValueType; }
        }

        /// <summary>
        /// Scalars take their assembly from the CLR type, so two scalar descriptors are equal only
        /// when they name the same type from the same assembly.
        /// </summary>
        public override string AssemblyName
        {
            get { return ClrType.Assembly.FullName; }
        }

        public override ScopeType GetElementType()
        {
            return null;
        }

        /// <summary>
        /// Each trait is one bit of Flags; Bool sets Foldable, Comparable and Integral but not
        /// Numeric, so IsNumeric is false for it.
        /// </summary>
        public bool IsNumeric
        {
            get { return (Flags & ScalarTypeFlags.Numeric) != 0; }
        }

        public bool IsIntegral
        {
            get { return (Flags & ScalarTypeFlags.Integral) != 0; }
        }

        public bool IsFoldable
        {
            get { return (Flags & ScalarTypeFlags.Foldable) != 0; }
        }

        public bool IsComparable
        {
            get { return (Flags & ScalarTypeFlags.Comparable) != 0; }
        }

        public bool IsRealNumber
        {
            get { return (Flags & ScalarTypeFlags.RealNumber) != 0; }
        }

        /// <summary>
        /// Turns a failed TryParse into an exception; Bool.Parse("yes") throws ArgumentException
        /// with the message "bool is unable to Parse(yes)".
        /// </summary>
        public Object Parse(string s)
        {
            Object v;
            if (TryParse(s, out v))
            {
                return v;
            }
            throw new ArgumentException(String.Format("{0} is unable to Parse({1})",CSharpName,s));
        }

        /// <summary>
        /// Membership is tested on the full C# name with the set's own comparer, so Bool can be
        /// pushed only when the set holds "System.Boolean" under that comparer.
        /// </summary>
        public virtual bool CanPushType(ISet<string> pushdownTypes)
        {
            return pushdownTypes.Contains(FullCSharpName);
        }

        public override bool IsSupportedInColumnstore()
        {
            return true;
        }

        internal virtual string Suffix
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Bridges the object-based API to typed overloads by casting to T; a boxed value of another
    /// type throws InvalidCastException, and null throws when T is a non-nullable value type.
    /// </summary>
    internal abstract class ScalarType<T> : ScalarType, IComparer<T>
    {
        public abstract string ToLiteral(T v);
        public abstract string ToExpression(T v);
        public abstract string ToString(T v);
        public abstract bool TryParse(string s, out T v);
        public abstract int Compare(T x, T y);

        internal ScalarType(string csharpname, string fullcsharpname, IEnumerable<string> synonyms, ScalarTypeFlags flags)
            : base(csharpname, fullcsharpname, synonyms, flags)
        {
        }

        public override Type ClrType
        {
            get { return typeof(T); }
        }

        public override string ToLiteral(object v)
        {
            return ToLiteral((T)v);
        }

        public override string ToExpression(object v)
        {
            return ToExpression((T)v);
        }

        public override string ToString(object v)
        {
            return ToString((T)v);
        }

        /// <summary>
        /// On failure the out value is set to null, not to default(T).
        /// </summary>
        public override bool TryParse(string s, out object v)
        {
            T t;
            if (TryParse(s, out t))
            {
                v = t;
                return true;
            }
            v = null;
            return false;
        }

        /// <summary>
        /// Hides the base Parse so callers get T directly; the cast of the parsed object cannot
        /// fail, because TryParse produced a T.
        /// </summary>
        public new T Parse(string s)
        {
            return (T)base.Parse(s);
        }

        /// <summary>
        /// Boxed default of T: false for Bool and null for BoolQ.
        /// </summary>
        public override object DefaultValue
        {
            get { return default(T); }
        }


        /// <summary>
        /// These defaults treat the type as already nullable with no non-nullable form;
        /// ScalarValueType and ScalarNullableType override them.
        /// </summary>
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
            return null;
        }

        public override int Compare(Object x, Object y)
        {
            return Compare((T)x, (T)y);
        }

        /// <summary>
        /// For a literal such as -5 this gives "(-5)".
        /// </summary>
        protected string ToParenthesizedLiteral(T t)
        {
            return "(" + ToLiteral(t) + ")";
        }

        /// <summary>
        /// A plain cast with no conversion, so the value must already be a T or a null that T
        /// accepts; ScalarValueType replaces it.
        /// </summary>
        public virtual T ChangeType(Object value)
        {
            return (T)value;
        }
    }
    #endregion Scalar Type

    #region Scope Type Collection
    /// <summary>
    /// The constructor fills Types, then NameIndex, then TypeIndex, in that order, because both
    /// indexes are built from Types.
    /// </summary>
    internal abstract class ScopeTypeCollection<T> : IEnumerable<T> where T : ScopeType
    {
        protected abstract List<T> BuildTypes();
        protected List<T> Types { get; set; }
        internal Dictionary<string, T> NameIndex { get; private set; }
        protected Dictionary<Type, T> TypeIndex { get; set; }

        internal ScopeTypeCollection()
        {
            // BuildTypes is virtual and runs from this base constructor, before any subclass
            // constructor body, so overrides may rely only on static state such as the ScopeTypes
            // singletons.
            Types = BuildTypes();
            NameIndex = BuildNameIndex();
            TypeIndex = BuildTypeIndex();
        }

        public virtual T this[string name]
        {
            get
            {
                T type;
                // A null or unknown name gives null instead of throwing.
                return name != null && NameIndex.TryGetValue(name, out type) ? type : null;
            }
        }

        public virtual T this[Type type]
        {
            get
            {
                T value;
                return type != null && TypeIndex.TryGetValue(type, out value) ? value : null;
            }
        }

        protected virtual Dictionary<Type, T> BuildTypeIndex()
        {
            // ToDictionary throws ArgumentException if two types share a CLR type, so each CLR
            // type may appear only once per collection.
            return Types.ToDictionary(t => t.ClrType);
        }

        /// <summary>
        /// Entries are written with the indexer, so when two types register the same name the later
        /// one in Types silently wins and list order decides the result. Nullable types are also
        /// indexed under their reflection full name, which for bool? is the generic Nullable name
        /// rather than "bool?".
        /// </summary>
        protected virtual Dictionary<string, T> BuildNameIndex()
        {
            var dict = new Dictionary<string, T>();
            foreach (T type in Types)
            {
                foreach (string name in type.Names)
                {
                    dict[name] = type;
                }
                if (type.IsNullable())
                {
                    dict[type.ClrType.FullName] = type;
                }
            }
            return dict;
        }

        #region IEnumerable<T> members
        /// <summary>
        /// Enumerates in the order BuildTypes produced.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return Types.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Types.GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// Holds every scalar singleton, including the SQL types, in one list; this list is what
    /// ScopeTypes and ScalarValueType.AsNullable search.
    /// </summary>
    internal class ScalarTypes : ScopeTypeCollection<ScalarType>
    {
        protected override List<ScalarType> BuildTypes()
        {
            var types = new List<ScalarType>
                            {
                                ScopeTypes.Bool,
                                ScopeTypes.BoolQ,
                                ScopeTypes.Byte,
                                ScopeTypes.ByteQ,
                                ScopeTypes.SByte,
                                ScopeTypes.SByteQ,
                                ScopeTypes.Short,
                                ScopeTypes.ShortQ,
                                ScopeTypes.UShort,
                                ScopeTypes.UShortQ,
                                ScopeTypes.Char,
                                ScopeTypes.CharQ,
                                ScopeTypes.Int,
                                ScopeTypes.IntQ,
                                ScopeTypes.UInt,
                                ScopeTypes.UIntQ,
                                ScopeTypes.Long,
                                ScopeTypes.LongQ,
                                ScopeTypes.ULong,
                                ScopeTypes.ULongQ,
                                ScopeTypes.Float,
                                ScopeTypes.FloatQ,
                                ScopeTypes.Double,
                                ScopeTypes.DoubleQ,
                                ScopeTypes.Decimal,
                                ScopeTypes.DecimalQ,
                                ScopeTypes.DateTime,
                                ScopeTypes.DateTimeQ,
                                ScopeTypes.Binary,
                                ScopeTypes.String,
                                ScopeTypes.Guid,
                                ScopeTypes.GuidQ,
                                ScopeTypes.SqlInt16,
                                ScopeTypes.SqlInt32,
                                ScopeTypes.SqlInt64,
                                ScopeTypes.SqlBit,
                                ScopeTypes.SqlString,
                                ScopeTypes.SqlDecimal,
                                ScopeTypes.SqlBinary,
                                ScopeTypes.SqlByte,
                                ScopeTypes.SqlDate,
                                ScopeTypes.SqlDouble,
                                ScopeTypes.SqlGuid,
                                ScopeTypes.SqlMoney,
                                ScopeTypes.SqlSingle,
                                ScopeTypes.SqlDateTime
                            };
            return types;
        }

        /// <summary>
        /// Builds the same CLR-type dictionary as the base, typed for ScalarType.
        /// </summary>
        protected override Dictionary<Type, ScalarType> BuildTypeIndex()
        {
            return Types.ToDictionary(t => t.ClrType);
        }
    }

    /// <summary>
    /// Abstract class extending ScalarType, parameterized by a value type bound Nullable<T> 
    /// Implements common methods related to Nullable<T> of the specified value type
    /// </summary>
    internal abstract class ScalarNullableType<T> : ScalarType<Nullable<T>> where T
        : struct, IComparable<T>
    {
        /// <summary>
        /// The non-nullable counterpart; names, flags, signedness, parsing and formatting are all
        /// delegated to it.
        /// </summary>
        private ScalarValueType<T> nonNullable;

        /// <summary>
        /// Every name s of the non-nullable type yields s?, Nullable&lt;s&gt; and
        /// System.Nullable&lt;s&gt;; for Bool this registers "bool?", "Nullable&lt;bool&gt;",
        /// "System.Nullable&lt;bool&gt;", "System.Boolean?" and so on, with "bool?" as the short
        /// name and the same flags as Bool.
        /// </summary>
        internal ScalarNullableType(ScalarValueType<T> nonNullable)
            : base(nonNullable.CSharpName + "?", nonNullable.FullCSharpName + "?", nonNullable.Names.SelectMany(s => new[] { s + "?", "Nullable<" + s + ">", "System.Nullable<" + s + ">" }), nonNullable.Flags)
        {
            this.nonNullable = nonNullable;
        }

        internal override bool IsUnsigned
        {
            get { return this.nonNullable.IsUnsigned; }
        }


        public override string ToLiteral(Nullable<T> v)
        {
            return v.HasValue ? this.nonNullable.ToLiteral(v.Value) : Null;
        }

        /// <summary>
        /// Produces a cast constant such as "(bool?)true" for true and "null" for null; the value
        /// is formatted through the non-nullable type, so it must be a boxed T.
        /// </summary>
        internal override string ToConstantLiteral(object v)
        {
            return v != null ? "(" + this.nonNullable.CSharpName + "?)" + ((ScalarType)this.nonNullable).ToString(v) : Null;
        }

        public override string ToString(Nullable<T> v)
        {
            // A missing value gives a null reference, not the text "null" that ToLiteral returns.
            return v.HasValue ? this.nonNullable.ToString(v.Value) : null;
        }

        public override bool TryParse(string s, out Nullable<T> v)
        {
            T u;
            if (this.nonNullable.TryParse(s, out u))
            {
                v = new Nullable<T>(u);
                return true;
            }
            v = null;
            return false;
        }

        public override ScopeType AsNonNullable()
        {
            return this.nonNullable;
        }


        /// <summary>
        /// ReferenceEquals boxes both arguments, so only two nulls compare as 0 at that check;
        /// equal values box to separate objects and reach CompareTo. Nulls sort after values:
        /// x=null, y=3 gives 1, and x=3, y=null gives -1.
        /// </summary>
        public override int Compare(Nullable<T> x, Nullable<T> y)
        {
            // compare references (first to cover x,y == null)
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return 1;
            }
            if (y == null)
            {
                return -1;
            }
            return x.Value.CompareTo(y.Value);
        }

        /// <summary>
        /// Null stays null; anything else is converted by the non-nullable type and then wrapped.
        /// </summary>
        public override Nullable<T> ChangeType(Object value)
        {
            return value != null ? new Nullable<T>(this.nonNullable.ChangeType(value)) : null;
        }

    }

    /// <summary>
    /// Abstract class extending ScalarType, parameterized by a value type
    /// Implements common methods related to the underlying value type of the Scalar type (vs. the Nullable<T> of the value type)
    /// </summary>
    internal abstract class ScalarValueType<T> : ScalarType<T> where T
        : struct, IComparable<T>
    {
        internal ScalarValueType(string csharpname, string fullcsharpname, IEnumerable<string> synonyms,
            ScalarTypeFlags flags)
            : base(csharpname, fullcsharpname, synonyms, flags)
        {
        }

        //ScalarType<T> Class Impl
        public override bool IsNullable()
        {
            return false;
        }

        public override ScopeType AsNullable()
        {
            // Finds the matching Nullable<T> scalar by CLR type, so Bool yields BoolQ; it returns
            // null if no nullable form of T is registered, and needs Scalars to have been built.
            return ScopeTypes.Scalars[typeof(Nullable<T>)];
        }

        public override ScopeType AsNonNullable()
        {
            return this;
        }

        public override int Compare(T x, T y)
        {
            return x.CompareTo(y);
        }

        /// <summary>
        /// Delegates to TypeUtils.ChangeType rather than the plain cast in the base class.
        /// </summary>
        public override T ChangeType(Object value)
        {
            return TypeUtils.ChangeType<T>(value);
        }

        /// <summary>
        /// Routes the value through ChangeType before formatting, instead of the direct cast that
        /// ScalarType&lt;T&gt; applies.
        /// </summary>
        public override string ToLiteral(object v)
        {
            return ToLiteral(ChangeType(v));
        }
    }
    #endregion Scalar Type Collection

    // ScopeCasts
    internal class ScopeCasts : Dictionary<ScopeType, ScopeType>
    {
        private ScopeType Source { get; set; }
        public ScopeCasts(ScopeType source)
        {
            this.Source = source;
        }

        /// <summary>
        /// True only when the common type with cast is cast itself. Bool.Casts.CanCastTo(BoolQ):
        /// the table maps BoolQ to BoolQ, so true. BoolQ.Casts.CanCastTo(Bool): the table maps Bool
        /// to BoolQ, which is not Bool, so false.
        /// </summary>
        public virtual bool CanCastTo(ScopeType cast)
        {
            return this.CommonType(cast) == cast;
        }

        /// <summary>
        /// Consults toType's table: CanCastTo(BoolQ, Bool) finds Bool mapped to BoolQ, which equals
        /// toType, so true.
        /// </summary>
        public static bool CanCastTo(ScopeType toType, ScopeType fromType)
        {
            return CommonType(toType, fromType) == toType;
        }

        /// <summary>
        /// Check if an implicit cast exists from fromType to toType.
        /// DateTime need not be handled here because there is no common type between DateTime and DateTimeQ
        /// </summary>
        /// <param name="fromType"></param>
        /// <param name="toType"></param>
        /// <returns></returns>
        internal static bool ImplicitCast(ScopeType fromType, ScopeType toType)
        {
            // handle scalar case, where fromType and toType are exact
            if (ScopeCasts.CommonType(fromType, toType) == toType)
            {
                return true;
            }

            // handle assignable CLR types, e.g. flowing UDTs into object fields
            if (toType?.ClrType != null && fromType?.ClrType != null)
            {
                return toType.ClrType.IsAssignableFrom(fromType.ClrType);
            }

            return false;
        }

        /// <summary>
        /// A type matches itself even without a table entry; a null or unlisted type gives null.
        /// Dictionary keys use the Equals and GetHashCode overrides of ScopeType.
        /// </summary>
        public virtual ScopeType CommonType(ScopeType cast)
        {
            ScopeType t;
            return (cast == Source) ? cast : (cast != null && TryGetValue(cast, out t)) ? t : null;
        }

        /// <summary>
        /// Equal types are their own common type; a null side gives null, and pairs that are not
        /// both scalar give null, so a complex or UDT type only ever matches an equal type.
        /// </summary>
        internal static ScopeType CommonType(ScopeType t1, ScopeType t2)
        {
            if (t1 == t2)
            {
                return t1;
            }
            if (t1 == null || t2 == null)
            {
                return null;
            }
            return (t1.IsScalar && t2.IsScalar) ? t1.Casts.CommonType(t2) : null;
        }
    }

    // Bool
    internal class ScopeTypeBool : ScalarValueType<bool>
    {
        /// <summary>
        /// Bool is flagged Integral and Comparable but not Numeric, so IsNumeric stays false for
        /// it.
        /// </summary>
        internal ScopeTypeBool()
            : base(
                "bool", 
                "System.Boolean", 
                new[] { "Boolean" }, 
                ScalarTypeFlags.Foldable | ScalarTypeFlags.Comparable | ScalarTypeFlags.Integral)
        {
        }

        public override int Size { get { return 1; } }
        public override String CppName { get { return "bool"; } }
        public override String CppCLRName { get { return "System::Boolean"; } }
        internal override bool IsUnsigned { get { return false; } }
        public override string ToLiteral(bool v)
        {
            return ToString(v);   // expect invariant culture
        }
        public override string ToExpression(bool v)
        {
            return ToLiteral(v);   // expect invariant culture
        }
        public override string ToString(bool v)
        {
            // Always lowercase, unlike bool.ToString, which gives "True" and "False".
            return v ? "true" : "false";   // expect invariant culture
        }
        public override bool TryParse(string s, out bool v)
        {
            // bool.TryParse ignores case and surrounding whitespace, so " TRUE " parses as true.
            return bool.TryParse(s, out v); // match any case
        }
        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlBit;
        }
        public override bool IsRemotable
        {
            get { return true; }
        }
        /// <summary>
        /// Bool paired with Bool stays Bool, and Bool paired with BoolQ widens to BoolQ; no other
        /// type has a common type with Bool.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this) { 
                { ScopeTypes.Bool, ScopeTypes.Bool }, 
                { ScopeTypes.BoolQ, ScopeTypes.BoolQ }, 
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.Bool; } }
        public override bool IsMDFRemotable { get { return true; } }
    }

    // Nullable<bool>
    internal class ScopeTypeBoolQ : ScalarNullableType<bool>
    {
        internal ScopeTypeBoolQ()
            : base(ScopeTypes.Bool)
        {
        }

        public override int Size { get { return 1; } }
        public override String CppName { get { return "NativeNullable<bool>"; } }
        public override String CppCLRName { get { return "System::Nullable<System::Boolean>"; } }
        /// <summary>
        /// Emits a typed literal such as "((bool?)true)", so the expression keeps its nullable
        /// type.
        /// </summary>
        public override string ToExpression(bool? v)
        {
            return ToTypedLiteral(v);
        }
        public override SqlScalarType ToSqlType()
        {
            return ScopeTypes.SqlBit;
        }
        public override bool IsRemotable
        {
            get { return false; }
        }
        /// <summary>
        /// Any pairing with Bool or BoolQ widens to BoolQ, so a nullable bool can receive either
        /// type but cannot be cast to plain Bool.
        /// </summary>
        internal override ScopeCasts DetermineCasts()
        {
            return new ScopeCasts(this) { 
                { ScopeTypes.Bool, ScopeTypes.BoolQ }, 
                { ScopeTypes.BoolQ, ScopeTypes.BoolQ }, 
            };
        }
        internal override ScopeTypes.TypeIds Id { get { return ScopeTypes.TypeIds.BoolQ; } }
        public override bool IsMDFRemotable { get { return true; } }
    }
}
