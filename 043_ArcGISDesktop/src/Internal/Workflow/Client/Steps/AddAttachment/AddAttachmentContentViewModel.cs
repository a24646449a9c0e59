/*
 * Backs a workflow step in which the user adds attachments to a job, either embedded files picked
 * in a file dialog or linked items (URL, text or file path). Each add first puts a new
 * AttachmentDetailsViewModel in the Uploading state into AttachmentDetailsCollection. It then
 * passes the upload to JobsManagerInternal through WorkflowBackgroundTask.Run and marks the row
 * Uploaded with the returned id, or Failed. For URL and text links, the NewLink and NewLinkName
 * setters check the input as it is typed and write the shared validateError string that
 * IDataErrorInfo reports; these checks also drive HasValidationError and CanPauseProceed.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using AttachmentState = ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment.AttachmentState;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment
{
    internal class AddAttachmentContentViewModel : StepViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// One message shared by the link check and the alias check; whichever ran last wins, and
        /// both Error and the indexer return it.
        /// </summary>
        string validateError;
        private string newLink;
        private string newLinkName;
        private bool hasError;
        private bool hasAliasError;
        private bool showLinkedAttachmentDialog;
        /// <summary>
        /// Trimmed extensions from the constructor's comma-separated list; used only to build
        /// FilterString.
        /// </summary>
        private readonly List<string> acceptedFileTypes;
        private string stepId;

        public bool ShowRestrictedFileTypesMessage { get; set; }
        public string AcceptedFileTypesMessage { get; set; }

        public string NewLink
        {
            get
            {
                return newLink;
            }

            set
            {
                // Validation runs before the value is stored, so HasError and validateError
                // already match the new value when the change notification goes out.
                HasError = !IsUrlValid(value);
                SetProperty(ref newLink, value, () => NewLink);
            }
        }

        public string NewLinkName
        {
            get
            {
                return newLinkName;
            }

            set
            {
                SetProperty(ref newLinkName, value, () => NewLinkName);
                // An empty alias overwrites validateError; a filled-in alias restores the link's
                // own result.
                HasAliasError = String.IsNullOrEmpty(newLinkName);
                if (hasAliasError) validateError = Properties.Resources.ErrorInputRequired;
                else IsUrlValid(newLink);
            }
        }

        public string JobId { get; set; }

        public ObservableCollection<AttachmentDetailsViewModel> AttachmentDetailsCollection { get; }

        public string Folder { get; set; }

        public bool AcceptEmbedded { get; set; }

        public bool AcceptLinked { get; set; }

        public bool ShowLinkedAttachmentDialog
        {
            get
            {
                return showLinkedAttachmentDialog;
            }

            set
            {
                SetProperty(ref showLinkedAttachmentDialog, value, () => ShowLinkedAttachmentDialog);
            }
        }

        public AttachmentDetailsViewModel.AttachmentType AcceptedLinkType { get; set; }

        public string EnterLinkedTypeMessage
        {
            get
            {
                // Any type other than Url, including File, shows the text prompt.
                return AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url ? Properties.Resources.EnterUrl : Properties.Resources.EnterTextAttachment;
            }
        }

        public bool HasAttachments { get { return AttachmentDetailsCollection.Count > 0; } }

        /// <summary>
        /// True for zero to three rows, so an empty collection also counts as few.
        /// </summary>
        public bool HasFewAttachments { get { return AttachmentDetailsCollection.Count <= 3; } }

        
        public RelayCommand AddEmbeddedAttachmentCommand { get; set; }
                
        public RelayCommand AddLinkedAttachmentCommand { get; set; }

        public RelayCommand ToggleLinkedAttachmentDialogCommand { get; set; }
        
        internal string FilterString
        {
            get
            {
                // Builds a one-entry OpenFileDialog filter: a label, a pipe, then patterns joined
                // by semicolons. For ".pdf, .docx" this gives "<label>|*.pdf;*.docx". An empty
                // entry, as from a trailing comma, becomes "*.*", and so does the default ".*".
                var extensionString = ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.AllSupportedTypes + '|' + string.Join(";", acceptedFileTypes.Select(x => string.IsNullOrEmpty(x) ? "*.*" : "*" + x));
                return extensionString;

            }
        }

        public AddAttachmentContentViewModel(string jobId, string stepId, string userPrompt, string helpText, string helpLink, List<AttachmentDetailsViewModel> attachments, string folder, bool acceptEmbedded, bool acceptLinked,
            string acceptedFileTypes, AttachmentDetailsViewModel.AttachmentType acceptedLinkType) :
            base(jobId, userPrompt, helpText, helpLink, false, false)
        {
            UserPrompt = userPrompt;
            HelpText = helpText;

            // Copies the passed list, so later adds and the change handler act on this collection,
            // not on the caller's list.
            AttachmentDetailsCollection = new ObservableCollection<AttachmentDetailsViewModel>(attachments);
            AttachmentDetailsCollection.CollectionChanged += AttachmentDetailsCollection_CollectionChanged;

            Folder = folder;
            AcceptEmbedded = acceptEmbedded;
            AcceptLinked = acceptLinked;
            AcceptedLinkType = acceptedLinkType;
            // A null list falls back to ".*", which FilterString turns into "*.*". An empty string
            // splits into one empty entry, which also maps to "*.*".
            this.acceptedFileTypes = acceptedFileTypes?.Split(',')?.Select(x => x.Trim())?.ToList() ?? new List<string> { ".*" };

            // The restriction message is shown only when a list was given, and it is formatted
            // with the raw, untrimmed string.
            ShowRestrictedFileTypesMessage = !String.IsNullOrEmpty(acceptedFileTypes);
            AcceptedFileTypesMessage = String.Format(Properties.Resources.OnlyAcceptedFileTypes, acceptedFileTypes);


            AddEmbeddedAttachmentCommand = new RelayCommand(AddEmbeddedAttachment, true);
            AddLinkedAttachmentCommand = new RelayCommand(AddLinkedAttachment, true);
            ToggleLinkedAttachmentDialogCommand = new RelayCommand(ToggleLinkedAttachmentDialog, true);
            JobId = jobId;
            this.stepId = stepId;
        }

        /// <summary>
        /// HasAttachments and HasFewAttachments are computed from Count, so they must be raised
        /// again on each add or remove for bindings to refresh.
        /// </summary>
        private void AttachmentDetailsCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.NotifyPropertyChanged<bool>(() => HasAttachments);
            this.NotifyPropertyChanged<bool>(() => HasFewAttachments);
        }


        public bool HasError
        {
            get
            {
                return hasError;
            }

            set
            {
                SetProperty(ref hasError, value, () => HasError);
                // HasValidationError has no backing field and depends on this flag, so its change
                // is announced by hand.
                this.NotifyPropertyChanged<bool>(() => HasValidationError);
            }
        }

        public bool HasAliasError
        {
            get
            {
                return hasAliasError;
            }

            set
            {
                SetProperty(ref hasAliasError, value, () => HasAliasError);
                this.NotifyPropertyChanged<bool>(() => HasValidationError);
            }
        }

        public bool HasValidationError
        {
            get
            {
                // Errors count only while the link panel is open; with it closed, flags left over
                // from earlier input do not block.
                return ShowLinkedAttachmentDialog && (HasAliasError || HasError);
            }
        }

        public string Error { get { return validateError; } }

        public bool CanPauseProceed
        {
            get
            {
                // All returns true on an empty collection, so with no attachments only the link
                // validation decides.
                return !HasValidationError && AttachmentDetailsCollection.All(x => x.CanPauseProceed);
            }
        }

        /// <summary>
        /// Returns the same message for every property name, so any bound field that asks shows the
        /// latest validation result.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                return validateError;
            }
        }

        /// <summary>
        /// Besides returning the result, this sets validateError: to the required-input message for
        /// null or empty text, to the invalid-URL message for a malformed absolute URI when links
        /// must be URLs, and to null otherwise. For other link types any non-empty text passes. For
        /// example, "relative/path" fails for Url but passes for Text.
        /// </summary>
        public bool IsUrlValid(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                validateError = Properties.Resources.ErrorInputRequired;
                return false;
            }

            else if (AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url)
            {
                bool success = Uri.IsWellFormedUriString(url, UriKind.Absolute);
                if (success)
                {
                    validateError = null;
                    return true;
                }

                else
                {
                    validateError = Properties.Resources.InvalidUrl;
                    return false;
                }
            }

            validateError = null;
            return true;

        }

        private async void AddEmbeddedAttachment()
        {
            var dlg = new OpenFileDialog() { Multiselect = false, Filter = FilterString };
            bool? result = DialogManager.ShowFileDialog(dlg);
            // A cancelled or closed dialog gives false or null, and both count as no selection.
            if (!result.GetValueOrDefault())
                return;

            await AddEmbeddedAttachment(dlg.FileName); 
        }

        /// <summary>
        /// Overload that takes the path directly, so it can run without a dialog.
        /// </summary>
        internal async Task AddEmbeddedAttachment(string filename)
        { 
            var alias = Path.GetFileNameWithoutExtension(filename);
            // The row is added before the upload starts, so the list shows it as Uploading while
            // the call runs. The alias is the file name without its extension, e.g. "report" for
            // "C:\docs\report.pdf".
            var attachmentDetails = new AttachmentDetailsViewModel(JobId, null, alias, DateTime.Now, AttachmentDetailsViewModel.AttachmentType.Embedded, Folder) { IsNewAttachment = true, State = AttachmentState.Uploading };
            AttachmentDetailsCollection.Add(attachmentDetails);

            try
            {
                // The stream is disposed once the upload call returns or throws.
                using (var filestream = new LazyFileStream(filename))
                {
                    var attachmentId = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManagerInternal.AddEmbeddedAttachment(JobId, filestream, alias, Folder, stepId));
                    // A null id is treated as a failed upload, the same as an exception.
                    if (attachmentId == null)
                        attachmentDetails.State = AttachmentState.Failed;
                    else
                    {
                        attachmentDetails.AttachmentId = attachmentId;
                        attachmentDetails.State = AttachmentState.Uploaded;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and shown on the row instead of propagating, since the async
                // void caller cannot catch them.
                Logger.Log(() => String.Format("Unable to add attachment {0} for job {1}: {2}", Path.GetFileName(filename), JobId, ex.Message), Logger.Severity.Warning, nameof(AddEmbeddedAttachment));
                attachmentDetails.State = AttachmentState.Failed;
            }
        }

        private async Task SaveLinkedAttachment(string path, string alias, AttachmentDetailsViewModel.AttachmentType attachmentType)
        {
            // If the job id, path or alias is empty, the method does nothing at all: no row is
            // added and nothing is logged.
            if (!String.IsNullOrEmpty(JobId) && !String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(alias))
            {
                var attachmentDetails = new AttachmentDetailsViewModel(JobId, null, alias, DateTime.Now, attachmentType, Folder) { IsNewAttachment = true, Uri = path, State = AttachmentState.Uploading };
                AttachmentDetailsCollection.Add(attachmentDetails);
                try
                {
                    var attachmentId = await WorkflowBackgroundTask.Run(() => { return WorkflowClientModule.JobsManagerInternal.AddLinkedAttachment(JobId, path, alias, Folder, stepId); });
                    // This is logged before the id is checked, so a null id is also logged here as
                    // uploaded.
                    Logger.Log(() => String.Format("{0} attachment uploaded {1} for job {2}", attachmentType.ToString(), attachmentId, JobId),
                        Logger.Severity.Info, nameof(SaveLinkedAttachment));

                    if (attachmentId == null)
                        attachmentDetails.State = AttachmentState.Failed;
                    else
                    {
                        attachmentDetails.AttachmentId = attachmentId;
                        attachmentDetails.State = AttachmentState.Uploaded;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => String.Format("Unable to add attachment {0} for job {1}: {2}", path, JobId, ex.Message), Logger.Severity.Warning, nameof(SaveLinkedAttachment));
                    attachmentDetails.State = AttachmentState.Failed;
                }
            }
        }

        private async void AddLinkedAttachment()
        {
            // Only Url keeps its type; every other accepted type is saved as Text on this path.
            var linkType = AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url ? AttachmentDetailsViewModel.AttachmentType.Url : AttachmentDetailsViewModel.AttachmentType.Text;
            await SaveLinkedAttachment(NewLink, NewLinkName, linkType);
            // The panel closes after the save finishes, whether it succeeded, failed or was
            // skipped.
            ShowLinkedAttachmentDialog = false;    
        }

        private async void ToggleLinkedAttachmentDialog()
        {
            // File links skip the input panel and save straight from the file dialog, and unlike
            // embedded uploads no filter is applied.
            if (AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.File)
            {
                // Show file open dialog.
                var dlg = new OpenFileDialog() { Multiselect = false };
                bool? result = DialogManager.ShowFileDialog(dlg);
                if (result.GetValueOrDefault())
                {
                    // SafeFileName holds only the name part, so the alias has no folder and no
                    // extension. The full path from FileName is what gets stored as the link.
                    var fileAlias = Path.GetFileNameWithoutExtension(dlg.SafeFileName);
                    await SaveLinkedAttachment(dlg.FileName, fileAlias, AttachmentDetailsViewModel.AttachmentType.File);
                }
            }
            else
            {
                ShowLinkedAttachmentDialog = !ShowLinkedAttachmentDialog;
                // Clearing both fields makes their setters flag required-input errors, so while
                // the panel is open HasValidationError stays true until both are filled.
                NewLink = string.Empty;
                NewLinkName = string.Empty;
                // Gives the same result as the NewLink setter, and validateError ends as the
                // required-input message.
                HasError = !IsUrlValid(NewLink);
            }
        }

    }
}
