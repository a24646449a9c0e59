/*
 * Ribbon button that shows the outcome of the latest Solve run on the one network analyst layer in
 * the analysis context. On click it opens the geoprocessing history pane and scans the project's
 * GPHistory items. It keeps the newest finished Solve whose first parameter names that layer, then
 * shows a geoprocessing message box with that run's messages and whether it was canceled, failed,
 * had warnings, succeeded or was not found. Dispose, the finalizer and Initialize only flip flags;
 * OnUpdate calls Initialize on the first update.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveAnalysisHistoryItemPopupButton : Button, IDisposable
    {
        private bool _disposed;
        private bool _initialized;
        private SolveAnalysisHistoryItemPopupButton()
        {
        }

        /// <summary>
        /// Dispose holds no resources here and only sets _disposed, so the finalizer does no
        /// cleanup beyond that flag.
        /// </summary>
        ~SolveAnalysisHistoryItemPopupButton()
        {
            if (!_disposed)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        internal void Initialize()
        {
            _initialized = true;
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
            {
                Initialize();
            }
        }

        protected override void OnClick()
        {
            // In test mode the click returns before any pane or dialog opens.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
            {
                return;
            }

            // Works only when exactly one layer identifier exists. With zero or several the click
            // does nothing, not even opening the history pane.
            var naIdentifiers = AnalysisContext.NALayerIdentifiers.ToArray();
            var naIdentifierPopup = naIdentifiers.Length == 1 ? 
                naIdentifiers.First() :
                null;
            if (naIdentifierPopup is null)
            {
                return;
            }
            string naPopupQualifiedName = naIdentifierPopup.QualifiedName;

            (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module")
                as IInternalCoreModule)?.ShowHistory("esri_geoprocessing_history_ctrl");

            var projectContainer = ((IInternalProject)Project.Current).GetProjectItemContainer("GPHistory");
            IHistoryItem historyItemMatch = null;
            IGPResult gpResultMatch = null;
            string toolOfInterest = "Solve";
            try
            {
                // Items that are still running, have unknown status, or are not named exactly
                // "Solve" are skipped.
                foreach (IHistoryItem historyItem in projectContainer)
                {
                    if (historyItem.Status == esriHistoryItemStatus.esriHistoryItemStatusRunning ||
                        historyItem.Status == esriHistoryItemStatus.esriHistoryItemStatusUnknown ||
                        historyItem.Name != toolOfInterest)
                    {
                        continue;
                    }

                    object historyItemData = historyItem.Data;
                    if (historyItemData is null)
                    {
                        continue;
                    }

                    // Data is only known as object, so the GPResult property is looked up by name
                    // through reflection. Items whose data lacks that property, or whose value is
                    // not an IGPResult, are skipped.
                    PropertyInfo pi = historyItemData.GetType().GetProperty("GPResult");
                    if (pi == null)
                    {
                        continue;
                    }

                    IGPResult gpResult = pi.GetValue(historyItemData) as IGPResult;
                    if (gpResult is null)
                    {
                        continue;
                    }

                    // A candidate must have a first parameter named in_network_analysis_layer of
                    // type GPNALayer whose fourth element is true. Its third element, the layer
                    // path, must then equal the layer's qualified name exactly, using ordinal
                    // case-sensitive string comparison.
                    var firstNALayerParameter = gpResult.Parameters.FirstOrDefault();
                    if (!(firstNALayerParameter != null &&
                        firstNALayerParameter.Item1 == "in_network_analysis_layer" &&
                        firstNALayerParameter.Item2 == "GPNALayer" && firstNALayerParameter.Item4))
                    {
                        continue;
                    }

                    string naLayerPathValue = firstNALayerParameter.Item3;
                    if (naPopupQualifiedName != naLayerPathValue)
                    {
                        continue;
                    }

                    // Keeps the item with the latest StartTime. Because the test is a strict
                    // greater-than, a tie keeps the one seen first. For example, runs starting at
                    // 10:00 and 10:05 leave the 10:05 run as the match.
                    if (!(historyItemMatch == null || historyItem.StartTime > historyItemMatch.StartTime))
                    {
                        continue;
                    }

                    historyItemMatch = historyItem;
                    gpResultMatch = gpResult;
                }

                string msg2Argtooldisp = string.Format(LocalResources.NASolveRes.GPResultTitle_Format2ArgToolAndLayer,
                    toolOfInterest, naPopupQualifiedName);
                string msg3Argtoolresultdesc = string.Empty;
                GPMessageBoxStyle msgBoxStyle = GPMessageBoxStyle.Default;
                IGPMessage[] msgs = Array.Empty<IGPMessage>();
                // Both matches are always assigned together, so a match means both are non-null.
                if (historyItemMatch != null && gpResultMatch != null)
                {
                    Trace.WriteLine(
                        $"{historyItemMatch.Name} [{historyItemMatch.StartTime}]::{historyItemMatch.ID}::{historyItemMatch.Status}");
                    msgs = gpResultMatch.Messages.ToArray();
                    // Canceled is checked before failed, and both before warnings, so a result
                    // flagged in several ways reports the first of these that applies.
                    if (gpResultMatch.IsCanceled)
                    {
                        msgBoxStyle = GPMessageBoxStyle.Error;
                        msg3Argtoolresultdesc = LocalResources.NASolveRes.GPResultType_Canceled;
                    }
                    else if (gpResultMatch.IsFailed)
                    {
                        msgBoxStyle = GPMessageBoxStyle.Error;
                        msg3Argtoolresultdesc = LocalResources.NASolveRes.GPResultType_Failed;
                    }
                    else if (gpResultMatch.HasWarnings)
                    {
                        msgBoxStyle = GPMessageBoxStyle.Warning;
                        msg3Argtoolresultdesc = LocalResources.NASolveRes.GPResultType_SucceededWithWarnings;
                    }
                    else
                    {
                        msgBoxStyle = GPMessageBoxStyle.Default;
                        msg3Argtoolresultdesc = LocalResources.NASolveRes.GPResultType_Succeeded;
                    }
                }
                else
                {
                    // With no match the dialog shows no messages, uses the default style, and
                    // gives the not-found description.
                    msg3Argtoolresultdesc = LocalResources.NASolveRes.GPResultType_NotFound;
                }

                string formattedString = 
                    string.Format(LocalResources.NASolveRes.GPResultContent_Format3ArgToolAndLayerAndResultType,
                        toolOfInterest, naPopupQualifiedName, msg3Argtoolresultdesc);

                Geoprocessing.ShowMessageBox(msgs, formattedString, msgBoxStyle, msg2Argtooldisp, null, null);
            }
            catch (Exception ex)
            {
                // Any exception, such as one from reflection, history enumeration or string
                // formatting, is only written to trace output, and no dialog is shown.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
    }
}
