using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using GP = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// Virtualizes the logic that controls the appearance and functionality of the buttons
    /// that run the NAUpdateFleetRoutingResults tool.
    /// </summary>
    internal abstract class UpdateFleetRoutingResultsButtonBase : Button, IDisposable
    {
        #region Disposable Support

        private bool _disposed;

        /// <summary>
        /// Destructor. 
        /// </summary>
        ~UpdateFleetRoutingResultsButtonBase()
        {
            if (!_disposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Marks the instance as disposed.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // Setting the flag is Dispose's only effect, so later calls and the finalizer do
                // nothing further.
                _disposed = true;
            }
        }

        #endregion Disposable Support

        #region Private Members

        /// <summary>
        /// Keeps track of the initialization status, which occurs on the first update.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Sets the geoprocessing tool keyword argument that is specific to the class derivation.
        /// </summary>
        protected internal UpdateFleetRoutingResultsButtonBase(string updateOperationKeyword)
        {
            // This value is passed as the tool's operation argument, "UPDATE" or "RESEQUENCE" in
            // the derived buttons.
            UpdateOperationKeyword = updateOperationKeyword;
        }

        /// <summary>
        /// Initialization occurs when the control is first updated.
        /// </summary>
        internal void Initialize()
        {
            RefreshProperties();
            _initialized = true;
        }

        /// <summary>
        /// Refresh the control state and keep track of initialization status.
        /// </summary>
        protected override void OnUpdate()
        {
            // Initialize already calls RefreshProperties, so the first update refreshes twice.
            if (!_initialized)
            {
                Initialize();
            }
            RefreshProperties();
        }

        /// <summary>
        /// Runs the NAUpdateFleetRoutingResults tool on the active analysis layer.
        /// </summary>
        protected override async void OnClick()
        {
            // Query the relevant members of the AnalysisContext object.
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(
                out Project activeProject,
                out Map activeMap,
                out IEnumerable<NALayerIdentifier> nalayerIdentifiers,
                out NASolveType layerSolveType,
                out NDDataSourceConnectionData neutralDS);

            // We only need the active NA layer.
            IEnumerable<Layer> activeLayers = AnalysisContext.TransformToLayers(activeMap, nalayerIdentifiers);
            // Only the first identified layer is used. If there is none, or it is not a
            // NetworkAnalystLayer, the click does nothing.
            NetworkAnalystLayer naLayer = activeLayers.FirstOrDefault() as NetworkAnalystLayer;
            if (naLayer == null)
            {
                return;
            }

            // Holding Shift runs the tool in the foreground with the validation callback and no
            // progress dialog; without Shift it runs behind a cancelable progress dialog.
            bool asynchronous = (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift;

            try
            {
                var toolPath = "na.UpdateFleetRoutingResults";
                var parameters = GP.MakeValueArray(naLayer, UpdateOperationKeyword);
                var toolValidationData = new ToolValidationData();
                var helpContextID = "13010009";

                if (!asynchronous)
                {
                    // The history pane is shown before the foreground run so its geoprocessing
                    // entry is visible.
                    NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();

                    GPExecuteToolFlags executeFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread;
                    var result = await GP.ExecuteToolAsync(toolPath, parameters, null, null, toolValidationData.GPToolValidateCallback, executeFlags);
                    // In the foreground path, errors come from the validation callback rather than
                    // the result. They are shown as a toast, and directions are not refreshed.
                    if (toolValidationData.ErrorMessages?.Length > 0)
                    {
                        ErrorToastMessage.Notify(toolValidationData, toolPath, helpContextID);
                        return;
                    }

                    // The refresh is not awaited, so directions update after this handler returns.
                    AnalysisContext.RefreshDirectionsAsync();
                    return;
                }

                // The using blocks close the dialog and progressor source on every exit, including
                // the early return after a failure.
                using (ProgressDialog progDlg = new ProgressDialog(
                                    string.Format(LocalResources.NASolveRes.GPSolvingMessage1ArgLayerName, naLayer.Name),
                                    LocalResources.NASolveRes.GPSolvingMessageCanceling, 100, true))
                {
                    using (var cps = new CancelableProgressorSource(progDlg))
                    {
                        GPExecuteToolFlags executeFlags = GPExecuteToolFlags.AddOutputsToMap |
                                                          GPExecuteToolFlags.AddToHistory |
                                                          GPExecuteToolFlags.RefreshProjectItems;
                        var result = await GP.ExecuteToolAsync(toolPath, parameters, null, cps.Progressor, executeFlags);
                        // A null or canceled result shows no message and skips the directions
                        // refresh.
                        if (result != null && !result.IsCanceled)
                        {
                            // Any error code above 1 is treated as a failure even when IsFailed is
                            // false. Only warning and error messages go into the box, and
                            // directions are not refreshed.
                            if (result.IsFailed || result.ErrorCode > 1)
                            {
                                GP.ShowMessageBox(result.Messages.Where(msg => msg.Type == GPMessageType.Warning || msg.Type == GPMessageType.Error),
                                                  string.Format(LocalResources.NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, toolPath),
                                                  GPMessageBoxStyle.Error, LocalResources.NASolveRes.GPValidateErrorTitle);
                                return;
                            }

                            AnalysisContext.RefreshDirectionsAsync();
                        }

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch keeps exceptions from leaving this async void handler. The exception
                // message is only written to trace output.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The string to use in the Geoprocessing obj array for the "operation" arg of the NAUpdateFleetRoutingResults GP tool.
        /// </summary>
        private string UpdateOperationKeyword { get; }
        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Do the capabilities logic to update availability and tooltip content for controls.
        /// </summary>
        private void RefreshProperties()
        {
            // Requires only one analysis layer for the tool                                
            NALayerIdentifier[] selectedLayerIds = AnalysisContext.NALayerIdentifiers.ToArray();
            // The buttons work only when exactly one layer is selected. With zero or several
            // layers, the buttons are disabled with a matching hint.
            NALayerIdentifier selectedLayerId = selectedLayerIds.Length == 1 ? selectedLayerIds.First() : null;

            // Update the control for the latest data.
            var tooltip = string.Empty;
            if (selectedLayerId == null)
            {
                if (selectedLayerIds.Length == 0)
                {
                    tooltip = LocalResources.CommandsRes.NALayers_Selected_None;
                }
                else if (selectedLayerIds.Length > 1)
                {
                    tooltip = LocalResources.CommandsRes.NALayers_Selected_Multiple;
                }
            }
            // With exactly one layer selected the hint is empty, because the control is enabled.
            DisabledTooltip = tooltip;

            Enabled = selectedLayerId != null;
        }
        #endregion Public Members

    }

    /// <summary>
    /// Implementation of button centered on the NAUpdateFleetRoutingResults tool's "RESEQUENCE" option.
    /// </summary>
    internal sealed class UpdateFleetRoutingResultsResequenceButton : UpdateFleetRoutingResultsButtonBase
    {
        /// <summary>
        /// Sets the geoprocessing tool keyword argument that is specific to this class.
        /// </summary>
        private UpdateFleetRoutingResultsResequenceButton()
            : base("RESEQUENCE")
        {
        }
    }

    /// <summary>
    /// Implementation of button centered on the NAUpdateFleetRoutingResults tool's "UPDATE" option.
    /// </summary>
    internal sealed class UpdateFleetRoutingResultsUpdateButton : UpdateFleetRoutingResultsButtonBase
    {
        /// <summary>
        /// Sets the geoprocessing tool keyword argument that is specific to this class.
        /// </summary>
        private UpdateFleetRoutingResultsUpdateButton()
            : base("UPDATE")
        {
        }
    }
}
