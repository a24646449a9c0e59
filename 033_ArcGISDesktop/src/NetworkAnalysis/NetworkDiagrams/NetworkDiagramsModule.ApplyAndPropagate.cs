/*
 * Runs network diagram operations on behalf of UI commands. The two ApplyOnDiagram overloads each
 * map a process type to its resource strings, a geoprocessing tool name and a post-process
 * category. They check the shared NetworkDiagramContext and run the tool under a cancelable
 * progress dialog. They then report failures or warnings, run any registered post-processes for
 * diagrams that are not stored, mark the diagram up to date and publish a change event. The
 * propagate and select methods check the context, the active layer and sometimes the map
 * selection, then delegate to the matching async method on Current, ignoring cancellation and
 * showing any other exception.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    internal sealed partial class NetworkDiagramsModule : ArcGIS.Desktop.Framework.Contracts.Module, INetworkDiagramsServiceSync, IProgressSync,
        IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
    {
        #region Overwrite & Update & Extend & AppendTo

        /// <summary>
        /// Handles only Overwrite and AppendTo, and targets the diagram found by diagramLayerPath
        /// in the given map rather than the active diagram layer. Any other process type leaves
        /// gpToolName null and the method returns at the guard below without any message.
        /// </summary>
        internal static async Task ApplyOnDiagram(DiagramProcessType processType, Map geoMap, string diagramLayerPath)
        {
            string progressorMsg = null;
            string cancelutton = null;
            string errorTitle = null;
            string errorHeader = null;
            string warningHeader = null;
            string gpToolName = null;
            var postProcessingCategory = string.Empty;
            // Only two cases are handled, so every other value skips the switch and leaves all
            // strings null and the category empty.
            switch(processType)
            {
                case DiagramProcessType.Overwrite:
                    errorTitle = Resources.ErrorTitle_OverwriteDiagram;
                    errorHeader = Resources.ErrorHeader_OverwriteDiagram;
                    warningHeader = Resources.WarningHeader_OverwriteDiagram;
                    progressorMsg = Resources.Progressor_OverwriteDiagram;
                    cancelutton = Resources.Cancel_OverwriteDiagram;
                    gpToolName = "OverwriteDiagram_nd";
                    // The post-process category selects which registered post-processes run after
                    // a successful overwrite of a diagram that is not stored.
                    postProcessingCategory = "esri_networkdiagrams_overwritePostProcess";
                    break;
                case DiagramProcessType.AppendTo:
                    errorTitle = Resources.ErrorTitle_AppendToDiagram;
                    errorHeader = Resources.ErrorHeader_AppendToDiagram;
                    warningHeader = Resources.WarningHeader_AppendToDiagram;
                    progressorMsg = Resources.Progressor_AppendToDiagram;
                    cancelutton = Resources.Cancel_AppendToDiagram;
                    gpToolName = "AppendToDiagram_nd";
                    postProcessingCategory = "esri_networkdiagrams_appendPostProcess";
                    break;
            }

            // A blank tool name means the switch matched no case, so there is nothing to run and
            // no title for an error message.
            if (string.IsNullOrWhiteSpace(gpToolName))
                return;

            // The context is read once into a local so every later check and call uses the same
            // instance.
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, errorTitle, MessageType.Error);
                return;
            }
            // The lookup uses the path as passed, before the blank-path fallback below, so the
            // fallback only changes the tool argument and the post-process layer.
            Diagram activeDiagram = diagContext.GetDiagramByLayerPath(diagramLayerPath);
            if (activeDiagram == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagram, errorTitle, MessageType.Error);
                return;
            }
            // The view's Map.URI becomes the second tool argument, so a map with no active view
            // cannot be processed.
            var mapView = diagContext.GetActiveGeoViewByMap(geoMap);
            if (mapView == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoMapSelection, errorTitle, MessageType.Error);
                return;
            }

            try
            {
                string dLayerPath = diagramLayerPath;
                // When the caller gives no path, the first layer path registered for this
                // diagram's identifier is used; if the diagram has none, dLayerPath keeps the
                // blank value passed in.
                if (string.IsNullOrWhiteSpace(diagramLayerPath))
                {
                    var paths = diagContext.GetDiagramLayerPath(activeDiagram.DiagramIdentifier);
                    if (!paths.IsEmpty())
                        dLayerPath = paths.First();
                }
                // Positional tool arguments: the diagram layer path first, then the URI of the
                // map.
                var args = new List<string>() { dLayerPath, mapView.Map.URI };

                // Both the dialog and the progressor source are disposed when the tool finishes.
                // The cancel button of the dialog is what can end the run early.
                using (ProgressDialog progressDlg = new ProgressDialog(progressorMsg, cancelutton, true))
                using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
                {
                    //GP environment setting
                    var env = NetworkDiagramsUtil.OverwriteOutput();
                    // The environment comes from NetworkDiagramsUtil.OverwriteOutput, and
                    // AddToHistory records the run in the geoprocessing history.
                    var result = await Geoprocessing.ExecuteToolAsync(gpToolName, args.ToArray(), env, cps.Progressor, GPExecuteToolFlags.AddToHistory);
                    // A null or canceled result skips every follow-up step, so the diagram keeps
                    // its previous consistency state and no event is published.
                    if (result != null && !result.IsCanceled)
                    {
                        // An ErrorCode above 1 counts as failure even when IsFailed is false. For
                        // example, ErrorCode 2 shows the message box and returns, while 0 or 1
                        // falls through to the warning check.
                        if (result.IsFailed || result.ErrorCode > 1)
                        {
                            // Only warning and error messages are shown, under the error header
                            // and title; the method then returns without changing consistency.
                            Geoprocessing.ShowMessageBox(result.Messages.Where(msg => msg.Type == GPMessageType.Warning || msg.Type == GPMessageType.Error),
                                errorHeader, GPMessageBoxStyle.Error, errorTitle);
                            return;
                        }
                        else if (result.HasWarnings)
                        {
                            // Warnings are joined with a trailing newline each. For example, two
                            // warnings "A" and "B" give "A\nB\n".
                            var warningMsg = "";
                            foreach (IGPMessage imsg in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
                                warningMsg += imsg.Text + "\n";

                            // The toast uses the error title as its title. The `as` cast leaves
                            // ImageSource null if the resource is missing or is not an
                            // ImageSource.
                            var note = new Notification()
                            {
                                ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource,
                                Title = errorTitle,
                                Message = warningMsg
                            };
                            FrameworkApplication.AddNotification(note);
                        }

                        // Post-processes run only for diagrams that are not stored; a stored
                        // diagram goes straight to the consistency update.
                        if (!activeDiagram.IsStored)
                        {
                            // Post-processes are looked up by both the category chosen in the
                            // switch and the diagram's template name, so an empty list means
                            // nothing is registered for that pair.
                            ArrayList processes = SearchPostProcesses(postProcessingCategory, activeDiagram.DiagramTemplateName);
                            if (!processes.IsNullOrEmpty())
                                await PostProcess(MappingInternal.GetLayer(dLayerPath) as DiagramLayer, activeDiagram.DiagramTemplateName, processes);
                        }

                        //Method of Diagram Api v1. Change consistency State and also its parent's consistency state.
                        activeDiagram.ConsistencyState = DiagramLayerConsistencyState.UpToDate;
                        // This runs after a success or a warnings-only result. Setting UpToDate
                        // and then propagating also updates the consistency of the parent diagram.
                        activeDiagram.PropagateConsistency();

                        //Update popup if Diagram is active
                        NetworkDiagramChangedEvent.Publish(activeDiagram, DiagramEvent.ConsistencyWasUpdated);
                    }
                }
            }
            catch (Exception ex)
            {
                // The tool name is embedded in a banner written before and after the exception
                // message, so the trace output brackets the failure.
                var exSTR = $"--- Apply {gpToolName} on diagram failed ---";
                System.Diagnostics.Trace.WriteLine(exSTR);
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(exSTR);

                // The exception message is shown to the user under the title of the current
                // process type.
                NetworkDiagramsUtil.DisplayError(ex.Message, errorTitle, MessageType.Error);
            }
        }

        /// <summary>
        /// Handles only Update and Extend, acting on the context's active diagram layer. extendBy
        /// matters only for Extend, where null means extension by connectivity.
        /// </summary>
        internal static async Task ApplyOnDiagram(DiagramProcessType processType, DiagramExtensionType? extendBy = null)
        {
            string progressorMsg = null;
            string cancelutton = null;
            string errorTitle = null;
            string errorHeader = null;
            string warningHeader = null;
            string gpToolName = null;
            var postProcessingCategory = string.Empty;
            // Any process type other than Update or Extend leaves gpToolName null and the method
            // returns at the guard below.
            switch (processType)
            {
                case DiagramProcessType.Update:
                    errorTitle = Resources.ErrorTitle_UpdateDiagram;
                    errorHeader = Resources.ErrorHeader_UpdateDiagram;
                    warningHeader = Resources.WarningHeader_UpdateDiagram;
                    progressorMsg = Resources.Progressor_UpdateDiagram;
                    cancelutton = Resources.Cancel_UpdateDiagram;
                    gpToolName = "UpdateDiagram_nd";
                    postProcessingCategory = "esri_networkdiagrams_updatePostProcess";
                    break;
                case DiagramProcessType.Extend:
                    errorTitle = Resources.ErrorTitle_ExtendDiagram;
                    errorHeader = Resources.ErrorHeader_ExtendDiagram;
                    warningHeader = Resources.WarningHeader_ExtendDiagram;
                    progressorMsg = Resources.Progressor_ExtendDiagram;
                    cancelutton = Resources.Cancel_ExtendDiagram;
                    gpToolName = "ExtendDiagram_nd";
                    // Extend reuses the append post-process category, so it runs the same
                    // post-processes as AppendTo.
                    postProcessingCategory = "esri_networkdiagrams_appendPostProcess";
                    break;
            }

            if (string.IsNullOrWhiteSpace(gpToolName))
                return;

            // The context is read once so the layer lookup, the diagram switch and the
            // active-diagram read below all use the same instance.
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, errorTitle, MessageType.Error);
                return;
            }

            // Unlike the path-based overload, the target is whatever diagram layer is active in
            // the context, so no map view is required.
            var selectedDiagramlayer = diagContext.ActiveDiagramLayer;
            if (selectedDiagramlayer == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, errorTitle, MessageType.Error);
                return;
            }

            try
            {
                // The layer URI is always the first positional tool argument.
                var args = new List<string>() { selectedDiagramlayer.URI };

                // Update passes four arguments: the layer URI, two empty strings, and the keyword
                // that applies the update to all selected diagrams.
                if (processType == DiagramProcessType.Update)
                {
                    args.Add(string.Empty);
                    args.Add(string.Empty);
                    args.Add("ALL_SELECTED_DIAGRAMS");
                }
                else if (processType == DiagramProcessType.Extend)
                {
                    // Extend passes a literal pair of double quotes as its second argument,
                    // followed by the extension keyword as the third.
                    args.Add("\"\"");
                    if (extendBy == null)
                        args.Add("BY_CONNECTIVITY");
                    else
                    {
                        // Each known extension type maps to one tool keyword. The default case
                        // adds nothing, leaving only two arguments for the tool.
                        switch (extendBy.Value)
                        {
                            case DiagramExtensionType.ByConnectivity:
                                args.Add("BY_CONNECTIVITY");
                                break;
                            case DiagramExtensionType.ByTraversability:
                                args.Add("BY_TRAVERSABILITY");
                                break;
                            case DiagramExtensionType.ByAttachment:
                                args.Add("BY_ATTACHMENT");
                                break;
                            case DiagramExtensionType.ByContainment:
                                args.Add("BY_CONTAINMENT");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    //shouldn't reach here
                    return;
                }

                // The dialog and the progressor source are disposed after the tool runs; the
                // cancel button can end the run early.
                using (ProgressDialog progressDlg = new ProgressDialog(progressorMsg, cancelutton, true))
                using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
                {
                    
                    //GP environment setting
                    var env = NetworkDiagramsUtil.OverwriteOutput();
                    // The tool runs with the overwrite-output environment and is added to the
                    // geoprocessing history.
                    var result = await Geoprocessing.ExecuteToolAsync(gpToolName, args.ToArray(), env, cps.Progressor, GPExecuteToolFlags.AddToHistory);
                    // A null or canceled result skips every follow-up step, so no active-diagram
                    // switch or consistency update happens.
                    if (result != null && !result.IsCanceled)
                    {
                        // The same failure rule as the other overload applies: IsFailed, or any
                        // ErrorCode above 1, shows warnings and errors and stops.
                        if (result.IsFailed || result.ErrorCode > 1)
                        {
                            Geoprocessing.ShowMessageBox(result.Messages.Where(msg => msg.Type == GPMessageType.Warning || msg.Type == GPMessageType.Error),
                                errorHeader, GPMessageBoxStyle.Error, errorTitle);
                            return;
                        }

                        // Warnings are gathered one per line into a toast notification that uses
                        // the error title.
                        if (result.HasWarnings)
                        {
                            var warningMsg = "";
                            foreach (IGPMessage imsg in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
                                warningMsg += imsg.Text + "\n";

                            var note = new Notification()
                            {
                                ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource,
                                Title = errorTitle,
                                Message = warningMsg
                            };
                            FrameworkApplication.AddNotification(note);
                        }

                        // The active diagram is switched to the one behind the processed layer, so
                        // the ActiveDiagram read next refers to the diagram that was just updated
                        // or extended.
                        var id = diagContext.GetDiagramIdentifier(selectedDiagramlayer.URI);
                        diagContext.ChangeActiveDiagram(id);

                        Diagram activeDiagram = diagContext.ActiveDiagram;
                        // If no diagram becomes active, the method returns without post-processing
                        // or a consistency change.
                        if (activeDiagram == null)
                            return;

                        // Post-processes run only for diagrams that are not stored, using the
                        // category chosen in the switch and the diagram's template name.
                        if (!activeDiagram.IsStored)
                        {
                            ArrayList processes = SearchPostProcesses(postProcessingCategory, activeDiagram.DiagramTemplateName);
                            if (!processes.IsNullOrEmpty())
                                await PostProcess(selectedDiagramlayer, activeDiagram.DiagramTemplateName, processes);
                        }

                        // The consistency check is awaited only when the diagram is not in
                        // AllLayersMode, because && short-circuits. Sublayers are replaced only
                        // when that check reports the layer as inconsistent, and AllLayersMode is
                        // always false at this point.
                        if (!activeDiagram.AllLayersMode && !(await Current.IsDiagramLayerConsistentAsync(selectedDiagramlayer)))
                            await ReplaceDiagramSubLayersAsync(selectedDiagramlayer, string.Empty, activeDiagram.IsStored, activeDiagram.AllLayersMode);

                        //Method of Diagram Api v1. Change consistency State and also its parent's consistency state.
                        activeDiagram.ConsistencyState = DiagramLayerConsistencyState.UpToDate;
                        // Marks this diagram up to date and propagates the new state to its parent
                        // before the change event is published.
                        activeDiagram.PropagateConsistency();

                        //Update popup if Diagram is active
                        NetworkDiagramChangedEvent.Publish(activeDiagram, DiagramEvent.ConsistencyWasUpdated);
                    }
                }
            }
            catch (Exception ex)
            {
                var exSTR = $"--- Apply {gpToolName} on diagram failed ---";
                System.Diagnostics.Trace.WriteLine(exSTR);
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(exSTR);

                NetworkDiagramsUtil.DisplayError(ex.Message, errorTitle, MessageType.Error);
            }
        }

        #endregion

        #region Propagate To & From & Initial

        /// <summary>
        /// Propagates from the context's active network layer in the active map view's map into
        /// targetMap. The map's selection combination method decides how the result merges with the
        /// existing selection.
        /// </summary>
        internal static async Task PropagateNetworkToDiagram(Map targetMap)
        {
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.PropagateNetworkToDiagramTitle, MessageType.Error);
                return;
            }
            // The source is the active network layer, so propagation fails with a message when no
            // network is active.
            var networkLyr = diagContext.ActiveNetworkLayer;
            if (networkLyr == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.PropagateNetworkToDiagramTitle, MessageType.Error);
                return;
            }

            // No selection count is checked here, unlike the diagram-side propagation methods, so
            // an empty selection is passed on to the service.
            var mv = MappingInternal.ActiveMapView;
            if (mv == null)
            {
                // A missing map view is reported as a warning rather than an error.
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoMapSelection, Resources.PropagateNetworkToDiagramTitle, MessageType.Warning);
                return;
            }

            // The progressor source is disposed once the awaited call completes or throws.
            using (ProgressorSource progSource = new ProgressorSource(Resources.Progressor_PropagateNetworkToDiagram, false))
            {
                // OperationCanceledException is caught and ignored, so a canceled propagation ends
                // silently. Any other exception is traced and shown under the propagation title.
                try
                {
                    // The source map is the active view's map, while targetMap receives the
                    // propagated selection.
                    await Current.PropagateNetworkToDiagramAsync(mv.Map, networkLyr, targetMap, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- propagate map to diagram failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- propagate map to diagram failed ---");

                    NetworkDiagramsUtil.DisplayError(ex.Message, Resources.PropagateNetworkToDiagramTitle, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Propagates from the active diagram layer into targetMap, and requires at least one
        /// selected feature in the active map view.
        /// </summary>
        internal static async Task PropagateDiagramToNetwork(Map targetMap)
        {
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.PropagateDiagramToNetworkTitle, MessageType.Error);
                return;
            }
            var diagramLayer = diagContext.ActiveDiagramLayer;
            if (diagramLayer == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.PropagateDiagramToNetworkTitle, MessageType.Error);
                return;
            }

            var mv = MappingInternal.ActiveMapView;
            // SelectionCount below 1, for example 0, is treated the same as having no map view and
            // is reported as a warning.
            if (mv == null || mv.SelectionCount < 1)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoMapSelection, Resources.PropagateDiagramToNetworkTitle, MessageType.Warning);
                return;
            }

            // The progressor source is disposed after the awaited call completes or throws.
            using (ProgressorSource progSource = new ProgressorSource(Resources.Progressor_PropagateDiagramToNetwork, false))
            {
                try
                {
                    // The diagram layer is the source and targetMap the destination, combined
                    // using the current selection combination method.
                    await Current.PropagateDiagramToNetworkAsync(diagramLayer, targetMap, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- propagate diagram to map failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- propagate diagram to map failed ---");

                    NetworkDiagramsUtil.DisplayError(ex.Message, Resources.PropagateDiagramToNetworkTitle, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Propagates the selection of the active diagram layer into another diagram's map,
        /// targetMap, with the same context, layer and selection checks as
        /// PropagateDiagramToNetwork.
        /// </summary>
        internal static async Task PropagateDiagramToDiagram(Map targetMap)
        {
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.PropagateDiagramToDiagramTitle, MessageType.Error);
                return;
            }
            var diagramLayer = diagContext.ActiveDiagramLayer;
            if (diagramLayer == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.PropagateDiagramToDiagramTitle, MessageType.Error);
                return;
            }

            var mv = MappingInternal.ActiveMapView;
            // At least one selected feature in the active view is required; otherwise a warning is
            // shown and nothing runs.
            if (mv == null || mv.SelectionCount < 1)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoMapSelection, Resources.PropagateDiagramToDiagramTitle, MessageType.Warning);
                return;
            }

            using (ProgressorSource progSource = new ProgressorSource(Resources.Progressor_PropagateDiagramToDiagram, false))
            {
                try
                {
                    // Cancellation is ignored silently by the catch below, while other exceptions
                    // are traced and displayed.
                    await Current.PropagateDiagramToDiagramAsync(diagramLayer, targetMap, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- propagate diagram to diagram failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- propagate diagram to diagram failed ---");

                    NetworkDiagramsUtil.DisplayError(ex.Message, Resources.PropagateDiagramToDiagramTitle, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Propagates from the active diagram layer into targetMap without checking the map view or
        /// selection count, unlike the other diagram-side methods.
        /// </summary>
        internal static async Task PropagateInitialToNetwork(Map targetMap)
        {
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.PropagateInitialToNetworkTitle, MessageType.Error);
                return;
            }
            var diagramLayer = diagContext.ActiveDiagramLayer;
            if (diagramLayer == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.PropagateInitialToNetworkTitle, MessageType.Error);
                return;
            }

            // The progressor source is disposed after the awaited call completes or throws.
            using (ProgressorSource progSource = new ProgressorSource(Resources.Progressor_PropagateInitialToNetwork, false))
            {
                try
                {
                    // Only the diagram layer, target map, combination method and progressor are
                    // passed; no map view is read.
                    await Current.PropagateInitialToNetworkAsync(diagramLayer, targetMap, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- propagate initial to map failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- propagate initial to map failed ---");

                    NetworkDiagramsUtil.DisplayError(ex.Message, Resources.PropagateInitialToNetworkTitle, MessageType.Error);
                }
            }
        }

        #endregion

        #region SelectContents

        /// <summary>
        /// Selects the contents of the active diagram layer using the current selection combination
        /// method; no target map is involved and no map selection is required.
        /// </summary>
        internal static async Task SelectContents()
        {
            NetworkDiagramContext diagContext = NetworkDiagramContext;
            if (diagContext == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.SelectContentsTitle, MessageType.Error);
                return;
            }
            var diagramLayer = diagContext.ActiveDiagramLayer;
            if (diagramLayer == null)
            {
                NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.SelectContentsTitle, MessageType.Error);
                return;
            }

            // Cancellation is swallowed silently, and any other exception is traced with a banner
            // and shown under the select-contents title.
            using (ProgressorSource progSource = new ProgressorSource(Resources.Progressor_SelectContents, false))
            {
                try
                {
                    // The selection combination method is read from the application's selection
                    // settings at call time.
                    await Current.SelectContentsAsync(diagramLayer, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- select contents failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- select contents failed ---");

                    NetworkDiagramsUtil.DisplayError(ex.Message, Resources.SelectContentsTitle, MessageType.Error);
                }
            }
        }

        #endregion
    }
}
