/*
 * Drives the solve task from a parameterless command. It checks that no task group is running and
 * prepares the shared task group context with the layer identifiers AnalysisContext already holds.
 * It then runs the geoprocessing tool and reports errors only.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  internal sealed class NATaskGroupContextSolveTaskTypeViewModel : NATaskGroupContextViewModelBase
  {

    #region Internal Constnts, Variables and Types

    public NATaskGroupContextSolveTaskTypeViewModel()
    {
      _executeNAGPToolAsyncCmd = new RelayCommand(async () => { await ExecuteSolveAsync(); }, CanExecuteSolve, true, true);
    }
    #endregion

    #region Private Properties
    protected override NATaskType TaskType
    {
      get { return NATaskType.Solve; }
    }
    #endregion

    #region Internal Functions
    internal async Task ExecuteSolveAsync()
    {
      if (!CanExecuteSolve())
        return;

      // PRECONDITION
      bool success = CanInitialize;
      // With a null initializer, success stays as CanInitialize gave it, so execution still goes
      // ahead.
      if (success && (Initializer != null))
        success = Initializer();

      if (!success) 
        return;

      await NetworkAnalysisTransportationModule.AnalysisContext.ExecuteNAGPToolAsync();

      // The message box opens only for an Error or Abort severity of a Solve task group.
      ShowResults(ResultReportLevel.ErrorsOnly);
    }
    #endregion

    #region Internal Properties
    internal bool CanExecuteSolve()
    {
      return CanInitialize;
    }

    /// <summary>
    /// The default Initializer callback.
    /// </summary>
    protected override Func<Boolean> DefaultInitializer
    {
      get
      {
        return new Func<bool>(() =>
        {
          var taskGroupContext = NetworkAnalysisTransportationModule.NATaskGroupContext;
          var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;

          // The command supplies no identifiers here; the current
          // AnalysisContext.NALayerIdentifiers are passed as they are. The value Initialize
          // returns decides whether the tool runs.
          return taskGroupContext.Initialize(
            new NATaskGroupDescriptor(TaskType),
            AnalysisContext.NALayerIdentifiers,
            null,
            DefaultExecuteEventHandler,
            Resources.Progress_Solve_Title,
            true);
        });
      }
    }
    #endregion
  }
}
