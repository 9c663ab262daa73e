// Stand-in for the maker's shared library (EsApplication.dll): attribute lookup on assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Es.Common.Extensions
{
    public static class AssemblyExtensions
    {
        /// <summary>The assembly-level attributes of type T, e.g. module declarations.</summary>
        public static IEnumerable<T> GetAttributes<T>(this Assembly assembly) where T : Attribute
        {
            return assembly.GetCustomAttributes(typeof(T), false).Cast<T>();
        }
    }
}
