/*
 * Drives a ribbon button that runs the na.Solve geoprocessing tool on the first selected network
 * analysis layer after a credit check. OnClick queries a credit report first, and a report flagged
 * as exceeded stops the solve. Without Shift, the tool runs with the history pane and a validation
 * callback, and errors go to a toast. With Shift held, it runs under a cancelable progress dialog
 * and shows errors and warnings in a message box. A successful run refreshes directions.
 * RefreshProperties keeps the tooltip, large image, disabled tooltip and Enabled in step with the
 * shared analysis context, and it runs on OnUpdate and on UsesAGOL or UsesPortal changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveAnalysisButton : ArcGIS.Desktop.Framework.Contracts.Button, IDisposable
    {
        private string _baseTooltip = string.Empty;
        private bool _disposed = false;
        private bool _initialized = false;
        /// <summary>
        /// Last large-image resource key applied; each refresh compares against it so LargeImage is
        /// reloaded only when the key changes.
        /// </summary>
        private string _prevLargeImageResourceKey = string.Empty;

        #region Constructor
        private SolveAnalysisButton() { }
        #endregion //Constructor

        #region Destructor
        /// <summary>
        /// Dispose of any unmanaged resources that may not already be cleaned up.
        /// </summary>
        ~SolveAnalysisButton()
        {
            if (!_disposed) { Dispose(); }
        }

        #endregion //Destructor

        #region IDisposable Interface Implementation
        public void Dispose()
        {
            if (!_disposed)
            {
                // Set before unsubscribing so repeat calls, including one from the finalizer, do
                // nothing.
                _disposed = true;

                if (_initialized == true)
                {
                    NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.PropertyChanged -= NDSourceConnections_PropertyChanged;
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }
        #endregion //IDisposable Interface Implementation

        #region Internal Methods
        /// <summary>
        /// Refreshes before subscribing so the initial state does not depend on a change event;
        /// _initialized is set last.
        /// </summary>
        internal void Initialize()
        {
            RefreshProperties();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.PropertyChanged += NDSourceConnections_PropertyChanged;
            _initialized = true;
        }
        #endregion //Internal Methods

        #region Event Handlers
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-invokes itself synchronously on the UI dispatcher at Input priority when called
            // off the UI thread, so the button's properties are set there; in test mode it runs
            // directly.
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Input, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            // These two flags feed the large-image key. ConsumesCredits is not listed, so a change
            // to it reaches the tooltip only on the next OnUpdate.
            switch (e.PropertyName)
            {
                case "UsesAGOL":
                case "UsesPortal":
                    RefreshProperties();
                    break;
            }
        }

        private void NDSourceConnections_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Input, new Action<object, PropertyChangedEventArgs>(NDSourceConnections_PropertyChanged), sender, e);
                return;
            }
        }
        #endregion //Event Handlers

        #region Overrides
        /// <summary>
        /// The first call subscribes through Initialize, which also refreshes, so that call
        /// refreshes twice.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();
            RefreshProperties();
        }

        /// <summary>
        /// Only the first selected layer is solved. The method returns silently when that layer is
        /// not a NetworkAnalystLayer.
        /// </summary>
        protected override async void OnClick()
        {
            //Check credit utilization before solving
            Project theActiveProject;
            global::ArcGIS.Desktop.Mapping.Map theActiveMap;
            IEnumerable<NALayerIdentifier> theNALayerIdentifiers;
            Desktop.Mapping.NA.NASolveType theActiveSolveType;
            NDDataSourceConnectionData theServerConnectionData;
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out theActiveProject, out theActiveMap,
                out theNALayerIdentifiers, out theActiveSolveType, out theServerConnectionData);

            var theNALayers = AnalysisContext.TransformToLayers(theActiveMap, theNALayerIdentifiers);
            var theNetworkAnalystLayer = theNALayers.FirstOrDefault() as NetworkAnalystLayer;
            if (theNetworkAnalystLayer == null)
                return;
            // This query runs outside the try block below, which covers only the tool execution.
            var theCreditsReport = await CreditsReportUtility.QueryCreditCheckReport(theNetworkAnalystLayer);

            if (theCreditsReport != null)
            {
                // Set by the report dialog; when true, the solve never starts.
                bool isExceeded;
                // No user action is returned. Only isExceeded can stop the solve.
                CreditsReportUtility.ShowCreditCheckReport(theCreditsReport.Value, out isExceeded, true, false, false);
                // if exceeded, stop here and return
                if (isExceeded)
                {
                    return;
                }
            }

            // Read after the credit report has been awaited and shown, so Shift must still be held
            // at this point to pick the progress-dialog path.
            var clipKeyDown = false;
            if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                clipKeyDown = true;

            try
            {
                var theToolPath = "na.Solve";
                var theInputs = Geoprocessing.MakeValueArray(theNetworkAnalystLayer);
                // Collects validation messages through the callback passed to ExecuteToolAsync;
                // the toast branch reads its ErrorMessages after the run.
                var theValidateData = new ToolValidationData();
                var helpId = "13010009"; // this is the help id for "Solve" gp tool-specific help entry.

                if (!clipKeyDown)
                {
                    //Show geoprocessing tool history window
                    NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();
                    // GPThreadUnsafe is added only on this path; the Shift path uses Default
                    // alone.
                    var flags = GPExecuteToolFlags.Default |
                                GPExecuteToolFlags.GPThreadUnsafe;
                    await Geoprocessing.ExecuteToolAsync(theToolPath, theInputs, null, null,
                        theValidateData.GPToolValidateCallback, flags);

                    // If ErrorMessages is null, the lifted comparison null > 0 is false, so the
                    // code falls through to the directions refresh.
                    if (theValidateData?.ErrorMessages?.Count() > 0)
                    {
                        ErrorToastMessage.Notify(theValidateData, theToolPath, helpId);
                    }
                    else
                    {
                        // Called without await, so OnClick finishes without waiting for the
                        // refresh.
                        AnalysisContext.RefreshDirectionsAsync();
                    }
                }
                else
                {
                    //Execute NA Solve operation with a cancelable progressor and display tool execution progress in a progress dialog.
                    using (var progDlg = new ProgressDialog(string.Format(NASolveRes.GPSolvingMessage1ArgLayerName,
                        theNetworkAnalystLayer.Name), NASolveRes.GPSolvingMessageCanceling, true))
                    using (var cps = new CancelableProgressorSource(progDlg))
                    {
                        // No validation callback on this path, so success or failure is read from
                        // the returned result instead.
                        var flags = GPExecuteToolFlags.Default;
                        var res = await Geoprocessing.ExecuteToolAsync(theToolPath, theInputs, null,
                            cps.Progressor, flags);

                        // A null or canceled result ends the click with no message and no refresh.
                        if (res != null && !res.IsCanceled)
                        {
                            // Either condition counts as failure. For example, IsFailed false with
                            // ErrorCode 1 goes to the refresh branch, while ErrorCode 2 shows the
                            // message box.
                            if (res.IsFailed || (res.ErrorCode > 1))
                            {
                                //Show warnings and errors in message box.
                                Geoprocessing.ShowMessageBox(
                                    res.Messages.Where(
                                        msg => msg.Type == GPMessageType.Error || msg.Type == GPMessageType.Warning),
                                    string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath,
                                        theToolPath),
                                    GPMessageBoxStyle.Error, NASolveRes.GPValidateErrorTitle);
                            }
                            else
                            {
                                AnalysisContext.RefreshDirectionsAsync();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either tool run are only written to trace output; no message is
                // shown to the user.
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion Overrides

        #region Private C# Methods
        /// <summary>
        /// Unlike the estimate button, Enabled and DisabledTooltip here ignore ConsumesCredits,
        /// because the credit limit is checked at click time. Credits affect only the tooltip note.
        /// </summary>
        private void RefreshProperties()
        {
            var usesAGOL = NetworkAnalysisTransportationModule.AnalysisContext.UsesAGOL;
            var usesPortal = NetworkAnalysisTransportationModule.AnalysisContext.UsesPortal;
            var consumesCredits = NetworkAnalysisTransportationModule.AnalysisContext.ConsumesCredits;

            // Captured once while empty, so the credits note is appended to the original text
            // rather than to an earlier result.
            if (string.IsNullOrEmpty(_baseTooltip))
                _baseTooltip = Tooltip;

            var tooltipBuilder = new StringBuilder();
            tooltipBuilder.Append(_baseTooltip);
            if (consumesCredits)
            {
                var pleaseNoteMessage = NASolveRes.Solve_Credits_AreConsumed;
                tooltipBuilder.Append(Environment.NewLine);
                tooltipBuilder.Append(Environment.NewLine);
                tooltipBuilder.Append(pleaseNoteMessage);
            }
            Tooltip = tooltipBuilder.ToString();

            var largeImageResourceKey =
                NAImageResourceHelper.GetRunAnalysisImageResourceKey(false, usesAGOL, usesPortal, String.Empty, 32);
            // An empty previous key forces the image to load on the first refresh. After that, the
            // image reloads only when the helper returns a different key, compared ordinally.
            if (string.IsNullOrEmpty(_prevLargeImageResourceKey) ||
                string.Compare(largeImageResourceKey, _prevLargeImageResourceKey, StringComparison.Ordinal) != 0)
            {
                _prevLargeImageResourceKey = largeImageResourceKey;
                LargeImage = NAImageResourceHelper.FindResourceImage(largeImageResourceKey, true);
            }

            //Update disabled tooltip when no NA layer is selected
            var selectedNALayerIdentifiers = AnalysisContext.NALayerIdentifiers.ToArray();
            // Exactly one selected identifier is required; zero or several leave this null and
            // choose the matching disabled message.
            var selectedNALayerIdentifier = selectedNALayerIdentifiers.Length == 1
                ? selectedNALayerIdentifiers.First()
                : null;
            var disabledTooltip = string.Empty;
            if (selectedNALayerIdentifier == null)
            {
                if (selectedNALayerIdentifiers.Length == 0)
                    disabledTooltip = CommandsRes.NALayers_Selected_None;
                else if (selectedNALayerIdentifiers.Length > 1)
                    disabledTooltip = CommandsRes.NALayers_Selected_Multiple;
            }
            DisabledTooltip = disabledTooltip;

            //Update Enable property
            Enabled = selectedNALayerIdentifier != null;
        }
        #endregion Private Methods
    }
}
