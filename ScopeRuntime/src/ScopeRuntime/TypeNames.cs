/*
 * Turns CLR Type objects into name strings for generated code. The C# form recurses through
 * declaring types, generic arguments and array element types. It writes generics with angle
 * brackets and arrays in C# bracket order. The no-parameter form only joins nested names and keeps
 * the backtick arity. A shorthand form prefers a supported scope type's C# name when one exists.
 */
using System;
using System.Text;

namespace ScopeRuntime
{
    internal class TypeNames
    { 
        internal static string GetFullCSharpName(Type t)
        {
            return GetNonCachedFullCSharpName(t);
        }

        internal static string GetFullNameNoParam(Type t)
        {
            if (t.Namespace != null)
            {
                // For a nested type Inner inside generic Outer<T>, this gives the namespace plus
                // "Outer`1.Inner", with no type arguments.
                return (t.Namespace + "." + CombineShortNames(t));
            }
            else
            {
                return CombineShortNames(t);
            }
        }

        internal static string GetCSharpShortCutOrFullName(Type t)
        {
            ScopeType tp = ScopeTypes.Supported[t];
            // Types not in the supported set fall back to the full C# name.
            if (tp == default (ScopeType))
            {
                return GetFullCSharpName(t);
            }

            return tp.CSharpName;
        }

        private static string GetNonCachedFullCSharpName(Type t)
        {
            if (t.IsGenericParameter)
            {
                // A generic parameter such as T is written by its bare name.
                return t.Name;
            }

            Type[] genericArgs = null;
            if (t.IsGenericType)
            {
                genericArgs = t.GetGenericArguments();
            }

            return GetNonCachedFullCSharpName(t, genericArgs);
        }

        public static string GetNonCachedFullCSharpName(Type t, Type[] genericArgs)
        {
            var i = 0;
            // Array types skip this prefix because their element type's full name already carries
            // the namespace.
            if (t.Namespace != null && !t.IsArray)
            {
                return t.Namespace.Replace(Type.Delimiter, '.') + "." + ConvertShortNamesToCSharp(t, genericArgs, ref i);
            }
            return ConvertShortNamesToCSharp(t, genericArgs, ref i);            
        }

        // Return name only for the specific type
        private static string GetShortCSharpName(Type t, Type[] genericArgs, ref int offset)
        {
            if (t.IsArray)
            {
                // The new brackets go before the element name's own trailing brackets, turning CLR
                // order into C# order. For C# int[][,], the element name is "System.Int32[,]",
                // giving "System.Int32[][,]". Each extra rank adds a comma, as in "[,]".
                var s = GetFullCSharpName(t.GetElementType());
                var i = FindFirstArrayBracket(s);
                var result = new StringBuilder(s.Substring(0, i));
                result.Append('[');
                result.Append(',', t.GetArrayRank() - 1);
                result.Append(']');
                result.Append(s.Substring(i));
                return result.ToString();
            }

            if (!t.IsGenericType)
            {
                return t.Name;
            }
            
            var quot = t.Name.IndexOf('`');
            var shortName = quot >= 0 ? t.Name.Substring(0, quot) : t.Name;

            // For nested generics this count includes the enclosing types' arguments, and offset
            // counts those already printed. For Outer<A>.Inner<B>, Outer prints <A> and sets
            // offset to 1, then Inner prints only <B>.
            var genericArgumentsCount = t.GetGenericArguments().Length;
            if (offset < genericArgumentsCount)
            {
                var genericArguments = new StringBuilder();
                genericArguments.Append(GetFullCSharpName(genericArgs[offset]));
                for (var i = offset + 1; i < genericArgumentsCount; i++)
                {
                    genericArguments.Append(", " + GetFullCSharpName(genericArgs[i]));
                }
                shortName = shortName + "<" + (genericArguments.ToString()) + ">";
            }

            // Passed back so the next nested level starts after these arguments.
            offset = genericArgumentsCount;
            return shortName;
        }

        // Convert Type to name (C# name). 
        private static string ConvertShortNamesToCSharp(Type t, Type[] genericArgs, ref int offset)
        {
            string surroundingTypes = string.Empty;
            if (t.DeclaringType != null)
            {
                // Enclosing types print first and share one offset along the chain.
                surroundingTypes = ConvertShortNamesToCSharp(t.DeclaringType, genericArgs, ref offset) + ".";
            }
            return surroundingTypes + GetShortCSharpName(t, genericArgs,ref offset);
        }


        // Return type name with enclosing type
        private static string CombineShortNames(Type t)
        {
            if (t.DeclaringType != null)
            {
                return CombineShortNames(t.DeclaringType) + "." + t.Name;
            }
            return t.Name;
        }

        internal static int FindFirstArrayBracket(string valueTypeName)
        {
            // Walks back over trailing bracket groups and returns the index of their first '[', or
            // the length if there are none. "System.Int32[][,]" gives 12, while an unmatched ']'
            // throws ArgumentException.
            int i = valueTypeName.Length - 1;
            while (valueTypeName[i] == ']')
            {
                --i;
                while (i >= 0 && valueTypeName[i] != '[')
                {
                    --i;
                }
                 
                --i;

                if (i < 0)
                {
                    throw new ArgumentException("Invalid type name: " + valueTypeName);
                }
            }
            return i + 1;
        }
    }
}
