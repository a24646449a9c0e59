/*
 * Loads a custom step class from an assembly by reflection and wraps the new instance in a
 * ManagedCustomStepWrapper. With no assembly path, it uses a fixed DLL beside the executing
 * assembly and puts a namespace prefix before the class name. Any load failure is logged at level
 * 3, which the default log level still writes, and then rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal static class ManagedCustomStepWrapperFactory
  {
    private const string asmName = "JTXDesktopStepsManaged.dll";
    /// <summary>
    /// Computed once, when the type is first used.
    /// </summary>
    private static string defaultPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), asmName);

    public static ManagedCustomStepWrapper GetStep(string wrappedClassName, string assemblyPath = null)
    {
      var wrapper = new ManagedCustomStepWrapper();
      bool useDefault = string.IsNullOrWhiteSpace(assemblyPath);
      string path = useDefault ? defaultPath : assemblyPath;
      // GetStep("Foo") looks up "JTXDesktopSteps.Foo" in defaultPath, while GetStep("My.Step",
      // "other.dll") looks up "My.Step" unchanged.
      string typename = useDefault ? "JTXDesktopSteps." + wrappedClassName : wrappedClassName;
      Logger.Log(()=>{return string.Format("Loading assembly {0}, Type = {1}", path, typename);});

      try
      {
        var assembly = Assembly.LoadFrom(path);
        // With throwOnError set to true, a missing type throws instead of returning null, so it
        // reaches the catch block.
        var type = assembly.GetType(typename, true);
        // The type needs a public parameterless constructor.
        object obj = Activator.CreateInstance(type);
        wrapper.Initialize(obj);
      }
      catch (Exception ex)
      {
        //Failed to dynamically load assembly
        Logger.Log(()=>{return "Failed to load managed custom step: " + ex.Message;}, 3);
        throw;
      }

      return wrapper;
    }
  }
}
