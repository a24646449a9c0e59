using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IGPHelper = ArcGIS.Desktop.Workflow.Client.Steps.IGPHelper;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
	/// <summary>
	/// Provides the configuration information for a Pro GP step.
	/// </summary>
	internal class ProGPStepArgs : StepArgs
	{
		/// <summary>
		/// Gets or sets a flag indicating whether or not the GP tool is specified by path or by name.
		/// </summary>
		public ProToolboxType ToolboxType { get; set; }

		/// <summary>
		/// Gets or sets the toolbox name if <see cref="ToolboxType"/> is <see cref="ProToolboxType.ByName"/> and the file path otherwise.
		/// </summary>
		public string Toolbox { get; set; }

		/// <summary>
		/// Gets or sets the the name of the GP tool to run.
		/// </summary>
		public string ToolName { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the GP tool dialog is to be displayed for the user.
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Gets or sets a collection of <see cref="NameValuePair"/> objects that represent parameters to pass to GP tool.  If <see cref="ProGPStepArgs.Visible"/> is true, these are the defaults.
		/// </summary>
		public List<NameValuePair> Parameters { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the GP tool results are added to the step as an attachment.
		/// </summary>
		public bool IsGPLogAttached { get; set; }

		/// <summary>
		/// Gets or sets the attachment folder in which the GP results are saved.
		/// </summary>
		public string GPLogAttachmentFolder { get; set; }
	}

	/// <summary>
	/// Represents a step that opens a Pro native GP tool
	/// </summary>
	internal class ProGPStep : IStep
	{
		private CancellationTokenSource stepCancellationSource;
		private IGPHelper gpHelper;
		internal IGPHelper GPHelper
		{
			get
			{
				if (this.gpHelper == null)
				{
					this.gpHelper = new GPHelper();
				}
				return this.gpHelper;
			}
			set
			{
				this.gpHelper = value;
			}
		}

		/// <summary>
		/// Runs the tool, writes its messages to the log and optionally to an attachment, then
		/// reports output parameters as job properties; a failed tool raises JobExecutionException.
		/// </summary>
		public async Task<RunStatus> RunStep(StepArgs stepArgs)
		{
			ProGPStepArgs args = (ProGPStepArgs)stepArgs;
			string toolPath;
			if (args.ToolboxType == ProToolboxType.ByName)
			{
				// By name the path is "toolbox.tool", e.g. Toolbox "analysis" and ToolName
				// "Buffer" give "analysis.Buffer"; otherwise the tool name is joined to the
				// toolbox file path.
				toolPath = $"{args.Toolbox}.{args.ToolName}";
			}
			else
			{
				toolPath = System.IO.Path.Combine(args.Toolbox, args.ToolName);
			}

			Logger.Log(() => $"Running GP tool {toolPath}", 5, "RunStep");

			// Created before the run so StopStep can cancel it; StopStep does nothing before this
			// point or after the finally clears it.
			this.stepCancellationSource = new CancellationTokenSource();
			// Reports the step as handled before the tool starts; any failure other than
			// cancellation sends a second message with false.
			SendStepInfoResponse(new ProGPStepInfoResponseMessage() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = true });

			IGPResult results;
			try
			{
				if (args.Visible)
				{
					results = await this.GPHelper.OpenToolDialog(toolPath, args.Parameters, this.stepCancellationSource.Token);
				}
				else
				{
					results = await this.GPHelper.ExecuteTool(toolPath, args.Parameters, this.stepCancellationSource.Token);
				}
			}
			catch (TaskCanceledException)
			{
				Logger.Log(() => $"GP tool was cancelled", 5, "RunStep");
				// Cancellation returns Cancel without sending a not-handled response.
				return RunStatus.Cancel;
			}
			catch
			{
				SendStepInfoResponse(new ProGPStepInfoResponseMessage() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = false });
				throw;
			}
			finally
			{
				this.stepCancellationSource = null;
			}

			if (results.Messages.Any())
			{
				string tempFile = null;
				StreamWriter sw = null;
				Stream stream = null;
				Logger.Log(() => $"GP Tool {toolPath} finished for step {args.StepId} in job {args.JobId}. Messages:", 5, "RunStep");

				try
				{
					if (args.IsGPLogAttached)
					{
						string fileExtension = ".txt";
						tempFile = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), fileExtension);

						// The log file is opened only when attaching is requested; otherwise sw
						// stays null and messages go to the log alone.
						stream = new LazyFileStream(tempFile, FileMode.OpenOrCreate);
						sw = new StreamWriter(stream);
					}

					foreach (var message in results.Messages)
					{
						var line = message.Text;
						Logger.Log(() => line, 5, "RunStep");

						if (sw != null)
						{
							sw.WriteLine(line);
						}
					}

					Logger.Log(() => $"End of GP Tool Messages", 5, "RunStep");

					if (args.IsGPLogAttached)
					{
						try
						{
							// Disposing the writer first flushes buffered lines into the stream
							// before it is passed to the attachment call.
							sw?.Dispose();
							sw = null;
							// Attachment name uses local time, e.g. "Buffer_20240131_142530.txt".
							string gpResultFileName = $"{args.ToolName}_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}.txt";
							WorkflowClientModule.JobsManagerInternal.AddEmbeddedAttachment(args.JobId, stream, gpResultFileName, args.GPLogAttachmentFolder, args.StepId);
						}
						catch (System.Exception)
						{
							// A failed attachment is logged only and does not fail the step.
							Logger.Log(() => $"Unable to attach tool output for step {args.StepId} in job {args.JobId}", 5, "RunStep");
						}
					}
				}
				finally
				{
						//in case we did not attach the gp log to the job, we should clear these out here...
						try
						{
							// Runs whether or not the attachment succeeded; errors here, including
							// deleting the temp file, are swallowed.
							sw?.Dispose();
							stream?.Dispose();

							if (!string.IsNullOrEmpty(tempFile))
							{
								File.Delete(tempFile);
							}
						}
						catch
						{
						}
				}
			}

			// Messages are logged and attached before this check, so a failed tool's log can still
			// be attached.
			if (results.IsFailed == true)
			{
				string errMsg = $"Failed to run GP step. GP Error code = {results.ErrorCode}";
				Logger.Log(() => errMsg, 5, "RunStep");

				SendStepInfoResponse(new ProGPStepInfoResponseMessage() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, ProGPHandled = false });
				throw new JobExecutionException(errMsg);
			}

			// Only tuples whose fourth item is false and whose third item is at most 255
			// characters become properties; longer values are dropped without notice.
			PropertyResponse[] propResponses = results.Parameters.Where(t => t.Item4 == false && t.Item3.Length <= 255).Select(t => new PropertyResponse(t.Item1, this.GPHelper.ConvertResult(t.Item2, t.Item3), t.Item2, null)).ToArray();
			this.SendStepInfoResponse(new UpdatePropertiesStepInfoResponseMessage() { JobId = stepArgs.JobId, StepId = stepArgs.StepId, PropertyResponses = propResponses });

			return RunStatus.Success;
		}

		/// <summary>
		/// Only cancels a run in progress; returns immediately without waiting for the tool to
		/// stop.
		/// </summary>
		public Task StopStep(string jobId, string stepId)
		{
			stepCancellationSource?.Cancel();
			return Task.CompletedTask;
		}

		public Task DeactivateStep(string jobId, string stepId)
		{
			return Task.CompletedTask;
		}

		public Task FinishStep(string jobId, string stepId, string comment = "")
		{
			return Task.CompletedTask;
		}

		public bool ValidateStepArgs(StepArgs stepArgs)
		{
			return stepArgs is ProGPStepArgs;
		}

		/// <summary>
		/// Send failures are logged and rethrown, so a failed first response aborts RunStep before
		/// the tool runs.
		/// </summary>
		private void SendStepInfoResponse(StepInfoResponseMessage response)
		{
			StepResponse message = new StepResponse() { Message = response };

			try
			{
				WorkflowClientModule.NotificationManagerInternal.SendStepResponse(message);
			}
			catch (Exception ex)
			{
				Logger.Log(() => $"Error sending step response to server: {ex.Message}", 3, "SendStepInfoResponse");

				throw;
			}
		}
	}
}
