/*
 * Works out whether solving a network analyst layer consumes service credits, and if so shows the
 * user a credits report. QueryCreditCheckReport returns null when the solve is not credit
 * consuming. Otherwise it returns a report that stays at its default unless the layer's service
 * URL is not a portal and a non-negative estimate can be fetched. ShowCreditCheckReport takes that
 * report and the caller's display flags, optionally shows a message box, and reports through
 * blockSolve whether the solve should stop.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal static class CreditsReportUtility
    {
        /// <summary>
        /// A failure in the credit-consuming check counts as "not consuming", so the method returns
        /// null. Any failure after that point is swallowed and leaves the default report in place.
        /// </summary>
        internal static async Task<QueryCreditsUtility.credits_report?>
            QueryCreditCheckReport(NetworkAnalystLayer naLayer)
        {
            var crReport = new QueryCreditsUtility.credits_report();

            bool isCreditConsuming;
            try
            {
                isCreditConsuming = await NetworkAnalysisTransportationModule.MappingInternal
                    .QueryIsCreditConsumingOnNASolveUsingLayerAsync(naLayer, Progressor.None);
            }
            catch
            {
                isCreditConsuming = false;
            }

            if (!isCreditConsuming)
            {
                return null;
            }

            try
            {
                // GetConnectionUrl runs inside QueuedTask.Run because ArcGIS Pro only lets a
                // layer's data connection be read on its main CIM thread.
                var nalyrConnectionUrl = await QueuedTask.Run(() => GetConnectionUrl(naLayer));

                // Credits are only estimated and reported for non-portal URLs; for a portal URL
                // the caller still gets the default report rather than null.
                if (!NetworkAnalysisTransportationModule.CoreInternal.GetSignOn().IsPortal(nalyrConnectionUrl))
                {
                    var (serviceType, count) = await NetworkAnalysisTransportationModule.MappingInternal
                        .QueryNASolveCreditEstimatorParamsAsync(naLayer, Progressor.None);

                    var credit_value = await NetworkAnalysisTransportationModule.MappingInternal
                        .ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync(nalyrConnectionUrl, serviceType, count);

                    // A negative value means no estimate is available, so the report query is
                    // skipped and crReport stays at its default.
                    if (credit_value >= 0)
                    {
                        crReport = await QueryCreditsUtility.QueryCreditsReport(credit_value, nalyrConnectionUrl);
                    }
                }
            }
            catch
            {
            }

            return crReport;

            // Falls back to an empty string when the layer's connection is not an ArcGIS service
            // connection, when its server connection is not an internet server connection, or when
            // that connection has no URL.
            string GetConnectionUrl(NetworkAnalystLayer naLayer)
            {
                var cimMapMember = ((MapMember)naLayer)?.GetDataConnection() as CIMAGSServiceConnection;
                if (cimMapMember is null)
                {
                    return string.Empty;
                }

                var cimInternetConnection = cimMapMember?.ServerConnection as CIMInternetServerConnection;
                if (cimInternetConnection is null)
                {
                    return string.Empty;
                }

                return cimInternetConnection?.URL ?? string.Empty;
            }
        }

        /// <summary>
        /// blockSolve is always assigned. The dialog path sets it from the icon and button clicked;
        /// the silent path copies can_block_workflow.
        /// </summary>
        internal static void ShowCreditCheckReport(QueryCreditsUtility.credits_report crReport,
            out bool blockSolve,
            bool promptAllowSolveIfWarningStatus,
            bool showIfInformativeStatus,
            bool showIfNoEstimate)
        {
            blockSolve = false;

            var (msg, status) = crReport.Report();

            // The dialog is skipped in two cases: an informative status when the caller does not
            // want those, or a negative estimate when the caller does not want to show "no
            // estimate".
            if ((!showIfInformativeStatus && status == GPMessageType.Informative)
                ||
                (!showIfNoEstimate && crReport.credits_estimate < 0))
            {
                blockSolve = crReport.can_block_workflow;
                return;
            }

            // Error and Informative map to their own icons; Warning and any other status fall
            // through to the warning icon.
            MessageBoxImage msgBoxImage =
                status == GPMessageType.Error ? MessageBoxImage.Error :
                status == GPMessageType.Informative ? MessageBoxImage.Information :
                status == GPMessageType.Warning ? MessageBoxImage.Warning :
                MessageBoxImage.Warning;
            var msgBoxBody = LocalResources.NASolveRes.Solve_Credits_AreConsumed;
            if (!string.IsNullOrEmpty(msg))
            {
                msgBoxBody += Environment.NewLine;
                msgBoxBody += msg;
            }

            // A Yes/No choice is offered only for a warning status, and only when the caller asks
            // for the prompt. Its default button is Yes when there is no estimate and No
            // otherwise. For example, a warning with an estimate of 5 defaults to No.
            var doActionMsgBoxYesNo = promptAllowSolveIfWarningStatus && status == GPMessageType.Warning;
            var msgBoxButton = doActionMsgBoxYesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            var msgBoxDefaultResult = doActionMsgBoxYesNo ?
                (crReport.credits_estimate < 0 ? MessageBoxResult.Yes :
                MessageBoxResult.No) :
                MessageBoxResult.OK;
            if (doActionMsgBoxYesNo)
            {
                msgBoxBody += Environment.NewLine;
                msgBoxBody += Environment.NewLine;
                msgBoxBody += LocalResources.NASolveRes.Solve_Credits_Warning_Continue_Question;
            }

            var msgBoxTitle = LocalResources.NASolveRes.Solve_Credits_Title;
            var msgBoxTopic = Utility.Constants.HelpContextIDs.ServiceCreditsAndLimits.NetworkAnalyst_Credits;

            var clickedMessageBoxResult = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show((Window)null,
                msgBoxBody, msgBoxTitle,
                msgBoxButton, msgBoxImage,
                msgBoxDefaultResult,
                msgBoxTopic);

            // An error always blocks. With the Yes/No prompt, any result other than Yes also
            // blocks, so accepting the default No for a warning with an estimate stops the solve.
            // An OK-only dialog for a warning or informative status never blocks.
            blockSolve =
                (msgBoxImage == MessageBoxImage.Error)
                ||
                (doActionMsgBoxYesNo &&
                (clickedMessageBoxResult != MessageBoxResult.Yes)
                );
        }
    }
}
