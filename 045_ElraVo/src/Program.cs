using System;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Windows;
using ArcGIS.Desktop.Core;

namespace ElraVo
{
  class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      // Setup an event handler to resolve dependencies on local machine
      AssemblyLoadContext.Default.Resolving += Default_Resolving;

      //Load the Core assembly before the application is started.
      string coreAssemblyPath = Path.Combine(AppContext.BaseDirectory, @"Extensions\Core\ArcGIS.Desktop.Core.dll");
      AssemblyLoadContext.Default.LoadFromAssemblyPath(coreAssemblyPath);

      //Start the application
      Run();
    }

    private static Assembly Default_Resolving(AssemblyLoadContext context, AssemblyName name)
    {
      //WebView2Loader is special because it ships a special dll for each architecture.
      if (name.Name.Contains("WebView2Loader"))
      {
        // Always the win-x64 folder, whatever the process architecture.
        return Assembly.LoadFile(Path.Combine(AppContext.BaseDirectory, @"runtimes\win-x64\native", $"{name.Name}.dll"));
      }

      string assemblyPath = Path.Combine(AppContext.BaseDirectory, $"{name.Name}.dll");
      if (File.Exists(assemblyPath))
      {
        return context.LoadFromAssemblyPath(assemblyPath);
      }

      // Null means this handler found nothing, so the load fails unless another handler resolves
      // it.
      return null;
    }

    /// <summary>
    /// Keeps Main from referencing ArcGIS.Desktop.Core types, so they resolve only when Run is
    /// compiled, after the resolver is registered and the core preloaded.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Run() { ((Application)new ArcGIS.Desktop.Core.ProApp()).Run(); }
  }
}
