/*
 * Ribbon button that cancels a running solve. Both update and click read the
 * CancellationTokenSource property, which is non-null only when the current task group context is
 * a solve that is queued or started, not aborted, and whose progressor source is cancelable. The
 * button is enabled while cancellation has not yet been requested, and a click requests it.
 */
using System.Threading;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveAnalysisTaskGroupCancelButton : Button
    {
        /// <summary>
        /// handles button update
        /// </summary>
        protected override void OnUpdate()
        {
            var cancellationTokenSource = CancellationTokenSource;
            // Evaluated on each update, so the button turns off once cancellation is requested or
            // the solve leaves the queued and started stages.
            Enabled = null != cancellationTokenSource && !cancellationTokenSource.IsCancellationRequested;
        }

        /// <summary>
        /// handles button click
        /// </summary>
        protected override void OnClick()
        {
            var cancellationTokenSource = CancellationTokenSource;
            // Checked again on click because the state can change after the last update; a click
            // after cancellation was requested does nothing.
            if (null == cancellationTokenSource || cancellationTokenSource.IsCancellationRequested)
                return;
            cancellationTokenSource.Cancel();
        }

        #region properties

        private bool CanCancel
        {
            get
            {
                var context = NetworkAnalysisTransportationModule.NATaskGroupContext;
                // Example: a solve in the Started stage without Abort severity gives true; the
                // same solve with Abort severity, or any non-solve task, gives false.
                if (null != context
                    && NATaskType.Solve == context.TaskGroupDescriptor.TaskType
                    && (NAStageType.Queued == context.GroupStageType || NAStageType.Started == context.GroupStageType)
                    && NAResultSeverityType.Abort != context.CompositeResultSeverityType)
                    return true;
                return false;
            }
        }

        private CancellationTokenSource CancellationTokenSource
        {
            get
            {
                CancelableProgressorSource progressorSource = null;
                var naTaskGroupContext = NetworkAnalysisTransportationModule.NATaskGroupContext;
                if (null != naTaskGroupContext)
                    progressorSource = naTaskGroupContext.ProgressorSource as CancelableProgressorSource;

                if (!CanCancel || null == progressorSource)
                    return null;

                return progressorSource.CancellationTokenSource;
            }
        }

        #endregion properties
    }
}
