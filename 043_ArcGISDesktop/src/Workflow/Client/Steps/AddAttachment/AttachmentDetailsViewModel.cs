/*
 * View model for one job attachment row, holding its server id, alias, type and location and
 * letting the user open or rename it. Opening depends on the type: embedded attachments are
 * downloaded from the jobs manager into a fixed folder, file and URL attachments are launched with
 * Process.Start, and text is copied to the clipboard. Renaming goes through ModifiedAlias: each
 * change marks the row Editing and hands UpdateAttachmentAlias to a delayed invoker, which saves
 * the alias on a background task and returns State to Uploaded. Error, CanPauseProceed and
 * CanRemove are derived from the alias and State and gate the download command and removal.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment
{
    using Properties = ArcGIS.Desktop.Internal.Workflow.Client.Properties;

    internal class AttachmentDetailsViewModel : PropertyChangedBase, IDataErrorInfo
    {
        internal enum AttachmentType
        {
            Embedded,
            Url,
            File,
            Text
        }

        /// <summary>
        /// Pack URIs of the icons passed to success, error and warning notifications.
        /// </summary>
        private const string GENERIC_CHECK_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericCheckMark32.png";
        private const string GENERIC_ERROR_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericErrorStop32.png";
        private const string GENERIC_WARNING_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericWarning32.png";

        private string attachmentId;
        private string alias;
        private string uri;
        private string modifiedAlias;
        private bool isNewAttachment;
        private AttachmentState state;
        public string JobId { get; set; }
        /// <summary>
        /// A fresh GUID per instance, assigned only in the constructor, so two rows for the same
        /// attachment still get distinct ids.
        /// </summary>
        public string RowId { get; }
        public string AttachmentId
        {
            get => attachmentId;
            set => SetProperty(ref attachmentId, value, () => AttachmentId);
        }
        public string Alias
        {
            get => alias;
            set => SetProperty(ref alias, value, () => Alias);
        }
        public DateTime LastModified { get; set; }
        public string Folder { get; set; }
        public string Uri
        {
            get => uri;
            set => SetProperty(ref uri, value, () => Uri);
        }
        public AttachmentType Type { get; set; }
        public string ModifiedAlias
        {
            get => modifiedAlias;
            set
            {
                // The side effects run only when SetProperty reports a real change, so assigning
                // the same text again schedules no extra save; Error is re-raised because it is
                // computed from ModifiedAlias.
                if (SetProperty(ref modifiedAlias, value, () => ModifiedAlias))
                {
                    NotifyPropertyChanged(() => Error);
                    State = AttachmentState.Editing;
                    debouncer.InvokeTask(UpdateAttachmentAlias);
                }
            }
        }
        public bool IsNewAttachment
        {
            get => isNewAttachment;
            set => SetProperty(ref isNewAttachment, value, () => IsNewAttachment);
        }
        public AttachmentState State
        {
            get => state;
            set => SetProperty(ref state, value, () => State);
        }
        public RelayCommand DownloadAttachmentCommand { get; set; }
        public RelayCommand RemoveAttachmentCmd { get; set; }
        internal IProjectHelper ProjectHelper { get; set; }

        public AttachmentDetailsViewModel(string jobId, string attachmentId, string alias, DateTime lastModified, AttachmentType type, string folder)
        {
            JobId = jobId;
            RowId = Guid.NewGuid().ToString();
            this.attachmentId = attachmentId;
            this.alias = alias;
            // The fields are set directly rather than through the setters, so construction neither
            // marks the row Editing nor schedules a save; ModifiedAlias equal to Alias makes
            // UpdateAttachmentAlias return early until the user edits it.
            modifiedAlias = alias;
            LastModified = lastModified;
            Folder = folder;
            Type = type;
            isNewAttachment = false;
            state = AttachmentState.Uploaded;

            // The command can run only while CanPauseProceed holds, that is, a non-empty alias
            // with State Uploaded.
            DownloadAttachmentCommand = new RelayCommand(DownloadAttachment, () => CanPauseProceed);
            ProjectHelper = new ProjectHelper();
        }

        private async void DownloadAttachment()
        {
            switch (Type)
            {
                case AttachmentType.Embedded:
                    try
                    {
                        // Without a job id or an attachment id, the download is skipped silently.
                        if (!string.IsNullOrEmpty(this.JobId) && !string.IsNullOrEmpty(attachmentId))
                        {
                            await WorkflowBackgroundTask.Run(() =>
                            {
                                var result = WorkflowClientModule.JobsManager.GetAttachment(this.JobId, attachmentId);
                                // GetAttachment's result gives the attachment name first and its
                                // data stream second.
                                var attachmentName = result.Item1;
                                Stream attachmentData = result.Item2;

                                // The server stream is disposed here even when the name check or
                                // File.Create throws.
                                using (attachmentData)
                                {
                                    string baseFolder = Path.GetFullPath(@"C:\temp\");
                                    // The name is combined with the base folder, normalised and
                                    // rejected unless it still lies under that folder: report.pdf
                                    // gives C:\temp\report.pdf and passes, ..\report.pdf
                                    // normalises to C:\report.pdf and throws, and an absolute name
                                    // replaces the base in Path.Combine and fails the same check.
                                    string dataPath = Path.GetFullPath(Path.Combine(baseFolder, attachmentName));
                                    if (!dataPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                                    {
                                        throw new IOException($"Attachment name {attachmentName} resolves outside {baseFolder}");
                                    }
                                    // CreateDirectory does nothing when the folder already exists,
                                    // and File.Create overwrites an existing file of the same
                                    // name.
                                    Directory.CreateDirectory(baseFolder);
                                    using (FileStream fileStream = File.Create(dataPath))
                                    {
                                        attachmentData.CopyTo(fileStream);
                                        fileStream.Flush();
                                    }
                                }
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        // Download failures, including a rejected path, are only logged at ERROR
                        // level; no notification is shown.
                        Logger.Log(() => $"Unable to download attachment {attachmentId} for job {JobId}: {e.Message}", LogLevel.ERROR, methodName: nameof(DownloadAttachment));
                    }
                    break;

                case AttachmentType.File:
                    try
                    {
                        Process.Start(Uri);
                    }
                    catch (Exception e)
                    {
                        // When the path cannot be launched, it is copied to the clipboard and a
                        // warning is shown, so the user still has the value.
                        System.Windows.Forms.Clipboard.SetText(Uri);
                        ProjectHelper.ShowNotification(Properties.Resources.Warning, Properties.Resources.UnableToOpenFile, GENERIC_WARNING_ICON);
                    }
                    break;

                case AttachmentType.Text:
                    // Text attachments are never launched; the stored Uri text is copied, and the
                    // success notification repeats it.
                    System.Windows.Forms.Clipboard.SetText(Uri);
                    string notificationText = string.Format(Properties.Resources.CopiedLinkedAttachment, Uri);
                    ProjectHelper.ShowNotification(Properties.Resources.Success, notificationText, GENERIC_CHECK_ICON);

                    break;
                case AttachmentType.Url:
                    try
                    {
                        Process.Start(Uri);
                    }
                    catch
                    {
                        System.Windows.Forms.Clipboard.SetText(Uri);
                        ProjectHelper.ShowNotification(Properties.Resources.Warning, Properties.Resources.UnableToOpenUrl, GENERIC_WARNING_ICON);
                    }
                    break;
            }
        }

        /// <summary>
        /// Invoked through the delayed invoker after ModifiedAlias changes; nothing is sent when an
        /// id is missing, when the alias is unchanged, or when it is empty, a case Error already
        /// flags.
        /// </summary>
        private async Task UpdateAttachmentAlias()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.JobId) && !string.IsNullOrEmpty(attachmentId))
                {
                    if (this.ModifiedAlias == this.Alias) return;
                    if (string.IsNullOrEmpty(this.ModifiedAlias))
                    {
                        Logger.Log(() => "Not trying to update alias as it is not valid", LogLevel.VERBOSE, methodName: nameof(UpdateAttachmentAlias));
                        return;
                    }
                    State = AttachmentState.SavingEdits;
                    // The alias is captured before the await, so Alias is set to the value
                    // actually sent even if the user types again while the update runs.
                    var savedAlias = modifiedAlias;
                    var alias = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManager.UpdateAttachment(this.JobId, attachmentId, savedAlias, Folder));
                    // UpdateAttachment reports success as a bool; on false, Alias keeps its old
                    // value, so ModifiedAlias and Alias stay different.
                    if (!alias)
                    {
                        ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, GENERIC_ERROR_ICON);
                        return;
                    }
                    Alias = savedAlias;
                }

            }
            catch (Exception e)
            {
                Logger.Log(() => $"Unable to update attachment alias {attachmentId} for job {JobId}: {e.Message}", LogLevel.ERROR, methodName: nameof(UpdateAttachmentAlias));
                ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, GENERIC_ERROR_ICON);
            }
            finally
            {
                // Every exit passes through here, including the early returns, so State leaves
                // Editing or SavingEdits and the row becomes Uploaded again even after a failed
                // save.
                State = AttachmentState.Uploaded;
            }
        }
        /// <summary>
        /// Created as a field initializer, so it exists before the constructor body runs, and one
        /// instance serves every edit of this row.
        /// </summary>
        private DelayedInvoker debouncer = new DelayedInvoker(3000);

        /// <summary>
        /// Per-column validation never reports an error; the only message comes from Error, which
        /// is set whenever ModifiedAlias is null or empty.
        /// </summary>
        public string this[string columnName] => null;
        public string Error => string.IsNullOrEmpty(ModifiedAlias) ? Properties.Resources.ErrorInputRequired : null;
        /// <summary>
        /// For example, with alias Plan and State Editing this is false, and it becomes true once
        /// the save's finally block sets State to Uploaded.
        /// </summary>
        public bool CanPauseProceed => string.IsNullOrEmpty(Error) && State == AttachmentState.Uploaded;
        /// <summary>
        /// Removal is allowed after a successful upload or after a failure, but not while the alias
        /// is being edited or saved.
        /// </summary>
        public bool CanRemove => State == AttachmentState.Uploaded || State == AttachmentState.Failed;
    }

}
