/*
 * Runs a tool through the geoprocessing module that the framework model finds by its configuration
 * id. The engine is replaced by RunService. Start resets the model, loads the module's
 * configuration file from the source tree, registers the fake and clears the module's cached
 * service, so the module picks the fake up. End undoes the registration and the cache, so the next
 * test in the collection starts clean. The fake records the values it got, raises a start event
 * and a message, asks about cancelling and returns a fixed result XML. From that XML the tests
 * check the result's values, messages, events and cancel state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // A tool run as the core's Geoprocessing.ExecuteToolAsync makes it: the geoprocessing module, found by its
  // configuration's id as the core's IGeoprocessing2, hands the run to the engine's service and reads the result back.
  [Collection("Framework model")]
  public class ExecuteToolTests
  {
    /// <summary>
    /// CallerFilePath gives this source file's path at compile time; two levels up from its folder
    /// is the repository folder holding 019_ArcGISDesktop.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The engine as far as a run goes: it reports the run's start and a message, asks whether to cancel, and answers
    // the result as the history keeps it.
    private sealed class RunService : IGPService, IDesktopServiceRegisterSync
    {
      public void Advise(object pSync) { }
      public void Unadvise() { }
      /// <summary>
      /// Set by ExecuteTool so a test can check the values the module handed over.
      /// </summary>
      internal string[] Values;
      public void SetOption(string name, string value) { }
      public string QueryTools(string toolboxPath) => "<tools/>";
      public string QueryDatatypesInfo() => "<datatypes/>";
      public IGPToolProcessor NewToolProcessor(string toolPath) => null;
      public IGPToolPropertyEditor ToolPropertyEditor(string toolPath) => null;
      public int GenerateNextSuggestion(int[] prompt, float temperature, float topp) => 0;
      public string RepairToolbox(string sourcePath, string newPath) => null;
      IGPModelToolProcessor IGPService.NewModelToolProcessor() => null;
      string IGPService.ExecuteTool(string toolPath, string[] values, string[] environmentNames, string[] environmentValues, int flags, IGPToolExecuteSync sync)
      {
        Values = values;
        // The start event is raised before the message, which fixes the order of the events the
        // test expects.
        sync.OnBeginExecute("h:run1.xml");
        sync.OnMessage("<msg type='0'>Start Time</msg>");
        // An answer of -1 from IsCanceled becomes err_code 1; any other answer gives 0.
        var code = sync.IsCanceled() == -1 ? 1 : 0;
        // Only out_fc has output='true', so the result's Values hold only its path, while in_table
        // echoes the first value passed in.
        return $"<result err_code='{code}'><tool name='{toolPath}'/><params>" +
          $"<param name='in_table' datatype='GPTableView' output='false'>{values[0]}</param>" +
          "<param name='out_fc' datatype='DEFeatureClass' output='true'>C:\\data\\out.gdb\\points</param></params>" +
          "<return_value>C:\\data\\out.gdb\\points</return_value><messages><msg type='0'>Start Time</msg></messages></result>";
      }
    }

    /// <summary>
    /// IsAssignableFrom both asserts the type and returns the module cast to it.
    /// </summary>
    private static IGeoprocessing2 Module() =>
      Assert.IsAssignableFrom<IGeoprocessing2>(Model.FindModule("esri_geoprocessing_module"));

    private static RunService Start()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "019_ArcGISDesktop", "src", "ADGeoProcessing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.GeoProcessing.dll"));
      var service = new RunService();
      ServiceManager.Register<IGPService>(service);
      // The module keeps its service in a static field, so clearing it makes it look up the fake
      // registered just above.
      ServiceField.SetValue(null, null);
      return service;
    }

    private static void End()
    {
      ServiceManager.Register<IGPService>(null);
      ServiceField.SetValue(null, null);
    }

    // The module keeps the service it found first; the tests ask for it afresh.
    private static readonly FieldInfo ServiceField = typeof(GeoprocessingModule).GetField("_srv", BindingFlags.NonPublic | BindingFlags.Static);

    [Fact]
    public void ExecuteToolAsync_RunsOnTheEngine_AndReadsTheResultAndEvents()
    {
      var service = Start();
      try
      {
        var events = new List<(string name, object value)>();
        // The callback locks the list so adds from whichever thread raises an event don't race.
        var result = Module().ExecuteTool("management.XYTableToPoint", new[] { "trees.csv" }, null, null,
          (name, o) => { lock (events) events.Add((name, o)); }, GPExecuteToolFlags.None).GetAwaiter().GetResult();

        Assert.Equal(new[] { "trees.csv" }, service.Values);
        Assert.False(result.IsFailed);
        Assert.Equal(new[] { "C:\\data\\out.gdb\\points" }, result.Values);
        Assert.Equal("C:\\data\\out.gdb\\points", result.ReturnValue);
        Assert.Equal("Start Time", result.Messages.Single().Text);
        // Three events arrive: the two the fake raised, then OnEndExecute raised by the module.
        Assert.Equal(new[] { "OnBeginExecute", "OnMessage", "OnEndExecute" }, events.Select(it => it.name));
        // OnEndExecute carries the same result object that the task returns.
        Assert.Same(result, events.Last().value);
      }
      finally
      {
        // Runs in finally so a failed assertion still unregisters the fake.
        End();
      }
    }

    // A run whose token is cancelled is told so by the engine's question, and ends as cancelled (and failed).
    [Fact]
    public void ExecuteToolAsync_CancelledToken_EndsCancelled()
    {
      Start();
      try
      {
        // The token is cancelled from the start, so the cancel question already sees it during the
        // run.
        var cancelled = new CancellationToken(true);
        var result = Module().ExecuteTool("management.XYTableToPoint", new[] { "trees.csv" }, null, (CancellationToken?)cancelled, null,
          GPExecuteToolFlags.None).GetAwaiter().GetResult();
        Assert.True(result.IsCanceled);
        // A cancelled run counts as failed too.
        Assert.True(result.IsFailed);
      }
      finally
      {
        // Undoes Start even when an assertion fails.
        End();
      }
    }
  }
}
