/*
 * Runs a geoprocessing tool as one workflow step and reports the outcome to the server. RunStep
 * builds the tool name from the step arguments and sends a "handled" response. It then runs the
 * tool through the helper, either as a dialog or directly, with a cancellation token that StopStep
 * can trigger while the run is in progress. Any tool messages are logged and can be saved as a
 * text attachment on the job. A failure sends a "not handled" response and throws; a success sends
 * the qualifying output parameters as step properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Utilities;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    /// <summary>
    /// RunStep casts its argument to this type without a check, so any other StepArgs subtype
    /// causes an InvalidCastException there; ValidateStepArgs tests for exactly this type.
    /// </summary>
    internal class ProGPStepArgs : StepArgs
    {
        /// <summary>
        /// Type of GP tool to run (DT or TBX)
        /// </summary>
        public ProToolboxType ToolboxType { get; set; }

        /// <summary>
        /// The toolbox that holds the GP tool
        /// </summary>
        public string Toolbox { get; set; }

        /// <summary>
        /// The GP tool to run
        /// </summary>
        public string ToolName { get; set; }

        /// <summary>
        /// Indicates whether the GP Tool Dialog should be opened.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The parameters passed to the GP tool.
        /// </summary>
        public List<NameValuePair> Parameters { get; set; }

        /// <summary>
        /// Determines whether to attach GP Log after executing a GP Tool
        /// </summary>
        public bool IsGPLogAttached { get; set; }

        /// <summary>
        /// Folder where tool output should be saved to, relative to a step's output folder in a job directory
        /// </summary>
        public string GPLogAttachmentFolder { get; set; }
    }

    internal class ProGPStep : IStep
    {
        /// <summary>
        /// Set only while a tool run is awaited and cleared in RunStep's finally block; StopStep
        /// reads it to cancel the current run.
        /// </summary>
        private CancellationTokenSource stepCancellationSource;

        private IGPHelper gpHelper;

        /// <summary>
        /// Abstraction layer around GPExecute to aid with testing and decoupling
        /// </summary>
        internal IGPHelper GPHelper
        {
            // Creates the default helper on first use unless one has already been assigned.
            get { return gpHelper ?? (gpHelper = new GPHelper()); }
            set { gpHelper = value; }
        }

        public async Task<RunStatus> RunStep(StepArgs stepArgs)
        {
            string gpToolName;
            ProGPStepArgs args = (ProGPStepArgs)stepArgs;
            // DT tools are addressed as toolbox dot tool, e.g. "analysis" and "Buffer" give
            // "analysis.Buffer"; otherwise the tool name is joined to the toolbox as a path, e.g.
            // "tools.tbx" and "Clip" give "tools.tbx\Clip" on Windows.
            if (args.ToolboxType == ProToolboxType.DT)
            {
                gpToolName = args.Toolbox + "." + args.ToolName;
            }
            else
            {
                gpToolName = Path.Combine(args.Toolbox, args.ToolName);
            }
            Logger.Log(() => "Running GP tool " + gpToolName);
            
            stepCancellationSource = new CancellationTokenSource();
            // The server is told the step is handled before the tool starts; the error and failure
            // paths later send the same response with false.
            SendStepInfoResponse(new ProGPHandledResponse() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = true });
            ArcGIS.Desktop.Core.Geoprocessing.IGPResult result;
            try
            {
                if (args.Visible)
                {
                    result = await GPHelper.OpenToolDialog(gpToolName, args.Parameters, stepCancellationSource.Token);
                }
                else
                {
                    result = await GPHelper.ExecuteTool(gpToolName, args.Parameters, stepCancellationSource.Token);
                }
            }
            catch (TaskCanceledException)
            {
                Logger.Log(() => "GP tool was cancelled");
                // Cancellation returns Cancel without sending the false handled response that the
                // other failure paths send.
                return RunStatus.Cancel;
            }
            catch
            {
                // Any other exception is reported as not handled and then rethrown unchanged.
                SendStepInfoResponse(new ProGPHandledResponse() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = false });
                throw;
            }
            finally
            {
                // Clearing the source after the run makes a later StopStep call do nothing.
                stepCancellationSource = null;
            }

            // Messages are processed only when present; the IsFailed check below runs either way.
            if (result.Messages.Any())
            {
                string tempOutput = null;
                StreamWriter outputLogger = null;
                Stream outputStream = null;
                Logger.Log(() => string.Format("GP Tool {0} finished for step {1} in job {2}. Messages:", gpToolName, args.StepId, args.JobId));
                try
                {
                    if (args.IsGPLogAttached)
                    {
                        //Create a log file for GP tool output
                        var tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        var fileExt = ".txt";
                        // A random temp name with a .txt extension keeps concurrent runs from
                        // sharing a log file.
                        tempOutput = Path.ChangeExtension(tempFile, fileExt);
                        outputStream = new LazyFileStream(tempOutput, FileMode.OpenOrCreate);
                        outputLogger = new StreamWriter(outputStream);
                    }
                    foreach (var message in result.Messages)
                    {
                        var line = message.Text;
                        Logger.Log(() => line);
                        if (outputLogger != null)
                        {
                            outputLogger.WriteLine(line);
                        }
                    }
                    Logger.Log(() => string.Format("End of GP Tool Messages"));
                    if (args.IsGPLogAttached)
                    {
                        try
                        {
                            if (outputLogger != null)
                            {
                                // Disposing the writer flushes its buffered text before the stream
                                // is attached, and nulling it keeps the finally block from
                                // disposing it again.
                                outputLogger.Dispose();
                                outputLogger = null;
                            }
                            // The attachment name is the tool name plus the local time in
                            // yyyyMMdd_HHmmss format, with a .txt extension.
                            var fileName = string.Format("{0}_{1:yyyyMMdd_HHmmss}.txt", args.ToolName, DateTime.Now);
                            WorkflowClientModule.JobsManager.AddEmbeddedAttachment(args.JobId, outputStream, fileName, args.GPLogAttachmentFolder);
                        }
                        catch (Exception)
                        {
                            // A failed attachment is only logged, so the step still goes on to
                            // report the tool result.
                            Logger.Log(() => "Unable to attach tool output for step " + args.StepId + " in job " + args.JobId);
                        }
                    }
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot hide the tool result; the temp
                    // file is deleted after it has been attached.
                    try
                    {
                        if (outputLogger != null)
                            outputLogger.Dispose();
                        if (outputStream != null)
                            outputStream.Dispose();
                        if (!string.IsNullOrEmpty(tempOutput))
                            File.Delete(tempOutput);
                    }
                    catch { }
                }
            }
            if (result.IsFailed)
            {
                var errMsg = string.Format("Failed to run GP step. GP Error code = {0}", result.ErrorCode);
                Logger.Log(() => errMsg);
                // The false response goes out before the exception so the server learns of the
                // failure even if the caller does not report it.
                SendStepInfoResponse(new ProGPHandledResponse() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = false });
                throw new JobExecutionException(errMsg);
            }
            else
            {
                // Keeps only parameters whose fourth tuple item is false and whose third item is
                // at most 255 characters, so a 300-character value is left out; the second item
                // selects the conversion and is sent as the property's third value.
                var properties = result.Parameters
                    .Where(t => !t.Item4 && t.Item3.Length <= 255)
                    .Select(t => new PropertyResponse(t.Item1, GPHelper.ConvertResult(t.Item2, t.Item3), t.Item2)).ToArray();
                SendStepInfoResponse(new PropertyResponseMessage() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, PropertyResponses = properties });
                return RunStatus.Success;
            }
        }

        public Task StopStep(string jobId, string stepId)
        {
            // Copies the field to a local first, so RunStep's finally block cannot null it between
            // the null check and the Cancel call.
            var cancellationSource = stepCancellationSource;
            if (cancellationSource != null)
            {
                cancellationSource.Cancel();
            }

            return Task.CompletedTask;
        }

        public Task FinishStep(string jobId, string stepId, string comment = "")
        {
            // No work is needed here, because RunStep does all reporting itself.
            return Task.CompletedTask;
        }

        public bool ValidateStepArgs(StepArgs stepArgs)
        {
            return stepArgs is ProGPStepArgs;
        }

        private void SendStepInfoResponse(StepInfoResponsePayloadMessage response)
        {
            var message = new StepInfoResponseMessage { Message = response };
            try
            {
                WorkflowClientModule.JobsManager.SendStepResponse(message);
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Format("Error sending step response to server: {0}", ex.Message), LogLevel.Error);
                // Rethrows so that a failed send stops RunStep, even when it is the first response
                // sent before the tool runs.
                throw;
            }
        }
    }
}
