/*
 * Keeps one shared context that walks a list of layer identifiers and queues one task item per
 * identifier through NATaskItems.QueueTaskItem; it also owns the progress dialog and progressor
 * source for the run. Callers pass a descriptor and identifiers to Initialize, which sets the
 * stage to Queued, and then call Next repeatedly. Each non-null item moves the stage to Started,
 * and a null item moves it to Finished. Initialize is refused while Started. NATaskGroupDescriptor
 * carries the task type and picks a matching parameter source when none is given.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Singleton context that steps through a group of queued task items
  /// and owns the progress dialog shown while they run.
  /// </summary>
  internal sealed class NATaskGroupContext
  {
    /// <summary>
    /// Backing store for Current. The constructor throws once this is set, so only the instance
    /// made by Current can exist.
    /// </summary>
    private static NATaskGroupContext _this;
    /// <summary>
    /// None after a reset, Queued after an accepted Initialize, Started while Next yields items,
    /// and Finished once Next yields null.
    /// </summary>
    internal NAStageType GroupStageType { get; set; }
    internal NATaskGroupDescriptor TaskGroupDescriptor { get; private set; }
    internal NATaskItem TaskItem { get; private set; }
    internal GPToolExecuteEventHandler ExecuteEventHandler { get; private set; }

    /// <summary>
    /// Optional per-identifier argument lists; an identifier missing from the map is queued with
    /// null overrides.
    /// </summary>
    private IReadOnlyDictionary<NALayerIdentifier, IEnumerable<string>> GroupOverrideParameterValues { get; set; }
    /// <summary>
    /// Sits before the first element until the first MoveNext in Next.
    /// </summary>
    private IEnumerator<NALayerIdentifier> NALayerIdentifiers { get; set; }
    /// <summary>
    /// Copied from the caller's sequence so the enumerator walks a fixed snapshot.
    /// </summary>
    private List<NALayerIdentifier> NALayerIdentifierList { get; set; }
    /// <summary>
    /// Every non-null item Next has queued, in order; read by CompositeResultSeverityType and
    /// InitializedNATaskItems.
    /// </summary>
    private List<NATaskItem> InitializedTaskItemList { get; set; }

    internal NAResultSeverityType CompositeResultSeverityType
    {
      get
      {
        var cst = InitializedTaskItemList.CompositeResultSeverityType();
        return cst;
      }
    }

    /// <summary>
    /// Created lazily on first read; _this is still null while the constructor runs, so that first
    /// construction passes the duplicate check.
    /// </summary>
    internal static NATaskGroupContext Current => _this ?? (_this = new NATaskGroupContext());

    /// <summary>
    /// Returns false and changes nothing while Started. A null descriptor or identifier list resets
    /// all group state to None and returns false. Otherwise the inputs are stored, the stage
    /// becomes Queued and the method returns true. In every non-refused case TaskItem is cleared.
    /// </summary>
    internal bool Initialize(NATaskGroupDescriptor naTaskGroupDescriptor = null,
                              IEnumerable<NALayerIdentifier> naLayerIdentifiers = null,
                              IReadOnlyDictionary<NALayerIdentifier, IEnumerable<string>> groupOverrideParameterValues = null,
                              GPToolExecuteEventHandler handler = null,
                              string progressorDialogTitle = null,
                              bool progressorIsCancellable = true)
    {
      if (GroupStageType == NAStageType.Started)
      {
        return false;
      }

      var accepted = false;
      if (naTaskGroupDescriptor == null || naLayerIdentifiers == null)
      {
        TaskGroupDescriptor = null;
        NALayerIdentifierList = null;
        InitializedTaskItemList = null;
        NALayerIdentifiers = null;
        GroupOverrideParameterValues = null;
        ExecuteEventHandler = null;
        ProgressorDialogTitle = string.Empty;
        ProgressorIsCancellable = false;
        GroupStageType = NAStageType.None;
        accepted = false;
      }
      else
      {
        TaskGroupDescriptor = naTaskGroupDescriptor;
        NALayerIdentifierList = new List<NALayerIdentifier>(naLayerIdentifiers);
        InitializedTaskItemList = new List<NATaskItem>();
        NALayerIdentifiers = NALayerIdentifierList.GetEnumerator();
        GroupOverrideParameterValues = groupOverrideParameterValues;
        ExecuteEventHandler = handler;
        ProgressorDialogTitle = progressorDialogTitle;
        ProgressorIsCancellable = progressorIsCancellable;
        GroupStageType = NAStageType.Queued;
        accepted = true;
      }
      TaskItem = null;
      return accepted;
    }

    /// <summary>
    /// Runs Initialize with no arguments, so a new context starts fully reset at stage None.
    /// </summary>
    internal NATaskGroupContext()
    {
      if (_this != null)
      {
        throw new InvalidOperationException(String.Format(Resources.Singleton_DuplicateInstanceError_Format_ClassNameArg, this.GetType().Name));
      }
      Initialize();
    }

    /// <summary>
    /// Returns null when the context is reset, or when the stage is already Finished.
    /// </summary>
    internal NATaskItem Next()
    {
      if (GroupStageType == NAStageType.None
         || TaskGroupDescriptor == null
         || NALayerIdentifiers == null)
      {
        return null;
      }

      // Logic with MoveNext()!:
      // MoveNext shall return true if the enumerator was successfully advanced
      //   to the next element; false if the enumerator has passed the end of
      //   the collection.
      // Generator may return null below.
      NATaskItem taskItem = null;

      // The Finished check ends the walk for good. For example, with identifiers A, B and C, if
      // QueueTaskItem returns null for B, then C is never queued.
      if (GroupStageType != NAStageType.Finished && NALayerIdentifiers.MoveNext())
      {
        var naLayerIdentifier = NALayerIdentifiers.Current;
        IEnumerable<string> overrideParameterValues = null;

        // A null identifier is still passed to QueueTaskItem, just without overrides.
        if (naLayerIdentifier != null)
        {
          // TryGetValue leaves the overrides null on a missing key, and the ?. skips the lookup
          // when no map was given.
          GroupOverrideParameterValues?.TryGetValue(naLayerIdentifier, out overrideParameterValues);
        }

        taskItem = NetworkAnalysisTransportationModule.NATaskItems.QueueTaskItem(naLayerIdentifier, TaskGroupDescriptor, overrideParameterValues);


        if (taskItem != null)
        {
          InitializedTaskItemList.Add(taskItem);
        }
      }

      GroupStageType = ((taskItem != null) ? NAStageType.Started : NAStageType.Finished);

      TaskItem = taskItem;

      return taskItem;
    }

    /// <summary>
    /// Returns a snapshot array, or null after a reset.
    /// </summary>
    internal IEnumerable<NATaskItem> InitializedNATaskItems => InitializedTaskItemList?.ToArray();

    private string ProgressorDialogTitle { get; set; }
    private bool ProgressorIsCancellable { get; set; }

    private ProgressDialog _progressDialog;
    private ProgressorSourceBase _psb;

    /// <summary>
    /// Built on first use from the title and cancellability stored by Initialize. Later Initialize
    /// calls don't change an existing dialog until ResetProgressor drops it.
    /// </summary>
    private ProgressDialog ProgressDialog =>
        _progressDialog
           ?? (_progressDialog =
               (ProgressorIsCancellable)
                  ? new ProgressDialog(ProgressorDialogTitle, Resources.Progress_CancelMessage, true)
                  : new ProgressDialog(ProgressorDialogTitle, true)
               );
    /// <summary>
    /// Reading ProgressDialog creates the dialog if none exists yet, so hiding can construct one.
    /// </summary>
    internal void HideProgressor()
    {
      ProgressDialog.Hide();
    }

    internal void ShowProgressor()
    {
      ProgressDialog.Show();
    }

    /// <summary>
    /// Drops both the dialog and the progressor source so the next access rebuilds them from the
    /// current settings. The old dialog is hidden first.
    /// </summary>
    internal void ResetProgressor()
    {
      if (_progressDialog != null)
      {
        _progressDialog.Hide();
        _progressDialog = null;
      }
      _psb = null;
    }

    /// <summary>
    /// Cancellable settings give a CancelableProgressorSource bound to the same dialog; otherwise a
    /// plain ProgressorSource is created. It is cached until ResetProgressor.
    /// </summary>
    internal ProgressorSourceBase ProgressorSource
    {
      get
      {
        if (_psb == null)
        {
          _psb = (ProgressorIsCancellable)
                        ? new CancelableProgressorSource(ProgressDialog)
                        : new ProgressorSource(ProgressDialog);
        }

        return _psb;
      }
    }

    /// <summary>
    /// null if ProgressorSource is not a CancelableProgressorSource.
    /// </summary>
    internal CancellationTokenSource CancellationTokenSource
      => ((ProgressorSource is CancelableProgressorSource)
      ? ((CancelableProgressorSource)ProgressorSource).CancellationTokenSource
      : null);

    /// <summary>
    /// Returns the Progressor of whichever source type ProgressorSource built, or null for any
    /// other type.
    /// </summary>
    internal Progressor Progressor
      => ProgressorSource is
      ProgressorSourceBase psb
          ? (psb is CancelableProgressorSource ? ((CancelableProgressorSource)psb).Progressor :
              (psb is ProgressorSource ? ((ProgressorSource)psb).Progressor : null))
          : null;
  }
  /// <summary>
  /// Helper class to aggregate the provenance parameter values of NATaskItemList
  /// instances.
  /// </summary>
  internal sealed class NATaskGroupDescriptor
  {
    /// <summary>
    /// Shared counter; each descriptor takes the next value, starting at 1.
    /// </summary>
    private static int _sGenerateID = 0;
    private int ID { get; set; }
    public NATaskType TaskType { get; private set; }
    public NAGPToolParameterValuesSourceBase ParameterValuesSource { get; private set; }

    /// <summary>
    /// When no source is given, one is chosen from the task type. None leaves ParameterValuesSource
    /// null, and so does any type without a case, since the switch has no default.
    /// </summary>
    internal NATaskGroupDescriptor(NATaskType taskType = NATaskType.None, NAGPToolParameterValuesSourceBase parameterValuesSource = null)
    {
      ID = ++_sGenerateID;

      TaskType = taskType;

      if (parameterValuesSource == null)
      {
        switch (taskType)
        {
          case NATaskType.Solve:
            parameterValuesSource = new NAGPToolParameterValuesSourceSolve();
            break;
          case NATaskType.MakeNewNALayer:
            parameterValuesSource = new NAGPToolParameterValuesSourceMakeNewNALayer();
            break;
          case NATaskType.LoadLocations:
            parameterValuesSource = new NAGPToolParameterValuesSourceLoadLocations();
            break;
          case NATaskType.None:
            parameterValuesSource = null;
            break;
        }
      }

      ParameterValuesSource = parameterValuesSource;

    }

  }
}
