/*
 * Drives the make-new-network-analysis-layer task from a command. The command parameter is turned
 * into layer identifiers, and the initializer prepares the shared task group context with them.
 * The analysis context then runs the geoprocessing tool, and errors are reported through the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  internal sealed class NATaskGroupContextMakeNewNALayerTaskTypeViewModel : NATaskGroupContextViewModelBase
  {
    #region Private Constnts, Variables and Types

    #endregion

    #region Internal Constnts, Variables and Types

    public NATaskGroupContextMakeNewNALayerTaskTypeViewModel()
    {
      // The parameter-taking relay command passes its command parameter through as the solve type
      // or solve type list.
      _executeNAGPToolAsyncCmd = new RelayCommand(async (param) => { await ExecuteMakeNewNALayerAsync(param); }, CanExecuteMakeNewNALayer, true, true);
    }
    #endregion

    #region Private Properties
    protected override NATaskType TaskType
    {
      get { return NATaskType.MakeNewNALayer; }
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Returns null when the parameter is null, or when it yields no generator identifier and is
    /// not a sequence of solve types. A single parsed solve type that has a generator gives a
    /// one-element array. A sequence of solve types gives the identifiers looked up for that
    /// sequence.
    /// </summary>
    static private IEnumerable<NALayerIdentifier> ConvertToNALayerIdentifiers(object param)
    {
      IEnumerable<NALayerIdentifier> result = null;
      if (param == null)
        return result;

      NALayerIdentifier id = null;
      NASolveType solvetype = NASolveTypeConverter.ParseSolveType(param);
      if (solvetype != NASolveType.None)
        id = AnalysisContext.GetGeneratorNALayerIdentifier(solvetype);
      if (id != null)
        result = new NALayerIdentifier[] { id };
      else
      {
        IEnumerable<NASolveType> solvetypeList = param as IEnumerable<NASolveType>;
        if (solvetypeList != null)
          result = AnalysisContext.GetGeneratorNALayerIdentifiers(solvetypeList);
      }
      return result;
    }
    #endregion

    #region Internal Functions
    internal async Task ExecuteMakeNewNALayerAsync(object solveType)
    {
      if (!CanExecuteMakeNewNALayer())
        return;

      // PRECONDITION
      NALayerIdentifiers = ConvertToNALayerIdentifiers(solveType);

      // A null initializer skips preparation and goes straight to execution. An initializer that
      // returns false stops the run.
      if ((Initializer != null) && (!Initializer()) ) 
        return;

      await NetworkAnalysisTransportationModule.AnalysisContext.ExecuteNAGPToolAsync();

      // Only errors open the message box; warnings alone are not shown.
      ShowResults(ResultReportLevel.ErrorsOnly);
    }

    internal IEnumerable<NALayerIdentifier> NALayerIdentifiers { get; set; }
    #endregion

    #region Internal Properties
    internal bool CanExecuteMakeNewNALayer()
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
          // The lambda reads NALayerIdentifiers at call time, so building it in the base
          // constructor, before any identifiers exist, does no harm. With no identifiers it
          // returns false and nothing is executed.
          return (NALayerIdentifiers != null) ?
            NetworkAnalysisTransportationModule.NATaskGroupContext.Initialize(
              new NATaskGroupDescriptor(TaskType),
              NALayerIdentifiers.ToArray(),
              null,
              DefaultExecuteEventHandler,
              Resources.Progress_MakeNewNALayer_Title,
              false) 
            : false;
        });
      }
    }
    #endregion
  }
}
