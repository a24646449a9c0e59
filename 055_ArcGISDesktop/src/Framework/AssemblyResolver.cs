using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Finds the assemblies that the runtime does not find beside the program: the extensions'
  /// assemblies, which the start registers by name with the path of their Extensions folder, and
  /// the program's own assemblies when an add-in was built against an earlier version of them.
  /// </summary>
  public sealed class AssemblyResolver
  {
    private readonly Version _version;
    private readonly Dictionary<string, string> _extensions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly object _lock = new object();

    /// <summary>Resolves for the default load context; version is the framework's.</summary>
    internal AssemblyResolver(Version version) : this(version, AssemblyLoadContext.Default)
    {
    }

    internal AssemblyResolver(Version version, AssemblyLoadContext context)
    {
      _version = version;
      context.Resolving += (ctx, name) => Resolve(ctx, name);
    }

    /// <summary>Registers an extension's assembly: name as the extension lists it, path of its file.</summary>
    public void AddExtensionAssembly(string name, string path)
    {
      if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
        return;
      if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        name = name.Substring(0, name.Length - 4);
      lock (_lock)
        _extensions[name] = path;
    }

    /// <summary>
    /// The registered extension assembly of the name, loaded from its folder; else an assembly of
    /// that name already loaded whose version is no newer than the framework's, when the request
    /// is for that version or an earlier one; else null.
    /// </summary>
    internal Assembly Resolve(AssemblyLoadContext context, AssemblyName name)
    {
      string path;
      lock (_lock)
        _extensions.TryGetValue(name.Name, out path);
      if (path != null && File.Exists(path))
        return context.LoadFromAssemblyPath(Path.GetFullPath(path));

      if (name.Version != null && _version != null && name.Version > _version)
        return null;
      foreach (Assembly loaded in context.Assemblies)
      {
        if (string.Equals(loaded.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase))
          return loaded;
      }
      return null;
    }
  }
}
