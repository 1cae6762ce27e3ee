using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Resolves assemblies the runtime cannot find by loading copies embedded as manifest resources in
/// the executing assembly.
/// </summary>
internal partial class Module
{
    private static Dictionary<string, Assembly> assemblies;

    // Runs when the program's module is loaded, before Program.Main is compiled: Main names the
    // main window, whose fields' types come from embedded libraries.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterResolver()
    {
        assemblies = new Dictionary<string, Assembly>();
        AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
    }

    private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
    {
        string resourceName = "Vitevic.EmbeddedAssembly." + new AssemblyName(args.Name).Name + ".dll";
        // Returning the cached Assembly keeps repeated requests on one loaded copy instead of
        // loading the bytes again.
        if (assemblies.ContainsKey(resourceName))
        {
            return assemblies[resourceName];
        }

        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        try
        {
            if (stream != null)
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                Assembly assembly = Assembly.Load(data);
                assemblies[resourceName] = assembly;
                return assembly;
            }
        }
        finally
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }
        // Null tells the runtime this handler has no match, so resolution fails normally.
        return null;
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks the method that the compiler calls from the module's initializer (.NET Framework lacks the attribute).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
