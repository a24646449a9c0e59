using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Small helpers the editing code shares.</summary>
  internal static partial class EditUtil
  {
    /// <summary>
    /// Handles an exception that is caught so that a UI callback goes on: it is written to the
    /// trace listeners and not rethrown.
    /// </summary>
    internal static void BlindCatchHandler(Exception e)
    {
      Trace.TraceWarning("Editing: exception caught and not rethrown: {0}", e);
    }

    /// <summary>Starts the function's task without awaiting it; a fault, thrown or of the task, is handled and not raised again.</summary>
    internal static void BlindCatchNonAwait(Func<System.Threading.Tasks.Task> function) => NonAwaitCall(() => SafeCall(function));

    /// <summary>Reports a fault the editing code found and goes on (written to the trace listeners).</summary>
    internal static void MessageError(string message)
    {
      Trace.TraceError("Editing: {0}", message);
    }

    /// <summary>Whether editing handles the layer's kind: layers of features (feature, annotation, dimension layers).</summary>
    internal static bool IsLayerTypeSupported(Layer layer) => layer is BasicFeatureLayer;

    /// <summary>Whether the layer comes from a tiled (cached) service, whose features cannot be edited. On the worker thread.</summary>
    internal static bool IsTiledService(Layer layer) => layer.GetDefinition() is CIMTiledServiceLayer;

    /// <summary>The layer as a layer of features (feature, annotation, dimension layer); null for any other layer.</summary>
    internal static BasicFeatureLayer GetAsBasicFeatureLayer(Layer layer) => layer as BasicFeatureLayer;

    /// <summary>Whether the application runs under a Standard or Advanced licence (the licensing's level).</summary>
    internal static bool HasStandardLicense() => LicenseInformation.Level >= LicenseLevels.Standard;

    /// <summary>Runs the task without awaiting it (the core's Util.NonAwaitCall: a fault is raised again under the caller's name; afterwards always runs).</summary>
    internal static void NonAwaitCall(System.Threading.Tasks.Task task, Action afterwards = null, [System.Runtime.CompilerServices.CallerMemberName] string callerName = "") =>
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(task, afterwards, callerName);

    /// <summary>Starts the function's task without awaiting it, as NonAwaitCall(Task) does.</summary>
    internal static void NonAwaitCall(Func<System.Threading.Tasks.Task> function, Action afterwards = null, [System.Runtime.CompilerServices.CallerMemberName] string callerName = "") =>
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(function, afterwards, callerName);

    /// <summary>Runs the function on the worker thread: at once when already on it, else queued there.</summary>
    internal static System.Threading.Tasks.Task ConditionalStartNew(Func<System.Threading.Tasks.Task> function) =>
      ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.OnWorker ? function() : ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(function);

    /// <summary>
    /// The distance, given in the linear unit of the spatial reference (meters when it has none or
    /// an angular one), in the linear unit of the code.
    /// </summary>
    internal static double ConvertDistanceFromLayerUnit(double distance, ArcGIS.Core.Geometry.SpatialReference spatialReference, int linearUnitCode)
    {
      var layerUnit = spatialReference?.Unit as ArcGIS.Core.Geometry.LinearUnit ?? ArcGIS.Core.Geometry.LinearUnit.Meters;
      return ArcGIS.Core.Geometry.LinearUnit.CreateLinearUnit(linearUnitCode).ConvertFromMeters(layerUnit.ConvertToMeters(distance));
    }

    /// <summary>Throws when called off the worker (main CIM) thread.</summary>
    internal static void ValidateMainCIMThread() => ArcGIS.Desktop.Internal.Mapping.Utilities.EnsureWorkerThread();

    /// <summary>Runs the function on a background thread and hands back its result.</summary>
    internal static System.Threading.Tasks.Task<T> RunOnBackground<T>(Func<T> function) => System.Threading.Tasks.Task.Run(function);

    /// <summary>Whether the caller runs on the UI thread (or no application runs).</summary>
    internal static bool OnUIThread => System.Windows.Application.Current?.Dispatcher.CheckAccess() ?? true;

    /// <summary>Reports a fault when the test fails and goes on.</summary>
    internal static void Assert(bool test)
    {
      if (!test)
        MessageError("Assert failed");
    }

    /// <summary>The items that are not null.</summary>
    internal static IEnumerable<T> SkipDefault<T>(this IEnumerable<T> items) where T : class => Safe(items).Where(item => item != null);

    /// <summary>What to do when a property of the name changes; Publish runs it, names without an entry do nothing.</summary>
    internal sealed class PropertyChangedEventsDictionary : Dictionary<string, Action>
    {
      internal void Publish(string propertyName)
      {
        if (propertyName != null && TryGetValue(propertyName, out var action))
          action();
      }
    }

    /// <summary>Whether the layer is an annotation or dimension layer.</summary>
    internal static bool IsAnnotationOrDimension(this Layer layer) => layer is AnnotationLayer || layer is DimensionLayer;

    /// <summary>The geometry type of the layer's features; Unknown for a layer of no features.</summary>
    internal static ArcGIS.Core.Geometry.GeometryType GetShapeType(Layer layer) => (layer as BasicFeatureLayer)?.ShapeType switch
    {
      mitaDorType.mitaDorPoint => ArcGIS.Core.Geometry.GeometryType.Point,
      mitaDorType.mitaDorMultipoint => ArcGIS.Core.Geometry.GeometryType.Multipoint,
      mitaDorType.mitaDorPolyline or mitaDorType.mitaDorLine => ArcGIS.Core.Geometry.GeometryType.Polyline,
      mitaDorType.mitaDorPolygon => ArcGIS.Core.Geometry.GeometryType.Polygon,
      mitaDorType.mitaDorEnvelope => ArcGIS.Core.Geometry.GeometryType.Envelope,
      mitaDorType.mitaDorMultiPatch => ArcGIS.Core.Geometry.GeometryType.Multipatch,
      _ => ArcGIS.Core.Geometry.GeometryType.Unknown
    };

    /// <summary>The items, or none for a null list.</summary>
    internal static IEnumerable<T> Safe<T>(this IEnumerable<T> list) => list ?? Enumerable.Empty<T>();

    /// <summary>Whether the framework's state (condition) of the ID is active.</summary>
    internal static bool IsStateActive(string stateID) => FrameworkApplication.State.Contains(stateID);

    /// <summary>Whether the layer or table is one of a knowledge graph layer's sublayers or tables.</summary>
    internal static bool IsKGSubLayer(MapMember mapMember) =>
      (mapMember as Layer)?.Parent is KnowledgeGraphLayer || (mapMember as StandaloneTable)?.Parent is KnowledgeGraphLayer;

    /// <summary>
    /// Whether the map holds maritime data: a layer or table of it in a geodatabase that holds the
    /// S-100 code mapping table or the S-57 PLTS_FREL class (the tables the maritime data states
    /// are activated from, for the active map only). On the worker thread.
    /// </summary>
    internal static bool IsMaritimeMap(Map map)
    {
      if (map == null)
        return false;

      var members = map.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>().Cast<MapMember>().Concat(map.GetStandaloneTablesAsFlattenedList());
      foreach (var member in members)
      {
        try
        {
          using (var table = Attributes.Inspector.GetTable(member))
          using (var datastore = table?.GetDatastore())
          {
            var geodatabase = datastore as Geodatabase;
            if (geodatabase == null)
              continue;
            var syntax = geodatabase.GetSQLSyntax();
            var (owner, dbo, _) = syntax.ParseTableName(table.GetName());
            if (HasTable(geodatabase, syntax.QualifyTableName(owner, dbo, "S100CodeMapping")) ||
                HasTable(geodatabase, syntax.QualifyTableName(owner, dbo, "PLTS_FREL")))
              return true;
          }
        }
        catch (Exception e)
        {
          BlindCatchHandler(e);
        }
      }
      return false;
    }

    private static bool HasTable(Geodatabase geodatabase, string tableName)
    {
      try
      {
        using (geodatabase.GetDefinition<TableDefinition>(tableName))
          return true;
      }
      catch (ArcGIS.Core.Data.Exceptions.GeodatabaseTableException)
      {
        return false;
      }
    }
  }
}
