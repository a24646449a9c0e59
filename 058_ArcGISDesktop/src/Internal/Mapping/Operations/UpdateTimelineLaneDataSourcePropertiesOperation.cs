/*
 * Applies property changes to timeline lane data sources as an undoable operation. The generic
 * base class does the updating. This class supplies the name templates, how to get an id and a
 * printable name, and which timeline service method to call. The constructors turn their inputs
 * into parallel arrays, using Enumerable.Repeat to repeat a single timeline or data source once
 * per entry, and pass them to Initialize. The static CreateAndApplyOperation overloads either push
 * the operation through the map's operation manager, or, when placeOnOperationStack is false, call
 * Do directly so no undo entry is recorded. The async overloads queue these on the worker thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal sealed class UpdateTimelineLaneDataSourcePropertiesOperation : UpdateTimelineOperationBase<TimelineLaneDataSource, TimelineLaneDataSourceProperty, ITimelineLaneDataSourcePropertySet>
  {
    #region Constructors
    /// <summary>
    /// Wraps the single property and value into one-element arrays and reuses the array
    /// constructor.
    /// </summary>
    internal UpdateTimelineLaneDataSourcePropertiesOperation(TimelineLaneDataSource timelineLaneDataSource,
      TimelineLaneDataSourceProperty property, object value)
      : this(timelineLaneDataSource, new[] { property }, new[] { value })
    {
    }

    internal UpdateTimelineLaneDataSourcePropertiesOperation(TimelineLaneDataSource timelineLaneDataSource,
      TimelineLaneDataSourceProperty[] properties, object[] values)
      : base(timelineLaneDataSource?.Timeline?.Map)
    {
      // _map here is the value left by the base constructor; without a timeline or map, Initialize
      // is skipped.
      if (timelineLaneDataSource?.Timeline == null || _map == null)
        return;

      // Repeat is sized by the property count. For example, 3 properties give 3 copies of the
      // timeline and 3 of the data source, so index i of each array lines up with property i.
      // properties must be non-null.
      var timelines = Enumerable.Repeat(timelineLaneDataSource.Timeline, properties.Length).ToArray();
      var timelineLaneDataSources = Enumerable.Repeat(timelineLaneDataSource, properties.Length).ToArray();
      Initialize(_map, timelines, timelineLaneDataSources, properties, values);
    }

    /// <summary>
    /// Takes the map from the first timeline; the arrays are expected to be parallel.
    /// </summary>
    internal UpdateTimelineLaneDataSourcePropertiesOperation(Timeline[] timelines, TimelineLaneDataSource[] timelineLaneDataSources,
      TimelineLaneDataSourceProperty[] properties, object[] values)
      : base(timelines?.FirstOrDefault()?.Map)
    {
      // Null or empty data sources or timelines skip Initialize; properties and values are not
      // checked here.
      if (timelineLaneDataSources == null || (timelineLaneDataSources.Length < 1) || (timelines == null) || (timelines.Length == 0))
        return;

      Initialize(timelines[0]?.Map, timelines, timelineLaneDataSources, properties, values);
    }
    #endregion

    #region Internal Static Methods
    internal static Task CreateAndApplyOperationAsync(Timeline timeline, TimelineLaneDataSource[] timelineLaneDataSources,
      TimelineLaneDataSourceProperty[] properties, object[] values, bool placeOnOperationStack = true)
    {
      // Each async overload runs its synchronous counterpart inside QueuedTask.Run to satisfy
      // EnsureWorkerThread.
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timeline, timelineLaneDataSources, properties, values, placeOnOperationStack);
      });
    }

    internal static Task CreateAndApplyOperationAsync(TimelineLaneDataSource timelineLaneDataSource, TimelineLaneDataSourceProperty[] properties, object[] values, bool placeOnOperationStack = true)
    {
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timelineLaneDataSource, properties, values, placeOnOperationStack);
      });
    }

    internal static Task CreateAndApplyOperationAsync(TimelineLaneDataSource timelineLaneDataSource, TimelineLaneDataSourceProperty property, object value,
      bool placeOnOperationStack = true)
    {
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timelineLaneDataSource, property, value, placeOnOperationStack);
      });
    }
    #endregion

    #region Internal Instance Methods
    internal static void CreateAndApplyOperation(Timeline timeline, TimelineLaneDataSource[] timelineLaneDataSources,
      TimelineLaneDataSourceProperty[] properties, object[] values, bool placeOnOperationStack = true)
    {
      Utilities.EnsureWorkerThread();
      // Nothing happens for null arguments or for empty property or data source arrays.
      if (timeline == null || timelineLaneDataSources == null || properties == null || values == null || properties.Length == 0 ||
        timelineLaneDataSources.Length == 0)
        return;

      var map = timeline.Map;
      if (map == null)
        return;

      // Here the timeline is repeated once per data source. For example, 2 data sources give
      // [timeline, timeline], which pairs with the data source array by index.
      var timelines = Enumerable.Repeat(timeline, timelineLaneDataSources.Length).ToArray();
      var operation = new UpdateTimelineLaneDataSourcePropertiesOperation(timelines, timelineLaneDataSources, properties, values);

      // False applies the change through Do without the operation manager, so it is left off the
      // undo stack.
      if (placeOnOperationStack)
      {
        map.OperationManager.Do(operation);
      }
      else
      {
        operation.Do();
      }
    }

    internal static void CreateAndApplyOperation(TimelineLaneDataSource timelineLaneDataSource, TimelineLaneDataSourceProperty[] properties, object[] values, bool placeOnOperationStack = true)
    {
      Utilities.EnsureWorkerThread();
      // A data source without a timeline, or null or empty properties, ends the call early.
      if (timelineLaneDataSource?.Timeline == null || properties == null || values == null || properties.Length == 0)
        return;

      // Resolves the map through the data source's timeline; a null map stops the update.
      var map = timelineLaneDataSource.Timeline?.Map;
      if (map == null)
        return;

      var operation = new UpdateTimelineLaneDataSourcePropertiesOperation(timelineLaneDataSource, properties, values);

      if (placeOnOperationStack)
      {
        map.OperationManager.Do(operation);
      }
      else
      {
        operation.Do();
      }
    }

    /// <summary>
    /// Only the map is checked here; the property and value are passed on as given.
    /// </summary>
    internal static void CreateAndApplyOperation(TimelineLaneDataSource timelineLaneDataSource, TimelineLaneDataSourceProperty property,
      object value, bool placeOnOperationStack = true)
    {
      Utilities.EnsureWorkerThread();
      var map = timelineLaneDataSource?.Timeline?.Map;

      if (map == null)
        return;

      var operation = new UpdateTimelineLaneDataSourcePropertiesOperation(timelineLaneDataSource, property, value);

      if (placeOnOperationStack)
      {
        map.OperationManager.Do(operation);
      }
      else
      {
        operation.Do();
      }
    }
    #endregion

    #region Abstract implementation

    protected override string OperationNameSingle => OperationsRes.UpdateTimelineLaneDataSourceProperty;
    protected override string OperationNameMultiple => OperationsRes.UpdateTimelineLaneDataSourceProperties;

    /// <summary>
    /// The data source's ID serves as both its identifier and its display name.
    /// </summary>
    protected override string GetId(TimelineLaneDataSource cimObject) => cimObject.ID;

    protected override string GetPrintableName(TimelineLaneDataSource cimObject) => cimObject.ID;

    /// <summary>
    /// Being expression-bodied, this builds a new delegate from the current TimelineService each
    /// time it is read.
    /// </summary>
    protected override Action<int, string, string[], string[], TimelineLaneDataSourceProperty[], object[]> UpdatePropertiesServiceCall =>
      _mapping.TimelineService.UpdateTimelineLaneDataSourceProperties;

    #endregion
  }
}
