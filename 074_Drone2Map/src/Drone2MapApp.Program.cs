/*
 * Starts the Drone2Map desktop application after preparing assembly loading. Main first attaches a
 * resolver to the default load context, then eagerly loads every listed extension assembly that
 * exists under the application base directory, and only then calls Run, which creates and runs
 * Drone2MapApp. The resolver handles names the runtime cannot find by itself: WebView2Loader names
 * are loaded from the native runtimes folder, and any other name is looked for as a DLL in the
 * base directory.
 */
using ArcGIS.Desktop.Drone2Map;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace Drone2Map
{
    class Program
    {
        /// <summary>
        /// Runs the main thread in a single-threaded COM apartment, which Windows UI frameworks
        /// require.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The handler is attached before preloading so that dependencies of the preloaded
            // assemblies can already be resolved through it.
            AssemblyLoadContext.Default.Resolving += Default_Resolving;
            foreach (var item in new List<string>() { System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Analyst3D\\ArcGIS.Desktop.Analyst3D.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\ArcGISSearch\\ArcGIS.Desktop.Search.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Catalog\\ArcGIS.Desktop.Catalog.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Charts\\ArcGIS.Desktop.Charts.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Core\\ArcGIS.Desktop.Core.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\DataSourcesRaster\\ArcGIS.Desktop.DataSourcesRaster.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\ArcGIS.Desktop.Drone2Map.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\ArcGIS.Desktop.Drone2Map.Resources.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\log4net.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\LumenWorks.Framework.IO.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\XmpCore.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Drone2Map\\MetadataExtractor.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Editing\\ArcGIS.Desktop.Editing.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Editing\\ArcGIS.Desktop.Editing.PushPull.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\GeoProcessing\\ArcGIS.Desktop.GeoProcessing.BDC.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\GeoProcessing\\ArcGIS.Desktop.GeoProcessing.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\GeoProcessing\\ArcGIS.Desktop.GeoProcessing.SAModels.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\GeoProcessing\\Geoprocessing.Controls.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Layout\\ArcGIS.Desktop.Layouts.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Mapping\\ArcGIS.Desktop.Mapping.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Metadata\\ArcGIS.Desktop.Metadata.dll"),
System.IO.Path.Combine(AppContext.BaseDirectory, "Extensions\\Sharing\\ArcGIS.Desktop.Sharing.dll")})
            {
                // Missing files are skipped without error, so an install lacking an extension
                // still starts.
                if (System.IO.File.Exists(item))
                    System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(item);
            }

            Run();

        }

        /// <summary>
        /// The runtime calls this only after its own probing has failed for the requested name.
        /// </summary>
        private static Assembly? Default_Resolving(AssemblyLoadContext context, AssemblyName name)
        {

            // The loader is looked up under runtimes\win-x64\native by its requested name with
            // the .dll extension added.
            if (name.Name.Contains("WebView2Loader"))
            {
                // This part fixing a WebView2 issue when the runtime directory is different from program directory
                return Assembly.LoadFile(System.IO.Path.Combine(AppContext.BaseDirectory, "runtimes\\win-x64\\native", name.Name + ".dll"));
            }

            // For example, a request for log4net is looked for as log4net.dll directly in the base
            // directory, not in the Extensions subfolders.
            string assemblypath = System.IO.Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            if (System.IO.File.Exists(assemblypath))
                return context.LoadFromAssemblyPath(assemblypath);

            // Returning null leaves the request unresolved, so loading fails unless another
            // handler supplies the assembly.
            return null;
        }

        /// <summary>
        /// Keeping the Drone2MapApp reference in a separate non-inlined method keeps the JIT from
        /// loading its assembly while compiling Main, before the resolver and the preloads are in
        /// place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Run()
        {
            new Drone2MapApp().Run();
        }


    }
}
