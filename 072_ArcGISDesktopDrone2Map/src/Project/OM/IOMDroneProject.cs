using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ServiceContracts;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.OM
{
  /// <summary>
  /// Top level interface for the OM implementation of a Drone2Map project.
  /// It builds on the processing project abstraction, deals with a single executable for processing
  /// and is built atop an ArcGIS Reality location.
  /// </summary>
  internal interface IOMDroneProject : IProcessingProject
  {
    /// <summary>
    /// These paths are derived from the project folder, so they are excluded from JSON
    /// serialization.
    /// </summary>
    [JsonIgnore]
    string SurfaceReconResultsDirectory { get; }

    [JsonIgnore]
    string SurfaceReconProjectDirectory { get; }

    [JsonIgnore]
    string SurfaceReconProcessingDirectory { get; }

    Task ClearSurfaceReconFolderAsync(OMSurfaceReconstructionOutput surfaceReconOutput);

    /// <summary>
    /// A new empty folder for the project's temporary files; <see cref="ClearTempFiles"/> deletes
    /// it.
    /// </summary>
    string GetEmptyTempDirectory(bool forceDeleteIfExists = false);

    void ClearTempFiles();

    OMProcessingOptions ProcessingOptions { get; }

    [JsonIgnore]
    IReadOnlyList<ProcessedTask> ProcessingState { get; }

    /// <summary>
    /// A null except list clears every task state. When save is true, the project is saved
    /// immediately.
    /// </summary>
    void ClearProcessingStatesExcept(IList<OMProcessingTaskId> except = null, bool save = true);

    void ClearProcessingState(OMProcessingTaskId taskId, bool save = true);

    void AddToProcessingState(OMProcessingTaskId taskId, bool save = true);

    [JsonIgnore]
    string CameraModelDataDirectory { get; }

    Task<bool> ControlFcHasTiePointsAsync();

    Task<bool> ControlFcHasManualTiePointsAsync();

    Task<bool> ControlFcHasUserAddedControlAsync();

    bool IsBlockAdjusted();

    //Properties for processing
    bool IsWaterbodyFeaturesCoarse { get; set; }

    bool IsCorrectionFeature2D { get; set; }

    /// <summary>
    /// Returns how far back processing must be reset for the new options to take effect, or None if
    /// no reset is needed.
    /// </summary>
    Task<ProcessingResetState> SaveProcessingOptionsAsync(OMProcessingOptions processingOptions);

    /// <summary>
    /// Products are kept unless deleteProducts is true.
    /// </summary>
    Task ResetProjectToProcessingStateAsync(ProcessingResetState state, bool showProgressor = true, bool deleteProducts = false);

    Task ResetProjectToRealityEngineCreationAsync(bool deleteOutputs = false);

    int ResourceCPUs { get; }

    /// <summary>
    /// Runtime-only timer, never persisted.
    /// </summary>
    [JsonIgnore]
    Stopwatch ProcessingTimer { get; }
  }
}
