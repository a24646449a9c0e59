using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// A project that keeps a log and runs geoprocessing tools: its lines go to its display log
    /// and the application's log, its tools' messages to its log, and its tools can be canceled.
    /// The engines' projects are of this kind.
    /// </summary>
    internal abstract class LoggingAndGpSupport : DroneProject, ILoggingProject, IGeoprocessingProject
    {
        private readonly LoggingAndGpCore _loggingAndGpCore = new LoggingAndGpCore();

        protected LoggingAndGpSupport()
        {
        }

        public async Task<GeoprocessingResponse> ExecuteGPToolAsync(GPToolInfo toolInfo, CancellationToken? token = null)
        {
            // A token already canceled cancels at once, before the tool starts.
            using (token?.Register(TryCancelGpExecution))
            {
                var result = await _loggingAndGpCore.ExecuteGPToolAsync(this, toolInfo);
                return new GeoprocessingResponse(result);
            }
        }

        public Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags = GPExecuteToolFlags.RefreshProjectItems) =>
            _loggingAndGpCore.ExecuteGPToolsAsync(this, toolsList, flags);

        public void TryCancelGpExecution() => _loggingAndGpCore.TryCancelGpExecution();

        public override async Task OnBeforePostProcessingStart()
        {
            await base.OnBeforePostProcessingStart();
            await _loggingAndGpCore.OnBeforePostProcessingStartAsync();
        }

        public override async Task OnPostProcessingEndAsync()
        {
            await base.OnPostProcessingEndAsync();
            await _loggingAndGpCore.OnPostProcessingEndAsync();
        }

        public bool RollUiLoggerIfLargerThan(long ifLargerThan = 0) => _loggingAndGpCore.RollUiLoggerIfLargerThan(this, ifLargerThan);

        /// <summary>
        /// Writes the line to the project's display log (a project not yet in a folder logs to
        /// the application's log only).
        /// </summary>
        public override void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType = MessageType.Info)
        {
            if (string.IsNullOrWhiteSpace(ProjectFolder))
            {
                _loggingAndGpCore.Log(this, msg, messageType);
                return;
            }
            _loggingAndGpCore.LogMain(this, msg, lineSource, level, messageType);
        }

        /// <summary>
        /// A message of a geoprocessing tool: errors and warnings at the basic level, the rest in
        /// detail (an abort as a warning); it goes to the application's log as well.
        /// </summary>
        public void LogGpMessage(object msg, GPMessageType type = GPMessageType.Informative)
        {
            var level = ProjectLogLevel.Detailed;
            var messageType = MessageType.Info;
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
            }
            Log(msg, ProjectWorkflowCategory.GP, level, messageType);
            _loggingAndGpCore.Log(this, msg, messageType);
        }
    }
}
