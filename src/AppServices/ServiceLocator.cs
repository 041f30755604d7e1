/*
 * Keeps a static key-to-object table shared across the process, and builds objects from short type
 * names, returning null for unknown keys or types.
 */
using System;
using System.Collections.Generic;

namespace AppServices
{
    internal class ServiceLocator
    {
        private static readonly string AssemblyName = typeof(ServiceLocator).Assembly.GetName().Name;
        private static readonly Dictionary<string, object> Entries = new Dictionary<string, object>();

        public static void Register(string key, object value)
        {
            // Assigning through the indexer replaces any earlier entry for the same key instead of
            // throwing.
            Entries[key] = value;
        }

        public static object Resolve(string key)
        {
            object value;
            return Entries.TryGetValue(key, out value) ? value : null;
        }

        public static object CreateByName(string name)
        {
            try
            {
                // For example, name "Main" resolves to AssemblyName + ".services.appwin.Main".
                var type = Type.GetType(AssemblyName + ".services.appwin." + name);
                return type == null ? null : Activator.CreateInstance(type);
            }
            catch
            {
                // Activation failures, such as a missing parameterless constructor, also come back
                // as null.
                return null;
            }
        }
    }
}
