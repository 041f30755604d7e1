/*
 * Holds a shared map of string keys to instances, and builds objects by type name.
 */
using System;
using System.Collections.Generic;

namespace App.Registry;

internal class ServiceLocator
{
	private static readonly string AssemblyName = typeof(ServiceLocator).Assembly.GetName().Name;

	private static readonly Dictionary<string, object> Services = new Dictionary<string, object>();

	public static void Register(string key, object instance)
	{
		// Registering an existing key replaces its instance.
		Services[key] = instance;
	}

	public static object Resolve(string key)
	{
		if (Services.TryGetValue(key, out var value))
		{
			return value;
		}
		return null;
	}

	public static object CreateByTypeName(string typeName)
	{
		try
		{
			// For typeName "Foo" in assembly "App", this looks up "App.Foo"; an unresolved name
			// gives null.
			Type type = Type.GetType(AssemblyName + "." + typeName);
			return (!(type == null)) ? Activator.CreateInstance(type) : null;
		}
		catch
		{
			// Construction failures, such as a missing public parameterless constructor, also
			// yield null.
			return null;
		}
	}
}
