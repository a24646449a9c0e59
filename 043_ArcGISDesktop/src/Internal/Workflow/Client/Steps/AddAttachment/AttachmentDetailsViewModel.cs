/*
 * View model for one attachment row of a job: it holds the attachment's ids, alias, type and
 * upload state, opens or downloads the attachment according to its type, and saves alias edits to
 * the server. Editing ModifiedAlias raises a change of Error, sets State to Editing and hands
 * UpdateAttachmentAlias to a debouncer. The update compares the edit with the saved Alias, sends
 * it in the background, copies it into Alias on success and returns State to Uploaded.
 * CanPauseProceed and CanRemove read Error and State, and the download command uses
 * CanPauseProceed as its can-execute condition.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using AttachmentState = ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment.AttachmentState;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment
{
	internal class AttachmentDetailsViewModel : PropertyChangedBase, IDataErrorInfo
	{
		/// <summary>
		/// A DelayedInvoker built with 3000; every alias edit on this row passes
		/// UpdateAttachmentAlias to it.
		/// </summary>
		private DelayedInvoker debouncer = new DelayedInvoker(3000);

		/// <summary>
		/// DownloadAttachment acts on Embedded, File, Text and Url only; ResourceFile and Link
		/// match no case, so the command does nothing for them.
		/// </summary>
		internal enum AttachmentType
		{
			Embedded,
			Url,
			File,
			// the job details' attachments tab tells the project's resource file and text links apart
			ResourceFile,
			Link,
			Text
		}

		public string JobId { get; set; }

		/// <summary>
		/// A new GUID per instance, independent of the attachment id, so two rows for the same
		/// attachment still differ.
		/// </summary>
		public string RowId { get; }

		private string attachmentId;
		public string AttachmentId
		{
			get { return attachmentId; }
			set { SetProperty(ref attachmentId, value, () => AttachmentId); }
		}

		private string alias;
		public string Alias
		{
			get { return alias; }
			set { SetProperty(ref alias, value, () => Alias); }
		}

		public DateTime LastModified { get; set; }

		public string Folder { get; set; }

		private string uri;
		public string Uri
		{
			get { return uri; }
			set { SetProperty(ref uri, value, () => Uri); }
		}

		public AttachmentType Type
		{
			get;
			set;
		}

		private string modifiedAlias;
		/// <summary>
		/// Holds the user's edit, while Alias holds the last value saved to the server.
		/// </summary>
		public string ModifiedAlias
		{
			get { return modifiedAlias; }
			set
			{
				// The block runs only when SetProperty reports a changed value, so setting the
				// same text again schedules no save.
				if (SetProperty(ref modifiedAlias, value, () => ModifiedAlias))
				{
					// Error is computed from ModifiedAlias, so bindings to it must be told to
					// re-read it.
					NotifyPropertyChanged(() => Error);
					// While Editing, CanPauseProceed and CanRemove are both false until the save
					// finishes.
					State = AttachmentState.Editing;
					debouncer.InvokeTask(UpdateAttachmentAlias);
				}
			}
		}

		private bool isNewAttachment;
		public bool IsNewAttachment
		{
			get { return isNewAttachment; }
			set { SetProperty(ref isNewAttachment, value, () => IsNewAttachment); }
		}

		private AttachmentState state;
		public AttachmentState State
		{
			get { return state; }
			set { SetProperty(ref state, value, () => State); }
		}

		/// <summary>
		/// This command will download this attachment when clicked.
		/// </summary>
		public RelayCommand DownloadAttachmentCommand { get; set; }

		/// <summary>
		/// This command will remove this attachment.
		/// </summary>
		public RelayCommand RemoveAttachmentCmd
		{
			get;
			set;
		}

		internal IProjectHelper ProjectHelper
		{
			get;
			set;
		}

		/// <summary>
		/// Gets an error message indicating what is wrong with this object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual string Error
		{
			get
			{
				// An empty or null edit is the only error condition.
				if (string.IsNullOrEmpty(ModifiedAlias))
					return Properties.Resources.ErrorInputRequired;
				return null;
			}
		}

		/// <summary>
		/// Gets the error message for the property with the given name. Not implemented but required for IDataErrorInfo. Using Error instead.
		/// ValidatesOnException does not work with <see cref="BindingList{T}"/>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public string this[string columnName]
		{
			get
			{
				// Always null; validation is reported only through Error.
				return null;
			}
		}

		public bool CanPauseProceed
		{
			get
			{
				// True only when the edited alias is non-empty and the row is Uploaded, for
				// example false while a save is running in SavingEdits.
				return string.IsNullOrEmpty(Error) && State == AttachmentState.Uploaded;
			}
		}

		public bool CanRemove
		{
			get
			{
				// Also true after a failure, so a Failed row can still be removed.
				return (State == AttachmentState.Uploaded || State == AttachmentState.Failed);
			}
		}

		public AttachmentDetailsViewModel(string jobId, string attachmentId, string alias, DateTime lastModified, AttachmentType type, string folder)
		{
			JobId = jobId;
			RowId = Guid.NewGuid().ToString();
			this.attachmentId = attachmentId;
			this.alias = alias;
			modifiedAlias = alias;
			LastModified = lastModified;
			Folder = folder;
			Type = type;
			isNewAttachment = false;
			state = AttachmentState.Uploaded;

			// Download is enabled only while CanPauseProceed holds.
			DownloadAttachmentCommand = new RelayCommand(DownloadAttachment, () => this.CanPauseProceed, true, true);

			this.ProjectHelper = new ProjectHelper();
		}

		protected async void DownloadAttachment()
		{
			switch (this.Type)
			{
				case AttachmentType.Embedded:
					{
						try
						{
							// Without both a job id and an attachment id, an embedded attachment
							// is silently skipped.
							if (!string.IsNullOrEmpty(this.JobId) && !string.IsNullOrEmpty(this.attachmentId))
							{
								// For a name such as report.pdf the extension is .pdf, giving the
								// filter "*.pdf|*.pdf|All Files (*.*)|*.*"; a name without an
								// extension gives an empty ext and a "*|*" first entry.
								await WorkflowBackgroundTask.Run(() =>
								{
									var name = WorkflowClientModule.JobsManagerInternal.GetAttachmentName(this.JobId, this.attachmentId);
									string ext = Path.GetExtension(name);

									SaveFileDialog saveFileDialog = new SaveFileDialog();
									saveFileDialog.Filter = $"*{ext}|*{ext}|All Files (*.*)|*.*";
									saveFileDialog.RestoreDirectory = true;
									saveFileDialog.AddExtension = true;
									saveFileDialog.FileName = name;
									saveFileDialog.DefaultExt = ext;
									if (saveFileDialog.ShowDialog() == DialogResult.OK)
									{
										// These catches handle failures of the download itself;
										// the outer catches handle failures in fetching the name
										// or showing the dialog.
										try
										{
											WorkflowClientModule.JobsManagerInternal.DownloadEmbeddedAttachment(this.JobId, this.attachmentId, saveFileDialog.FileName);
										}
										catch (WorkflowManagerServerException e)
										{
											Logger.Log(() => $"Unable to download attachment {attachmentId} for job {JobId}: {e.Message}", Logger.LogLevel.Error, nameof(DownloadAttachment));
											ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.AttachmentError + ":" + e.LocalizedMessage, "GenericErrorStop32");
										}
										catch (Exception ex)
										{
											Logger.Log(() => $"Unable to download attachment {attachmentId} for job {JobId}: {ex.Message}", Logger.LogLevel.Error, nameof(DownloadAttachment));
											ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.AttachmentError, "GenericErrorStop32");
										}
									}
								});
							}
						}
						catch (WorkflowManagerServerException e)
						{
							Logger.Log(() => $"Unable to download attachment {attachmentId} for job {JobId}: {e.Message}", Logger.LogLevel.Error, nameof(DownloadAttachment));
							ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.AttachmentError + ":" + e.LocalizedMessage, "GenericErrorStop32");
						}
						catch (Exception e)
						{
							Logger.Log(() => $"Unable to download attachment {attachmentId} for job {JobId}: {e.Message}", Logger.LogLevel.Error, nameof(DownloadAttachment));
							ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.AttachmentError, "GenericErrorStop32");
						}
						break;
					}
				case AttachmentType.File:
					{
						// Opens the file through the shell; if that throws, the path is copied to
						// the clipboard and a warning is shown instead.
						try { Process.Start(new ProcessStartInfo(Uri) { UseShellExecute = true, Verb = "open" }); }
						catch (Exception)
						{
							Clipboard.SetText(Uri);
							ProjectHelper.ShowNotification(Properties.Resources.Warning, Properties.Resources.UnableToOpenFile, "GenericWarning32");
						}
						break;
					}
				case AttachmentType.Text:
					{
						// Text attachments are never opened, only copied to the clipboard with a
						// success notice.
						Clipboard.SetText(Uri);
						string message = string.Format(Properties.Resources.CopiedLinkedAttachment, Uri);
						ProjectHelper.ShowNotification(Properties.Resources.Success, message, "GenericCheckMark32");
						break;
					}
				case AttachmentType.Url:
					{
						Action ok = () =>
						{
							try { Process.Start(new ProcessStartInfo(Uri) { UseShellExecute = true, Verb = "open" }); }
							catch
							{
								Clipboard.SetText(Uri);
								ProjectHelper.ShowNotification(Properties.Resources.Warning, Properties.Resources.UnableToOpenUrl, "GenericWarning32");
							}
							return;
						};

						// A URL in the roaming settings' allowed-link collection opens at once;
						// any other URL first needs the user to choose Proceed in a warning
						// dialog, which runs the same action.
						if (WorkflowClientModule.RoamingSettingsManager.IsInAllowedLinkCollection(Uri))
						{
							ok();
						}
						else
						{
							Dialogs.DialogHelper.ShowConfirmationDialog(Properties.Resources.UrlRedirectHeader, Uri, Properties.Resources.Proceed, ok,
								null, null, Dialogs.ConfirmationIconType.Warning, Properties.Resources.UrlRedirectMessage);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Updates the target alias for the given attachment id of the specified job.
		/// </summary>
		private async Task UpdateAttachmentAlias()
		{
			// Every return below still passes through finally, so a row left in Editing by an
			// unchanged or empty alias goes back to Uploaded.
			try
			{
				if (!string.IsNullOrEmpty(JobId) && !string.IsNullOrEmpty(attachmentId))
				{
					// Nothing to save when the edit matches the saved alias, for example when the
					// user types a change and then reverts it.
					if (this.ModifiedAlias == this.Alias)
					{
						return;
					}

					// An empty alias is never sent; Error already reports it to the user.
					if (string.IsNullOrEmpty(this.ModifiedAlias))
					{
						Logger.Log(() =>
						{
							return "Not trying to update alias as it is not valid";
						}, Logger.LogLevel.Debug, nameof(UpdateAttachmentAlias));
						return;
					}

					State = AttachmentState.SavingEdits;

					// Captures the edit before the background call, so Alias is set to the value
					// actually sent even if the user edits again during the save; that later edit
					// schedules its own run.
					var savedAlias = this.modifiedAlias;
					var success = await WorkflowBackgroundTask.Run(() =>
					{
						return WorkflowClientModule.JobsManagerInternal.UpdateAttachment(this.JobId, this.attachmentId, savedAlias, this.Folder);
					});

					// On failure Alias keeps its old value while ModifiedAlias keeps the user's
					// text, so the next run compares against the old alias again.
					if (!success)
					{
						ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, "GenericErrorStop32");
						return;
					}
					else
					{
						Alias = savedAlias;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Log(() => $"Unable to update attachment alias {attachmentId} for job {JobId}: {e.Message}", Logger.LogLevel.Error, nameof(UpdateAttachmentAlias));
				ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, "GenericErrorStop32");
			}
			finally
			{
				// Every path ends in Uploaded, including failed saves and thrown exceptions.
				this.State = AttachmentState.Uploaded;
			}
		}
	}
}
