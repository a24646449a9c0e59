/*
 * Opens a geoprocessing tool dialog for a workflow job step and finishes that step later, when the
 * tool reports the end of execution or its dialog is closed. Execute parses the step arguments,
 * stores the optional output parameter name in a field, marks the job as executing and opens the
 * dialog on the UI thread. The dialog callback sends end-of-execution events to OnExecuteComplete
 * and only the first close event to OnClose. Both handlers share jobState: a handler acts only if
 * it finds the job executing. It then optionally attaches the tool messages as a log and finishes
 * the split step with a return code from GetReturnCode. If finishing fails, it restores the
 * executing state so a later event can try again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
namespace JTXDesktopSteps
{
    class LaunchGPTool
    {
        #region Private enums

        /// <summary>
        /// Lifecycle of one step run, kept in jobState; the handlers check and advance it so that
        /// the workflow step is finished at most once per successful attempt.
        /// </summary>
        private enum JobExecutionState
        {
            jobNotStarted,
            jobExecuting,
            jobFinishing,
            jobCompletedExecution
        }

        #endregion Private enums

        #region Private members

        /// <summary>
        /// Shared by Execute and both async callbacks; it starts as jobNotStarted and reaches
        /// jobCompletedExecution only after the workflow accepts the finished step.
        /// </summary>
        private JobExecutionState jobState;
        private const string GPToolOnEndExecute = "OnEndExecute";
        private const string GPToolOnClose = "OnClose";
        // Necessary because Framework currently emits both "OnEndExecute" and "OnClose" events at the end
        private bool receivedFirstOnClose = false;
        /// <summary>
        /// Set by Execute from args[4] and read by GetReturnCode; null or empty means the return
        /// code comes only from whether the tool ended or was closed.
        /// </summary>
        private string outParamName;

        #endregion Private members

        #region Constructor

        public LaunchGPTool()
        {
            jobState = JobExecutionState.jobNotStarted;
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Executes the plugin
        /// </summary>
        /// <param name="args">predefined character array having arguments mentioned below</param>
        /// argument[0] = jobid
        /// argument[1] = Tool box path
        /// argument[2] = Tool name
        /// argument[3] = Attach log
        /// argument[4] = Out parameter name to use; empty string otherwise
        /// argument[5] and beyond = Optional tool parameters
        /// <returns>null; the step is finished asynchronously when the tool completes or is closed</returns>
        public string[] Execute(string[] args)
        {
            int jobID;
            // A non-numeric job id or attach flag is rejected before any dialog is opened, so the
            // state stays jobNotStarted.
            if (!int.TryParse(args[0], out jobID))
                throw new ArgumentException(JTXDesktopSteps.Properties.Resources.InvalidJobID);
            string gpToolboxPath = args[1];
            string toolName = args[2];
            bool attachLog = false;
            if (!bool.TryParse(args[3], out attachLog))
                throw new ArgumentException(JTXDesktopSteps.Properties.Resources.InvalidAttachArgument);
            outParamName = args[4];
            // Arguments from this index on are passed to the tool as its parameter values, in
            // order.
            int firstParamIndex = 5;

            var toolPath = Path.Combine(gpToolboxPath, toolName);

            // Stays null when no extra arguments are given; with seven arguments, paramsLength is
            // 2 and args[5] and args[6] are copied to positions 0 and 1.
            string[] toolParams = null;
            if (args.Length > firstParamIndex)
            {
                // Copy all parameters
                int paramsLength = args.Length - firstParamIndex;
                toolParams = new string[paramsLength];
                Array.Copy(args, firstParamIndex, toolParams, 0, paramsLength);
            }

            // Set before the dialog opens, because both handlers ignore events unless they find
            // this state.
            jobState = JobExecutionState.jobExecuting;

            try
            {
                // The dialog is opened synchronously through the dispatcher, so an exception from
                // OpenToolDialog reaches the catch below instead of being lost on the UI thread.
                RunOnUIThread(() =>
                {
                    // The callback receives an event name and an event object; for the
                    // end-of-execution event, the object is cast to the tool result, which becomes
                    // null if the cast fails.
                    Geoprocessing.OpenToolDialog(toolPath, toolParams, null, true, (e, o) =>
                    {
                        if (e == GPToolOnEndExecute)
                        {
                            OnExecuteComplete(jobID, toolName, o as IGPResult, attachLog);
                        }
                        else if (e == GPToolOnClose && !receivedFirstOnClose)
                        {
                            receivedFirstOnClose = true;
                            OnClose(jobID, toolName, attachLog);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Format("Failed to open tool dialog (toolPath = {0}) : {1}", toolPath, ex.ToString()));
                // Restoring the initial state keeps a failed launch from looking like a running
                // job before the exception is rethrown.
                jobState = JobExecutionState.jobNotStarted;
                throw;
            }

            // The step is not finished here; it is finished later by OnExecuteComplete or OnClose.
            return null;
        }

        #endregion Public methods

        #region Callback methods

        private async void OnExecuteComplete(int jobID, string toolName, IGPResult gpResult, bool attachLog)
        {
            try
            {
                // Skipped when OnClose has already moved the state to finishing or completed,
                // which keeps the step from being finished twice.
                if (jobState == JobExecutionState.jobExecuting)
                {
                    Logger.Log(() => string.Format("GP tool execution complete for job {0}", jobID), LoggerBase.LogType.Debug);
                    if (gpResult == null)
                        throw new ArgumentNullException("gpResult");
                    // Only a zero error code claims the job; on a failed run the state stays
                    // executing, so a later first close event can still finish the step through
                    // OnClose.
                    if (gpResult.ErrorCode == 0)
                        jobState = JobExecutionState.jobFinishing;
                    var mgr = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path);
                    var job = await mgr.GetJobAsync(jobID.ToString());
                    // AttachLog is async void and is not awaited, so the step can be finished
                    // before the attachment upload completes.
                    if (attachLog)
                        AttachLog(jobID, mgr, toolName, gpResult.Messages);
                    if (gpResult.ErrorCode == 0)
                    {
                        // Check return code here (looking for output parameter if specified or using IsCanceled)
                        string retCode = GetReturnCode(true, gpResult.Parameters).ToString();
                        await job.FinishSplitExecutionStepAsync(new[] { "/ReturnCode:" + retCode });
                        // The state is only completed after the step is finished in the workflow; if
                        // that call throws, the catch restores jobExecuting and another end event may
                        // retry.
                        jobState = JobExecutionState.jobCompletedExecution;
                        Logger.Log(() => ("Finished step execution"), LoggerBase.LogType.Debug);
                    }
                }
            }
            catch (Exception ex)
            {
                // Returning from finishing to executing lets a later end or close event retry; a
                // job already completed stays completed.
                if (jobState == JobExecutionState.jobFinishing)
                    jobState = JobExecutionState.jobExecuting;
                Logger.Log(() => "Failed to finished step execution: " + ex.ToString(), LoggerBase.LogType.Debug);
                DialogHelper.ShowDialog(JTXDesktopSteps.Properties.Resources.Error, ex.Message, MessageType.Ok);
            }
        }

        private async void OnClose(int jobID, string toolName, bool attachLog)
        {
            try
            {
                if (jobState == JobExecutionState.jobExecuting)
                {
                    // Claimed before the first await so that an end event arriving during the
                    // awaits fails the executing check in OnExecuteComplete.
                    jobState = JobExecutionState.jobFinishing;
                    Logger.Log(() => string.Format("GP tool closed for job {0}", jobID), LoggerBase.LogType.Debug, GPToolOnClose);
                    var mgr = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path);
                    var job = await mgr.GetJobAsync(jobID.ToString());
                    if (attachLog)
                        AttachLog(jobID, mgr, toolName, null);
                    // Check return code here (using IsCanceled because GP tool was closed instead of completed)
                    string retCode = GetReturnCode(false, null).ToString();
                    await job.FinishSplitExecutionStepAsync(new[] { "/ReturnCode:" + retCode });
                    jobState = JobExecutionState.jobCompletedExecution;
                    Logger.Log(() => ("Finished step execution"), LoggerBase.LogType.Debug, GPToolOnClose);
                }
            }
            catch (Exception ex)
            {
                if (jobState == JobExecutionState.jobFinishing)
                    jobState = JobExecutionState.jobExecuting;
                Logger.Log(() => "Failed to finished step execution: " + ex.ToString(), LoggerBase.LogType.Debug, GPToolOnClose);
                DialogHelper.ShowDialog(JTXDesktopSteps.Properties.Resources.Error, ex.Message, MessageType.Ok);
            }
        }
        #endregion Callback methods

        #region Helper methods

        /// <summary>
        /// Saves GP results to a log file in the TEMP folder, attaches it to the specified job in Workflow Manager,
        /// and then deletes the log file.
        /// </summary>
        private static async void AttachLog(int jobID, JobsManager mgr, string toolName, IEnumerable<IGPMessage> messages)
        {
            Logger.Log(() => string.Format("About to attach log to job {0}", jobID), LoggerBase.LogType.Debug);
            // Name of the log is $ToolName_$Date_Results.log
            string logFilePath = null;
            try
            {
                Logger.Log(() => "Creating log file from GP tool results", LoggerBase.LogType.Debug);
                // The file name combines the tool name, the local time to the second (14 digits)
                // and a fixed suffix.
                var logName = toolName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_Results.log";
                logFilePath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), logName);

                // Write GP results to a new log file
                using (TextWriter sw = new StreamWriter(logFilePath))
                {
                    // A null message list, as passed by OnClose, and an empty one both produce a
                    // single placeholder line.
                    if (messages == null || messages.Count() == 0)
                    {
                        Logger.Log(() => "*** NO GP MESSAGES ***", LoggerBase.LogType.Debug);
                        sw.Write("No Messages");
                    }
                    else
                    {
                        Logger.Log(() => ("*** GP MESSAGES ***"), LoggerBase.LogType.Debug);
                        foreach (var message in messages)
                        {
                            Logger.Log(() => message.Text, LoggerBase.LogType.Debug);
                            sw.WriteLine(message.Text);
                        }
                        Logger.Log(() => "*** END GP MESSAGES ***", LoggerBase.LogType.Debug);
                    }
                    sw.Close();
                }

                Logger.Log(() => "Created log file: " + logFilePath, LoggerBase.LogType.Debug);

                // Attach log to job
                Logger.Log(() => string.Format("About to attach log to job {0} ( file path = {1} )", jobID, logFilePath), LoggerBase.LogType.Debug);
                // The attachment is added to the job, which is identified by its number as a
                // string, and the file is marked as a log attachment.
                var attachment = await mgr.AddJobAttachmentAsync(jobID.ToString(), logFilePath, JobAttachmentType.Log, false);
                Logger.Log(() => string.Format("Attached log to job {0} ( attachment ID = {1}, file path = {2} )", jobID, attachment.ID, logFilePath), LoggerBase.LogType.Debug);
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Format("Failed to attach log to job {0} ( file path = {1}) : {2}", jobID, logFilePath, ex.ToString()), LoggerBase.LogType.Debug);
            }

            // Cleanup runs whether or not the attachment succeeded; logFilePath is still null when
            // the failure happened before the path was built.
            try
            {
                // Delete log file
                if (logFilePath != null && File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Format("Failed to delete log file ( file path = {0}) : {1}", logFilePath, ex.ToString()), LoggerBase.LogType.Debug);
            }
        }

        /// <summary>
        /// Traces: with no output parameter name, pok true gives 1 and pok false gives 0. With a
        /// name, pok true and a matching value of "3" give 3. A missing match, an unparsable value
        /// or pok false gives -1.
        /// </summary>
        private int GetReturnCode(bool pok, IEnumerable<Tuple<String, String, String, Boolean>> outParams)
        {
            int? retCode = null;
            bool outParamSpecified = !string.IsNullOrEmpty(outParamName);
            try
            {
                if (outParams != null && outParamSpecified)
                {
                    bool found = false;
                    foreach (var param in outParams)
                    {
                        // Parameters are matched on Item1 against outParamName, ignoring case; the
                        // first match wins and null entries are skipped.
                        if (param != null && param.Item1.Equals(outParamName, StringComparison.OrdinalIgnoreCase))
                        {
                            retCode = GetValueAsInt(param);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        Logger.Log(() => "LaunchGPTool: Failed to find output parameter " + outParamName, LoggerBase.LogType.Error);
                    }
                }
            }
            catch (Exception) {}

            if (outParamSpecified)
            {
                // If the user wants to use a specific output parameter, return -1 if not found or unable to parse
                return (pok && retCode.HasValue)? retCode.Value : -1;
            }
            else
            {
                return pok ? 1 : 0;
            }
        }

        private int? GetValueAsInt(Tuple<String, String, String, Boolean> param)
        {
            try
            {
                // Item3 holds the parameter value as text; a null or non-integer value such as
                // "3.5" makes TryParse fail, and null is returned.
                var strVal = param.Item3;
                int intVal;
                if (int.TryParse(strVal, out intVal))
                {
                    return intVal;
                }
                else
                {
                    Logger.Log(() => string.Format("LaunchGPTool: Output parameter {0} is a string, but can't be parsed. Value = {1}", param.Item1, strVal), LoggerBase.LogType.Error);
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Format("LaunchGPTool: Error while getting value from output parameter {0}: {1}", param.Item1, ex.Message), LoggerBase.LogType.Debug);
                return null;
            }
        }

        private static void RunOnUIThread(Action action)
        {
            // In test mode there is no WPF application dispatcher to marshal to, so the action
            // runs directly on the calling thread.
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                action();
                return;
            }

            // Invoke blocks until the action has run on the UI thread and rethrows any exception
            // from it to the caller.
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        #endregion Helper methods

    }
}
