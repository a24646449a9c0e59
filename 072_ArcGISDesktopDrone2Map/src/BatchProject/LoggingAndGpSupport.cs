/*
 * Adds logging and geoprocessing execution to a batch drone project by passing the work to one
 * private core object. GP tool runs go through the core, and an optional cancellation token is
 * wired to the core's cancel request only while the call runs. While the batch scheduler is
 * running, non-LIDAR log messages are also sent to the processing project of the first running
 * job, then written to the main log. GP messages are mapped to a log level and message type, then
 * logged both through Log and directly through the core.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs;
using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;

namespace ArcGIS.Desktop.Drone2Map.BatchProject;

internal abstract class LoggingAndGpSupport : DroneBatchProject, ILoggingProject, IGeoprocessingProject
{
    /// <summary>
    /// Single core instance that every delegating member of this class hands its work to.
    /// </summary>
    private readonly LoggingAndGpCore _loggingAndGpCore = new();

    protected LoggingAndGpSupport()
    {
    }

    public async Task<GeoprocessingResponse> ExecuteGPToolAsync(GPToolInfo toolInfo, CancellationToken? token = null)
    {
        // A default registration does nothing when disposed, so the using block below also works
        // when no token is passed.
        CancellationTokenRegistration registration = default;
        if (token.HasValue)
        {
            // Cancelling the token while the tool runs asks the core to stop the GP execution.
            registration = token.Value.Register(() => _loggingAndGpCore.TryCancelGpExecution());
        }

        // Disposing unregisters the callback once the tool finishes, so a later cancellation does
        // not reach the core.
        using (registration)
        {
            var response = await _loggingAndGpCore.ExecuteGPToolAsync(this, toolInfo);

            return new GeoprocessingResponse(response);
        }
    }

    public async Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList,
        GPExecuteToolFlags flags = GPExecuteToolFlags.RefreshProjectItems)
    {
        return await _loggingAndGpCore.ExecuteGPToolsAsync(this, toolsList, flags);
    }

    public override Task OnBeforePostProcessingStart()
    {
        return _loggingAndGpCore.OnBeforePostProcessingStartAsync();
    }

    public override Task OnPostProcessingEnd()
    {
        return _loggingAndGpCore.OnPostProcessingEndAsync();
    }

    public bool RollUiLoggerIfLargerThan(long ifLargerThan = 0)
    {
        return _loggingAndGpCore.RollUiLoggerIfLargerThan(this, ifLargerThan);
    }

    public override void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level,
        MessageType messageType = MessageType.Info)
    {
        if (lineSource != ProjectWorkflowCategory.LIDAR &&
            BatchProjectJobScheduler.Instance.IsRunning)
        {
            // Only the first running job is checked; if it is not a BatchProcessingProjectJob, the
            // cast gives null and nothing is forwarded.
            var processingJob = BatchProjectJobScheduler.Instance.Jobs
                .FirstOrDefault(x => x.IsRunning) as BatchProcessingProjectJob;
            if (processingJob != null)
            {
                (processingJob?.ProcessingProject as ILoggingProject)?.Log(msg, lineSource, level, messageType);
            }
        }

        _loggingAndGpCore.LogMain(this, msg, lineSource, level, messageType);
    }

    public void LogGpMessage(object msg, GPMessageType type = GPMessageType.Informative)
    {
        var level = ProjectLogLevel.Detailed;
        var messageType = MessageType.Info;

        // Error becomes Basic/Error, Warning becomes Basic/Warn, Abort stays Detailed but becomes
        // Warn, and anything else stays Detailed/Info.
        switch (type)
        {
            case GPMessageType.Error:
                level = ProjectLogLevel.Basic;
                messageType = MessageType.Error;
                break;
            case GPMessageType.Abort:
                messageType = MessageType.Warn;
                break;
            case GPMessageType.Warning:
                level = ProjectLogLevel.Basic;
                messageType = MessageType.Warn;
                break;
            default:
                break;
        }

        Log(msg, ProjectWorkflowCategory.GP, level, messageType);
        _loggingAndGpCore.Log(this, msg, messageType);
    }

    public void TryCancelGpExecution()
    {
    }
}
