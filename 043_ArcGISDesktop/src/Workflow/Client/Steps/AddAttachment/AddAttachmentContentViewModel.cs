/*
 * A workflow step view model for adding attachments to a job. Embedded files are picked in a file
 * dialog and uploaded through JobsManager on a background task. Linked attachments are either a
 * URL or text typed into an inline dialog, or a file path picked directly. Each new attachment
 * enters AttachmentDetailsCollection in the Uploading state first, then becomes Uploaded with its
 * id or Failed. Link validation writes one shared message to validateError, which IDataErrorInfo
 * returns for every property. Collection changes re-raise the count-based properties.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment
{
  internal class AddAttachmentContentViewModel : StepViewModelBase, IDataErrorInfo
  {
    #region Private Fields
    private const string GENERIC_CHECK_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericCheckMark32.png";
    private const string GENERIC_ERROR_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericErrorStop32.png";
    /// <summary>
    /// Shared validation message. IsUrlValid and the NewLinkName setter both overwrite it, so
    /// whichever ran last decides what the view shows.
    /// </summary>
    private string validateError;
    private string newLink;
    private string newLinkName;
    private bool hasError;
    private bool hasAliasError;
    private bool showLinkedAttachmentDialog;
    /// <summary>
    /// Extensions parsed in the constructor. Only FilterString reads them.
    /// </summary>
    private readonly List<string> acceptedFileTypes;
    #endregion

    #region Public Properties

    public string NewLink
    {
      get { return newLink; }
      set
      {
        // Validation runs before the value is stored, so validateError is already updated when the
        // change notification makes the view re-query the indexer.
        HasError = !IsUrlValid(value);
        SetProperty(ref newLink, value, () => NewLink);
      }
    }
    public string NewLinkName
    {
      get { return newLinkName; }
      set
      {
        SetProperty(ref newLinkName, value, () => NewLinkName);
        // Runs after IsUrlValid has set validateError, so an empty name's message replaces the
        // link's message and a filled-in name restores the link's own result.
        HasAliasError = string.IsNullOrEmpty(newLinkName);
        if (HasAliasError) validateError = Resources.ErrorInputRequired;
        else IsUrlValid(newLink);
      }
    }
    public string JobId { get; set; }

    /// <summary>
    /// Collection of attachments.
    /// </summary>
    public ObservableCollection<AttachmentDetailsViewModel> AttachmentDetailsCollection { get; }

    public string Folder { get; set; }
    public bool AcceptEmbedded { get; set; }
    public bool AcceptLinked { get; set; }

    public bool ShowLinkedAttachmentDialog
    {
      get { return showLinkedAttachmentDialog; }
      set { SetProperty(ref showLinkedAttachmentDialog, value, () => ShowLinkedAttachmentDialog); }
    }

    /// <summary>
    /// Url turns on absolute-URL validation and the URL prompt. File makes the toggle command open
    /// a file picker instead of the inline dialog. Other values are entered as text.
    /// </summary>
    public AttachmentDetailsViewModel.AttachmentType AcceptedLinkType { get; set; }


    public string EnterLinkedTypeMessage
    {
      get
      {
        return AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url ? Resources.EnterUrl : Resources.EnterTextAttachment;
      }
    }

    public bool HasAttachments
    {
      get { return AttachmentDetailsCollection.Count > 0; }
    }

    /// <summary>
    /// Also true when the collection is empty, since the test is Count from 0 to 3.
    /// </summary>
    public bool HasFewAttachments
    {
      get { return AttachmentDetailsCollection.Count <= 3; }
    }

    /// <summary>
    /// Handle for button click event.
    /// </summary>
    public RelayCommand AddEmbeddedAttachmentCommand { get; set; }
    public RelayCommand AddLinkedAttachmentCommand { get; set; }
    public RelayCommand ToggleLinkedAttachmentDialogCommand { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor used when then content is being used in the configuration pane.
    /// </summary>
    public AddAttachmentContentViewModel(string jobId,
                                         string userPrompt,
                                         string helpText,
                                         List<AttachmentDetailsViewModel> attachments,
                                         string folder,
                                         bool acceptEmbedded,
                                         bool acceptLinked,
                                         string acceptedFileTypes,
                                         AttachmentDetailsViewModel.AttachmentType acceptedLinkType)
      : base(userPrompt, helpText, haltOnError: false, pauseProceed: false)
    {
      UserPrompt = userPrompt;
      HelpText = helpText;
      AttachmentDetailsCollection = new ObservableCollection<AttachmentDetailsViewModel>(attachments);
      AttachmentDetailsCollection.CollectionChanged += AttachmentDetailsCollection_CollectionChanged;
      Folder = folder;
      AcceptEmbedded = acceptEmbedded;
      AcceptLinked = acceptLinked;
      AcceptedLinkType = acceptedLinkType;
      // For example, ".pdf, .docx" gives [".pdf", ".docx"]. A null argument gives [".*"]. An empty
      // string gives [""], which FilterString turns into "*.*".
      this.acceptedFileTypes = acceptedFileTypes?.Split(',')?.Select(x => x.Trim())?.ToList() ?? new List<string>() { ".*" };
      AddEmbeddedAttachmentCommand = new RelayCommand(AddEmbeddedAttachment);
      AddLinkedAttachmentCommand = new RelayCommand(AddLinkedAttachment);
      ToggleLinkedAttachmentDialogCommand = new RelayCommand(ToggleLinkedAttachmentDialog);
      JobId = jobId;
    }

    /// <summary>
    /// Both properties are computed from Count and have no backing field, so any add or remove must
    /// notify them explicitly.
    /// </summary>
    private void AttachmentDetailsCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      this.NotifyPropertyChanged(() => HasAttachments);
      this.NotifyPropertyChanged(() => HasFewAttachments);
    }

    #endregion

    /// <summary>
    /// Defines wether a url is valid or not.
    /// </summary>
    public bool HasError
    {
      get { return hasError; }
      set
      {
        SetProperty(ref hasError, value, () => HasError);
        this.NotifyPropertyChanged(() => HasValidationError);
      }
    }

    /// <summary>
    /// Defines whether the link name is missing.
    /// </summary>
    public bool HasAliasError
    {
      get { return hasAliasError; }
      set
      {
        SetProperty(ref hasAliasError, value, () => HasAliasError);
        this.NotifyPropertyChanged(() => HasValidationError);
      }
    }

    /// <summary>
    /// Defines wether the properties have an error entry.
    /// </summary>
    public bool HasValidationError
    {
      // Errors only count while the linked dialog is open, so a leftover HasError from a closed
      // dialog does not block CanPauseProceed.
      get { return ShowLinkedAttachmentDialog && (HasAliasError || HasError); }
    }

    public string Error
    {
      get { return validateError; }
    }

    public bool CanPauseProceed
    {
      // All returns true for an empty collection, so having no attachments never blocks
      // proceeding.
      get { return !HasValidationError && AttachmentDetailsCollection.All(x => x.CanPauseProceed); }
    }

    /// <summary>
    /// The property name is ignored: every bound property reports the same single message.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        return validateError;
      }
    }

    /// <summary>
    /// Determines if the url supplied is a valid web url
    /// </summary>
    /// <returns></returns>
    public bool IsUrlValid(string url)
    {
      // Emptiness is checked for every link type. The absolute-URI check applies only to Url, so
      // any non-empty text passes for the other types.
      if (string.IsNullOrEmpty(url))
      {
        validateError = Resources.ErrorInputRequired;
        return false;
      }
      else if (AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url && (!Uri.IsWellFormedUriString(url, UriKind.Absolute)))
      {
        validateError = Resources.InvalidUrl;
        return false;
      }
      validateError = null;
      return true;
    }

    internal string FilterString
    {
      get
      {
        // For example, [".pdf", ".docx"] gives AllSupportedTypes + "|*.pdf;*.docx". The default
        // [".*"] gives "|*.*".
        var filter = Resources.AllSupportedTypes + "|" + string.Join(";", this.acceptedFileTypes.Select(x => string.IsNullOrEmpty(x) ? "*.*" : "*" + x));
        return filter;
      }
    }

    /// <summary>
    /// ShowFileDialog returns a nullable bool, and only true (a file was chosen) continues. A
    /// cancel or a null result adds nothing.
    /// </summary>
    private async void AddEmbeddedAttachment()
    {
      var fileDlg = new OpenFileDialog
      {
        Multiselect = false,
        Filter = FilterString
      };
      var result = DialogManager.ShowFileDialog(fileDlg);
      if (result == true)
      {
        await AddEmbeddedAttachment(fileDlg.FileName);
      }
    }

    internal async Task AddEmbeddedAttachment(string filename)
    {
      // The alias is the bare file name, so "C:\docs\report.pdf" becomes "report".
      var alias = Path.GetFileNameWithoutExtension(filename);
      var attachment = new AttachmentDetailsViewModel(JobId, null, alias, DateTime.Now, AttachmentDetailsViewModel.AttachmentType.Embedded, Folder)
      {
        IsNewAttachment = true,
        State = AttachmentState.Uploading
      };
      // Added before the upload so the view shows progress. On failure the entry stays in the
      // collection with the Failed state.
      this.AttachmentDetailsCollection.Add(attachment);
      try
      {
        // The stream is disposed only after the awaited background upload has finished with it.
        using (var filestream = new LazyFileStream(filename))
        {
          // A null id from JobsManager is treated as a failed upload, just like an exception.
          var attachmentId = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManager.AddEmbeddedAttachment(JobId, filestream, alias, Folder));
          if (attachmentId != null)
          {
            attachment.AttachmentId = attachmentId;
            attachment.State = AttachmentState.Uploaded;
          }
          else
            attachment.State = AttachmentState.Failed;
        }
      }
      catch (Exception ex)
      {
        // Any exception is logged with only the file name, not the full path, and the attachment
        // is marked Failed instead of rethrowing.
        Logger.Log(() => $"Unable to add attachment {Path.GetFileName(filename)} for job {JobId}: {ex.Message}", LogLevel.ERROR);
        attachment.State = AttachmentState.Failed;
      }
    }

    /// <summary>
    /// Returns without adding anything when the job id, path or alias is empty. Unlike the embedded
    /// upload, it calls JobsManager synchronously on the caller's thread.
    /// </summary>
    private void SaveLinkedAttachment(string path, string alias, AttachmentDetailsViewModel.AttachmentType attachmentType)
    {
      if (string.IsNullOrEmpty(JobId) || string.IsNullOrEmpty(path) || string.IsNullOrEmpty(alias))
        return;
      var attachment = new AttachmentDetailsViewModel(JobId, null, alias, DateTime.Now, attachmentType, Folder)
      {
        IsNewAttachment = true,
        Uri = path,
        State = AttachmentState.Uploading
      };
      this.AttachmentDetailsCollection.Add(attachment);
      try
      {
        var attachmentId = WorkflowClientModule.JobsManager.AddLinkedAttachment(JobId, path, alias, Folder);
        Logger.Log(() => $"{attachmentType.ToString()} attachment uploaded {attachmentId} for job {JobId}", LogLevel.INFO);
        if (attachmentId != null)
        {
          attachment.AttachmentId = attachmentId;
          attachment.State = AttachmentState.Uploaded;
        }
        else
          attachment.State = AttachmentState.Failed;
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Unable to add attachment {path} for job {JobId}: {ex.Message}", LogLevel.ERROR);
        attachment.State = AttachmentState.Failed;
      }
    }

    private void AddLinkedAttachment()
    {
      // Anything other than Url, including File, is saved as Text by this command.
      var attachmentType = AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.Url ? AttachmentDetailsViewModel.AttachmentType.Url : AttachmentDetailsViewModel.AttachmentType.Text;
      this.SaveLinkedAttachment(NewLink, NewLinkName, attachmentType);
      // The dialog closes even when SaveLinkedAttachment returned early because a field was empty.
      ShowLinkedAttachmentDialog = false;
    }

    private void ToggleLinkedAttachmentDialog()
    {
      // File links skip the inline dialog. The chosen full path is saved as the link, and the
      // alias is taken from SafeFileName without its extension.
      if (AcceptedLinkType == AttachmentDetailsViewModel.AttachmentType.File)
      {
        var fileDlg = new OpenFileDialog
        {
          Multiselect = false
        };
        var result = DialogManager.ShowFileDialog(fileDlg);
        if (result == true)
        {
          var alias = Path.GetFileNameWithoutExtension(fileDlg.SafeFileName);
          SaveLinkedAttachment(fileDlg.FileName, alias, AttachmentDetailsViewModel.AttachmentType.File);
        }
      }
      else
      {
        // The fields are reset on every toggle, opening or closing, so a reopened dialog starts
        // empty with both error flags set.
        ShowLinkedAttachmentDialog = !ShowLinkedAttachmentDialog;
        NewLink = string.Empty;
        // Set after NewLink, so validateError ends as ErrorInputRequired from the empty name.
        NewLinkName = string.Empty;
        HasError = !IsUrlValid(NewLink);
      }
    }
  }
}
