/*
 * Tracks one geoprocessing tool run on a geodatabase item by turning callback events into progress
 * text, a message log and failure flags. Each constructor picks a progress channel: a progressor
 * source (its own cancelable dialog or one passed in) or an IProgressData object. Most
 * constructors also expose GDB_GPFunctionCallback, either directly or as handed back by the
 * progress object, through ToolExecuteEventHandler. The callback records the run's path ID on
 * begin, cancels on blocking validation messages, and on end stores the result and decides
 * success. Progress properties read from one channel but write to every channel that is set, and
 * Reset clears the log, progress and flags so the task can be reused.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class GeodatabaseTask : PropertyChangedBase, IDisposable
	{
		/// <summary>
		/// Tool name matched in initializeProgressMessages to choose captions, for example
		/// "Copy_management".
		/// </summary>
		public readonly string GPTool;
		/// <summary>
		/// Used as the default catalog path in the end-of-run message and inserted into the name
		/// collision message.
		/// </summary>
		public readonly string ItemName;

		String PathID { get; set; }
		public IGPResult Result { get; set; }

		public IEnumerable<IGPMessage> Messages { get; set; }

		/// <summary>
		/// Stays null until the first OnMessage or Reset; C# string += treats null as empty, so the
		/// first append still works.
		/// </summary>
		private string messageLog;
		private string progressCaption;
		private string failureCaption;
		private string onEndExecuteCaption;
		private string onMessageCaption;
		/// <summary>
		/// When true, OnValidate treats warning messages the same as errors.
		/// </summary>
		private bool cancelOnValidationWarning;
		/// <summary>
		/// Set only when validation finds one of the known error codes; cleared by the constructors
		/// and Reset.
		/// </summary>
		private bool isNameCollision;
		/// <summary>
		/// Set by a validation cancel or by a failed end result, and passed to GPProgress.Stop at
		/// the end of the run.
		/// </summary>
		private bool operationFailed;

		/// <summary>
		/// With no psb, the task builds its own cancelable dialog and keeps its token source. With
		/// a passed-in psb, CancellationTokenSource stays null until Cancel or CancelToken looks it
		/// up from that source.
		/// </summary>
		public GeodatabaseTask(string itemName, string tool, ProgressorSourceBase psb = null, bool cancelOnWarning = false, bool isMove = false)
		{
			ItemName = itemName;
			GPTool = tool;

			cancelOnValidationWarning = cancelOnWarning;

			this.ToolExecuteEventHandler = new GPToolExecuteEventHandler(GDB_GPFunctionCallback);
			// Must run before the dialog is created, because the dialog is captioned with
			// progressCaption.
			initializeProgressMessages(isMove);

			if (psb == null)
			{
				CancelableProgressorSource cps = new CancelableProgressorSource(new ProgressDialog(progressCaption, Properties.Resources.CancelingMessage, false));

				ProgressorSource = cps;
				CancellationTokenSource = cps.CancellationTokenSource;
			}
			else
			{
				ProgressorSource = psb;
			}
			this.isNameCollision = false;
			this.operationFailed = false;
		}

		/// <summary>
		/// isMove is not passed here, so Copy_management always gets the copying captions rather
		/// than the moving ones.
		/// </summary>
		public GeodatabaseTask(string itemName, string tool, bool cancelOnWarning, IProgressData gpProgress)
		{
			ItemName = itemName;
			GPTool = tool;

			cancelOnValidationWarning = cancelOnWarning;

			initializeProgressMessages();

			if (gpProgress == null)
			{
				this.ToolExecuteEventHandler = new GPToolExecuteEventHandler(GDB_GPFunctionCallback);
				CancelableProgressorSource cps = new CancelableProgressorSource(new ProgressDialog(progressCaption, Properties.Resources.CancelingMessage, false));

				ProgressorSource = cps;
				CancellationTokenSource = cps.CancellationTokenSource;
			}
			else
			{
				// To support multi-threaded operations, we need to maintain a cancellation source here that
				// is not a child of the parent progress dialog
				this.GPProgress = gpProgress;
				this.CancellationTokenSource = new CancellationTokenSource();
				// The progress object and this task share one source, and Start passes the same
				// source again.
				gpProgress.CancellationTokenSource = this.CancellationTokenSource;

				gpProgress.SetGPCallbackHandler(new GPToolExecuteEventHandler(GDB_GPFunctionCallback));
				// The handler is read back from gpProgress rather than assigned directly, so
				// callers get whatever the progress object returns after registering ours.
				this.ToolExecuteEventHandler = gpProgress.GetGPCallbackHandler();
			}
			this.isNameCollision = false;
			this.operationFailed = false;
		}

		/// <summary>
		/// cancelOnValidationWarning stays false and no token source is created; when gpProgress is
		/// null, ProgressorSource and ToolExecuteEventHandler also stay null.
		/// </summary>
		public GeodatabaseTask(string itemName, string tool, IProgressData gpProgress)
		{
			ItemName = itemName;
			GPTool = tool;

			initializeProgressMessages();

			if (gpProgress == null)
			{
				using (new ProgressDialog(progressCaption, false))
				{
				}
			}
			else
			{
				this.GPProgress = gpProgress;

				gpProgress.SetGPCallbackHandler(new GPToolExecuteEventHandler(GDB_GPFunctionCallback));
				this.ToolExecuteEventHandler = gpProgress.GetGPCallbackHandler();
			}
			this.isNameCollision = false;
			this.operationFailed = false;
		}

		public GPToolExecuteEventHandler ToolExecuteEventHandler { get; set; }

		public ProgressorSourceBase ProgressorSource { get; set; }

		public CancellationTokenSource CancellationTokenSource { get; set; }

		public IProgressData GPProgress { get; set; }

		private void initializeProgressMessages(bool isMove = false)
		{
			this.progressCaption = Properties.Resources.ExecutingMessage;
			this.failureCaption = Properties.Resources.Error;
			this.onEndExecuteCaption = Properties.Resources.OnEndExecuteFormat;

			// Example: "Delete_management" gets the delete captions. Any other tool keeps the
			// generic executing, error and end captions set above and gets the generic message
			// format.
			switch (GPTool)
			{
				case "Copy_management":
				{
					progressCaption = isMove ? Properties.Resources.MovingTitle : Properties.Resources.CopyingMessage;
					failureCaption = isMove ? Properties.Resources.MoveFailed : Properties.Resources.CopyFailed;
					onEndExecuteCaption = Properties.Resources.OnEndExecuteGDBCopyFormat;
					onMessageCaption = Properties.Resources.OnMessageGDBCopyFormat;
					break;
				}
				case "CreateFileGDB_management":
				{
					progressCaption = Properties.Resources.CreatingFileGDBMessage;
					failureCaption = Properties.Resources.CreateFileGDBFailed;
					onEndExecuteCaption = Properties.Resources.OnEndExecuteCreateGDBFormat;
					onMessageCaption = Properties.Resources.OnMessageCreateFileGDBFormat;
					break;
				}
				case "Delete_management":
				{
					progressCaption = Properties.Resources.DeletingMessage;
					failureCaption = Properties.Resources.DeletingFailed;
					onEndExecuteCaption = Properties.Resources.OnEndExecuteGDBDeleteFormat;
					onMessageCaption = Properties.Resources.OnMessageGDBDeleteFormat;
					break;
				}
				default:
				{
					onMessageCaption = Properties.Resources.OnMessageGDBGeneric;
					break;
				}
			}
		}

		public bool IsNameCollision 
		{ 
			get 
			{ 
				return this.isNameCollision; 
			} 
		}

		public bool OperationFailed 
		{ 
			get 
			{ 
				return this.operationFailed; 
			} 
		}

		/// <summary>
		/// Only drops references; it neither cancels a running tool nor disposes the token source.
		/// </summary>
		public void Dispose()
		{
			ToolExecuteEventHandler = null;
			ProgressorSource = null;
			CancellationTokenSource = null;
		}

		public void Cancel()
		{
			// Looks the source up from a cancelable progressor when none was stored. If neither
			// exists, Cancel does nothing.
			if (this.CancellationTokenSource == null)
			{
				CancelableProgressorSource cps = ProgressorSource as CancelableProgressorSource;
				CancellationTokenSource = (cps != null) ? cps.CancellationTokenSource : null;
			}

			if (this.CancellationTokenSource != null)
				this.CancellationTokenSource.Cancel();
		}

		public CancellationToken CancelToken
		{
			get
			{
				// Same lookup as Cancel; without any source it returns CancellationToken.None,
				// which never signals.
				if (this.CancellationTokenSource == null)
				{
					CancelableProgressorSource cps = ProgressorSource as CancelableProgressorSource;
					CancellationTokenSource = (cps != null) ? cps.CancellationTokenSource : null;
				}

				if (this.CancellationTokenSource != null)
					return this.CancellationTokenSource.Token;
				else
					return CancellationToken.None;
			}
		}

		public uint ProgressValue
		{
			get
			{
				// The getter prefers ProgressorSource, while the setter writes to both channels
				// when both are set.
				if (ProgressorSource == null)
					return (uint)this.GPProgress.Pos;

				return ProgressorSource.Value;
			}
			set
			{
				if (ProgressorSource != null)
					ProgressorSource.Value = value;

				if (this.GPProgress != null)
					this.GPProgress.Pos = (int)value;
			}
		}

		public string ProgressStatus
		{
			get
			{
				// The setter updates only ProgressorSource; GPProgress.StatusText is written
				// through ProgressMessage instead.
				if (ProgressorSource == null)
					return this.GPProgress.StatusText;

				return ProgressorSource.Status;
			}
			set
			{
				if (ProgressorSource != null)
					ProgressorSource.Status = value;
			}
		}

		private void AddMessageToLog(string message)
		{
			this.messageLog += message;
			// Each message ends with a newline, so the log holds one message per line.
			this.messageLog += "\n";
		}

		public string MessageLog
		{
			get
			{
				return this.messageLog;
			}
		}

		public void Reset()
		{
			// Progress is cleared through the property setters so that both channels are zeroed.
			this.messageLog = "";
			this.ProgressMessage = "";
			this.ProgressValue = 0;
			this.ProgressStatus = "";

			this.isNameCollision = false;
			this.operationFailed = false;
		}

		public string ProgressMessage
		{
			get
			{
				if (ProgressorSource == null)
					return GPProgress?.Text;

				return ProgressorSource.Message;
			}
			set
			{
				if (ProgressorSource != null)
					ProgressorSource.Message = value;

				if (this.GPProgress != null)
					this.GPProgress.StatusText = value;
			}
		}

		public Progressor GetProgressor()
		{
			return GetProgressor(ProgressorSource);
		}

		/// <summary>
		/// Returns Progressor.None when the source is null or is neither of the two known source
		/// types.
		/// </summary>
		private static Progressor GetProgressor(ProgressorSourceBase psb)
		{
			Progressor progressor = Progressor.None;
			if (psb != null)
			{
				if (psb is ProgressorSource)
					progressor = (psb as ProgressorSource).Progressor;
				else if (psb is CancelableProgressorSource)
					progressor = (psb as CancelableProgressorSource).Progressor;
			}

			return progressor;
		}

		/// <summary>
		/// Dispatches on the event name. Any exception, such as a payload of the wrong type, is
		/// caught here and goes no further.
		/// </summary>
		private void GDB_GPFunctionCallback(string name, object o)
		{
			try
			{
				switch (name)
				{
					case "OnBeginExecute":
						//hold onto the PathID so we know which are our 'own' events because they are
						//broadcast at the Application level so can come from other sources.
						this.PathID = (string)o;

						string message = "";

						ProgressStatus = Properties.Resources.Processing;
						if (!String.IsNullOrWhiteSpace(message))
							ProgressMessage = message;

						GPProgress?.Start(CancellationTokenSource);

						break;

					case "OnValidate":
						IGPMessage[] messages = o as IGPMessage[];

						// Example: a list holding only warnings passes when
						// cancelOnValidationWarning is false. Any error enters, but only the
						// listed codes below cancel the run; other errors take no action here.
						if (messages.Any(it => (it.Type == GPMessageType.Warning && cancelOnValidationWarning) || it.Type == GPMessageType.Error))
						{
							bool fOperationCanceled = false;
							//Special case: we know what these error messages mean, so give it a nicer description.
							// This is used sometimes so the user knows in advance whether they would be conflicting
							// names in the database, which would normally cause the discovery to fail. This allows us
							// to instead make it very obvious because we know what code the GP errors are.
							if (messages.Any(it => it.ErrorCode == 258 || it.ErrorCode == 670 || it.ErrorCode == 725 || it.ErrorCode == 12 ||
																			it.ErrorCode == 185 || it.ErrorCode == 792 || it.ErrorCode == 2589))
							{
								string vMsg = Properties.Resources.ValidationErrorMessage;
								this.ProgressMessage = string.Format(vMsg, this.ItemName);

								this.isNameCollision = true;                                
								this.Messages = messages;
								fOperationCanceled = true;
							}

							if (fOperationCanceled)
							{
								this.ProgressStatus = Properties.Resources.CancelingStatus;
								this.ProgressMessage = Properties.Resources.CancelingMessage;
								// Progress drops to 0 and Cancel signals the shared token, so the
								// run is stopped before it executes.
								this.ProgressValue = 0;
								this.operationFailed = true;
								this.Cancel();
								GPProgress?.Stop(false, true);
							}
						}
						break;

					case "OnEndExecute":
						IGPResult result = o as IGPResult;

						this.Result = result;
						// Replaces any messages stored during validation with the result's
						// messages.
						this.Messages = result?.Messages;

						bool success = true;
						string newCatalogPath = this.ItemName;
						// Trace: IsFailed with no Error-type message and exactly one error message
						// leaves success true, so the end message reads completed. Two error
						// messages mark it failed.
						if (result != null && result.IsFailed)
						{
							//If the error messages are fatal, mark as failure. This indicates an oftentimes differeng
							// mechanism of error reporting vs. the tools that mark things fatal.
							if (result.Messages.Any(it => it.Type == GPMessageType.Error))
							{
								success = false;
								this.operationFailed = true;
							}
							if (result.ErrorMessages.Count() > 1)
							{
								// Mark as a failure if we have more than one error
								// Some tools (i.e. Import\CSV) do not report errors as fatal. When these cases occur,
								// mark the operation as a failure if there is more than one error.                            
								// This also applies to cancel where it sets the failed attributed to true. In which
								// case, we're not sure what to report. Perhaps we don't even need success boolean
								// since we are canceling the run and if its false we can't determine what to report
								success = false;
								this.operationFailed = true;
							}
						}

						// On success, the first result value replaces ItemName as the path shown
						// in the end message.
						if (success && result != null && result.Values.Any())
							newCatalogPath = result.Values[0];

						string formatString = success ? Properties.Resources.Completed : Properties.Resources.Failed;
						string title = string.Format(onEndExecuteCaption, formatString, newCatalogPath);
						// On failure, the result's error code is appended to the title.
						ProgressMessage = (!success) ? string.Format(Properties.Resources.MessageAndErrorCodeFormat, title, result?.ErrorCode) : title;
						ProgressValue = 100;
						ProgressStatus = formatString;

						// The second argument is true only when the result failed but this task
						// did not mark a failure, as in the single-error case above.
						GPProgress?.Stop(operationFailed, !operationFailed && result != null && result.IsFailed);
						break;

					case "interrupt":
						ProgressStatus = Properties.Resources.CancelingStatus;
						ProgressMessage = Properties.Resources.CancelingMessage;
						ProgressValue = 0;
						Cancel();
						break;

					case "OnProgressMessage":
						ProgressStatus = Properties.Resources.Processing;
						ProgressMessage = (string)o;
						break;

					case "OnProgressPos":
						// The payload must be a boxed int, which is unboxed and then converted;
						// anything else throws and is caught below.
						ProgressValue = (uint)(int)o;
						break;

					case "OnMessage":
						IGPMessage gpMessage = o as IGPMessage;

						if (gpMessage != null)
						{
							// The type and text are inserted into the caption chosen by tool in
							// initializeProgressMessages.
							var logMessage = string.Format(onMessageCaption, gpMessage.Type, gpMessage.Text);

							AddMessageToLog(logMessage);
						}
						break;
				}
			}
			catch (Exception)
			{
				string excepMessage = string.Format("Error: GDB_GPFunctionCallback({0}, {1})", name, o);
			}
		}

		public void Start()
		{
			// Start and Stop only forward to GPProgress and have no effect when the task uses a
			// progressor source.
			GPProgress?.Start(CancellationTokenSource);
		}

		public void Stop()
		{
			// Uses the progress object's own error and warning flags rather than operationFailed.
			GPProgress?.Stop(GPProgress.IsError, GPProgress.HasWarnings);
		}
	}
}
