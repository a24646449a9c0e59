/*
 * Declares what an ortho mapping session offers its callers: loading an image collection from
 * workspace wizard data, running block adjustment, reading and writing product processing
 * parameters, generating products, running geoprocessing tools, and editing steps such as tie
 * point editing, raster removal and rollback to a named restore point. Most operations return
 * Task<bool>, which gives a success flag rather than a value. The read-only bool properties report
 * the collection's kind and its adjustment state, so a caller can check them before choosing an
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;

using ESRI.ArcGIS.ItemIndex;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interface for OrthoMapperSession.
    /// </summary>
    internal interface IOrthoMapperSession
    {
        OMI.IOrthoWorkspaceInfoInterop WorkspaceInfo { get; }

        Task<bool> LoadImageCollectionAsync(IOrthoWorkspaceWizardData owsWizardData);
        Task<bool> RunBlockAdjustmentAsync(bool silent = false);

        OMI.INativePropertySet GetProductProcessingParameters();
        Task SetProductProcessingParametersAsync(OMI.INativePropertySet @params);
        /// <summary>
        /// Besides the wizard data it takes an Action&lt;bool&gt; for the busy state and a
        /// parameterless Action for the run start, so the caller's UI reactions are handed in
        /// rather than polled.
        /// </summary>
        Task<bool> RunProductsProcessingAsync(IOrthoProductsWizardData productsWizardData, Action<bool> isBusyStateHandler, Action onRunStartedHandler);
        void LogMessages(IEnumerable<IGPMessage> messages, bool addBreakLine = false);

        IReadOnlyDictionary<string, string> ElevationModels { get; }

        bool IsRealityMapping { get; }
        bool IsObliqueCollection { get; }

        bool HasSomeAdjustmentDone { get; }
        bool IsBlockAdjusted { get; }
        bool HasAnalyzedTiePoints { get; }
        bool HasBasicGeoreferencing { get; }

        bool HasFiducials { get; }

        bool IsAdjustmentRunning { get; }
        bool CanResetAdjustment { get; }

        Task<bool> PrepareForImageInspectionAsync(
            string imgInspectorFCPath, string footprintLyrURI, bool fcExists, string solutionTablePath, string coverageFCPath);

        Task<bool> ActivateImagesAsync(string imageCollectionLyrURI);
        Task<bool> RemoveSelectedRastersAsync(string imageCollectionLyrURI, string defExpression);

        Task LaunchTPEditorAsync(int[] imgOIDs);
        Task<bool> RollbackToRestorePointAsync(string name);

        Task<bool> DeleteImageInspectorTableAsync(string _imgInspectorTablePath);
        Task<bool> RunAdjustTiePointsAsync();

        /// <summary>
        /// When flags is omitted it defaults to GPExecuteToolFlags.None.
        /// </summary>
        Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags = GPExecuteToolFlags.None);
        IReadOnlyDictionary<string, IGPResult> GetToolResults();

        bool OpenRealityProdsAdvancedPropsPage();
    }
}
