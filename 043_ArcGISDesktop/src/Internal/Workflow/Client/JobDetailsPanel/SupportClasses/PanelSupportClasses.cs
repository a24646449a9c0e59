/*
 * Builds the view models behind a job details panel: attachment rows whose alias can be edited in
 * place, and property tables whose related records are paged with arrow buttons. For an
 * attachment, entering edit mode copies Alias into DetailsPanelModifiedAlias, and each change to
 * that text refreshes PanelError and sets State to Editing. Saving runs UpdateAttachment on a
 * background task and updates Alias and the tooltip only after it succeeds. A related table
 * converts its entries once, in its constructor, and then moves a selected index that the arrow
 * commands keep within bounds.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Workflow.Client;
using AttachmentState = ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment.AttachmentState;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
  /// <summary>
  /// Attachment row for the details panel that adds inline alias editing, a tooltip showing who
  /// last modified the attachment, and search and permission flags to the base attachment details.
  /// </summary>
  internal class PanelAttachmentDetailsViewModel : AttachmentDetailsViewModel
  {
    /// <summary>
    /// Backing field for DescriptiveTooltip; writing the field directly skips the change
    /// notification that the property raises.
    /// </summary>
    public string descriptiveTooltip;
    private bool isInEditAttachmentAliasMode = false;
    /// <summary>
    /// Stays null until EnterEditAttachmentAlias copies the current Alias into it.
    /// </summary>
    private string detailsPanelModifiedAlias = null;

    internal PanelAttachmentDetailsViewModel(string jobId, string attachmentId, string alias, DateTime lastModified, AttachmentType type, string folder, string lastModifiedBy)
      : base(jobId, attachmentId, alias, lastModified, type, folder)
    {
      // Every command here can always execute, so the UI never disables them;
      // UpdateAttachmentAliasFromDetailsPanel does its own validation.
      UpdateAttachmentAliasFromDetailsPanelCommand = new RelayCommand(() => UpdateAttachmentAliasFromDetailsPanel(), () => true);
      EnterEditAttachmentAliasCommand = new RelayCommand(() => EnterEditAttachmentAlias(), () => true);
      // Leaving edit mode only hides the editor; the edited text and State are left as they are.
      ExitEditAttachmentAliasCommand = new RelayCommand(() => {
        IsInEditAttachmentAliasMode = false;
      }, () => true);
      DownloadAttachmentCommand = new RelayCommand(() => DownloadAttachment(), () => true);

      this.LastModifiedBy = lastModifiedBy;
      // The tooltip is the alias, a blank line, then the resource text formatted with the modifier
      // and the modification time.
      this.DescriptiveTooltip = this.Alias + "\n\n" + string.Format(Properties.Resources.DescriptiveAttachmentTooltip, LastModifiedBy, lastModified);
    }

    public string LastModifiedBy { get; set; }

    /// <summary>
    /// Plain auto-properties that raise no change notification, unlike the properties backed by
    /// SetProperty.
    /// </summary>
    public bool IsAttachmentInSearch { get; set; } = false;
    public bool CanUpdateAttachments { get; set; } = false;
    public string DescriptiveTooltip
    {
      get => this.descriptiveTooltip;
      set => SetProperty(ref this.descriptiveTooltip, value, () => this.DescriptiveTooltip);
    }

    public RelayCommand EnterEditAttachmentAliasCommand { get; set; }
    public RelayCommand ExitEditAttachmentAliasCommand { get; set; }

    public RelayCommand UpdateAttachmentAliasFromDetailsPanelCommand { get; set; }

    public bool IsInEditAttachmentAliasMode
    {
      get => this.isInEditAttachmentAliasMode;
      set => SetProperty(ref this.isInEditAttachmentAliasMode, value, () => this.IsInEditAttachmentAliasMode);
    }

    public string DetailsPanelModifiedAlias
    {
      get => this.detailsPanelModifiedAlias;
      set
      {
        // SetProperty reports whether the value changed, so setting the same text again neither
        // refreshes PanelError nor changes State.
        if (SetProperty(ref this.detailsPanelModifiedAlias, value, () => this.DetailsPanelModifiedAlias))
        {
          NotifyPropertyChanged(() => PanelError);

          // Any real change marks the attachment as Editing, including the first copy of Alias
          // made by EnterEditAttachmentAlias, when the previous value was null.
          this.State = AttachmentState.Editing;
        }
      }
    }

    public string PanelError
    {
      get
      {
        // Whitespace-only text counts as valid here, although the save path rejects it after
        // trimming.
        if (!String.IsNullOrEmpty(DetailsPanelModifiedAlias))
          return null;

        return Properties.Resources.ErrorInputRequired;
      }
    }

    private void EnterEditAttachmentAlias()
    {
      IsInEditAttachmentAliasMode = true;
      // Seeds the editor with the current alias, so saving without typing takes the
      // unchanged-alias shortcut.
      DetailsPanelModifiedAlias = Alias;
    }

    /// <summary>
    /// Saves the edited alias. Because the method is async void, all failures are handled by the
    /// catch block below rather than by the caller.
    /// </summary>
    private async void UpdateAttachmentAliasFromDetailsPanel()
    {
      try
      {
        // If the job or attachment id is missing, nothing happens and no message is shown.
        if (!String.IsNullOrEmpty(this.JobId) && !String.IsNullOrEmpty(this.AttachmentId))
        {
          // An unchanged alias just closes the editor without calling the server.
          if (this.DetailsPanelModifiedAlias == this.Alias)
          {
            this.IsInEditAttachmentAliasMode = false;
            return;
          }

          // A blank or whitespace-only alias is rejected with only a log warning, and the editor
          // stays open.
          if (String.IsNullOrEmpty(this.DetailsPanelModifiedAlias.Trim()))
          {
            Logger.Log(() => "Not trying to update alias as it is not valid", Logger.Level.Warning, "UpdateAttachmentAliasFromDetailsPanel");
            return;
          }

          // SavingEdits lasts for the whole background call; on failure State is not reset, so it
          // remains SavingEdits.
          this.State = AttachmentState.SavingEdits;

          // Only the alias is changed on the server; the existing Folder is sent back unchanged.
          var res = await WorkflowBackgroundTask.Run<bool>(() => WorkflowClientModule.JobsManagerInternal.UpdateAttachment(this.JobId, this.AttachmentId, this.detailsPanelModifiedAlias, Folder), BackgroundProgressor.None);

          // On failure the editor stays open and Alias keeps its old value, so the user can retry.
          if (!res)
          {
            ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, "GenericErrorStop32");
            return;
          }

          // The local alias is replaced only after the server accepts it. The tooltip then uses
          // the local time as the modification time.
          this.State = AttachmentState.Uploaded;
          this.Alias = this.DetailsPanelModifiedAlias;
          this.IsInEditAttachmentAliasMode = false;
          this.DescriptiveTooltip = this.Alias + "\n\n" + string.Format(Properties.Resources.DescriptiveAttachmentTooltip, LastModifiedBy, DateTime.Now);
          ProjectHelper.ShowNotification(Properties.Resources.Success, Properties.Resources.AliasUpdatedSuccessfully, "GenericCheckMark32");
        }
      }
      catch (Exception ex)
      {
        // Exceptions from the background update are logged with both ids and shown with the same
        // failure notification as a false result.
        Logger.Log(() => $"Unable to update attachment alias {this.AttachmentId} for job {this.JobId}: {ex.Message}", Logger.Level.Error, "UpdateAttachmentAliasFromDetailsPanel");
        ProjectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.FailedUpdatingAttachment, "GenericErrorStop32");
      }
    }
  }

  /// <summary>
  /// Display state for one properties table: identity, feature-service details, and flags for
  /// expanding it and loading its feature layer.
  /// </summary>
  internal class PropertiesTableViewModel : ViewModelBase
  {
    public bool IsRelatedPropertiesTable { get; set; } = false;
    public string TableName { get; set; }
    public string TableAlias { get; set; }

    public bool IsFeatureServiceTable { get; set; } = false;
    public string FeatureServiceUniqueIdValue { get; set; }
    public FeatureServiceProperties FeatureServiceProperty { get; set; }

    private bool isExpanded = false;
    public bool IsExpanded
    {
      get => isExpanded;
      set
      {
        SetProperty(ref isExpanded, value, () => IsExpanded);

        // Collapsing always clears IsFeatureLayerUnavailable, while expanding keeps its current
        // value. For example, with the flag true, IsExpanded = false makes it false, and a later
        // IsExpanded = true leaves it false.
        IsFeatureLayerUnavailable = value && IsFeatureLayerUnavailable;
      }
    }

    private bool isLoadingFeatureLayer = false;
    public bool IsLoadingFeatureLayer
    {
      get => isLoadingFeatureLayer;
      set => SetProperty(ref isLoadingFeatureLayer, value, () => IsLoadingFeatureLayer);
    }

    private bool isFeatureLayerUnavailable = false;
    public bool IsFeatureLayerUnavailable
    {
      get => isFeatureLayerUnavailable;
      set => SetProperty(ref isFeatureLayerUnavailable, value, () => IsFeatureLayerUnavailable);
    }

    /// <summary>
    /// These backing fields are public, so writing them directly bypasses change notification.
    /// </summary>
    public bool triedLoadingFeatureLayer = false;
    public bool TriedLoadingFeatureLayer
    {
      get => triedLoadingFeatureLayer;
      set => SetProperty(ref triedLoadingFeatureLayer, value, () => TriedLoadingFeatureLayer);
    }

    public bool featureLayerFailedToConnect = false;
    public bool FeatureLayerFailedToConnect
    {
      get => featureLayerFailedToConnect;
      set => SetProperty(ref featureLayerFailedToConnect, value, () => FeatureLayerFailedToConnect);
    }

    /// <summary>
    /// Defaults to true, unlike the other flags, so a table counts as matching search until told
    /// otherwise.
    /// </summary>
    public bool hasPropertiesInSearch = true;
    public bool HasPropertiesInSearch
    {
      get => hasPropertiesInSearch;
      set => SetProperty(ref hasPropertiesInSearch, value, () => HasPropertiesInSearch);
    }
  }

  internal class RelatedPropertiesTableViewModel : PropertiesTableViewModel
  {
    public List<RelatedPropertiesTableEntryViewModel> Entries { get; set; }

    /// <summary>
    /// Converts the model table's entries once and selects the first entry if there is one.
    /// </summary>
    public RelatedPropertiesTableViewModel(RelatedPropertyTable table)
    {
      IsRelatedPropertiesTable = true;
      Entries = table.Entries.Select(entry => RelatedPropertiesTableEntryViewModel.ToViewModel(entry)).ToList();
      TableName = table.TableName;
      TableAlias = table.TableAlias;
      FeatureServiceProperty = table.FeatureServiceProperties;
      IsFeatureServiceTable = table.IsFeatureServiceTable;
      // An empty table leaves SelectedRelatedPropertiesEntry null and both arrows disabled.
      if (Entries.Count > 0)
      {
        selectedEntryIndex = 0;
        CanUseLeftArrow = false;
        // With one entry the right arrow is disabled; with three entries it is enabled.
        CanUseRightArrow = selectedEntryIndex < Entries.Count - 1;
        SelectedRelatedPropertiesEntry = Entries[selectedEntryIndex];
        HasPropertyRecords = true;
      }
      else
      {
        HasPropertyRecords = false;
      }

      // The lambdas read CanUseLeftArrow and CanUseRightArrow when the command runs, so a click on
      // a disabled arrow is ignored inside ArrowCommand.
      LeftArrowCommand = new RelayCommand(() => ArrowCommand(CanUseLeftArrow, -1), true);
      RightArrowCommand = new RelayCommand(() => ArrowCommand(CanUseRightArrow, 1), true);
    }

    private int selectedEntryIndex = 0;
    public RelatedPropertiesTableEntryViewModel selectedRelatedPropertiesEntry;
    public RelatedPropertiesTableEntryViewModel SelectedRelatedPropertiesEntry
    {
      get => selectedRelatedPropertiesEntry;
      set => SetProperty(ref selectedRelatedPropertiesEntry, value, () => SelectedRelatedPropertiesEntry);
    }

    public bool hasPropertyRecords = false;
    public bool HasPropertyRecords
    {
      get => hasPropertyRecords;
      set => SetProperty(ref hasPropertyRecords, value, () => HasPropertyRecords);
    }

    public bool canUseLeftArrow = false;
    public bool CanUseLeftArrow
    {
      get => canUseLeftArrow;
      set => SetProperty(ref canUseLeftArrow, value, () => CanUseLeftArrow);
    }

    public bool canUseRightArrow = false;
    public bool CanUseRightArrow
    {
      get => canUseRightArrow;
      set => SetProperty(ref canUseRightArrow, value, () => CanUseRightArrow);
    }

    /// <summary>
    /// Moves the selection by incr only when allowed, then recomputes both arrow flags from the new
    /// index. For example, with three entries: from 0, right goes to 1 with both arrows enabled;
    /// right again goes to 2 and disables right; a further right is ignored.
    /// </summary>
    public void ArrowCommand(bool canUseArrow, int incr)
    {
      if (canUseArrow)
      {
        selectedEntryIndex += incr;
        SelectedRelatedPropertiesEntry = Entries[selectedEntryIndex];
        CanUseLeftArrow = selectedEntryIndex > 0;
        CanUseRightArrow = selectedEntryIndex < Entries.Count - 1;
      }
    }

    public RelayCommand LeftArrowCommand { get; set; }
    public RelayCommand RightArrowCommand { get; set; }
  }

  /// <summary>
  /// Flat copy of one related record, without change notification, since it is only displayed.
  /// </summary>
  internal class RelatedPropertiesTableEntryViewModel
  {
    public string TableName { get; set; }
    public string TableAlias { get; set; }
    public string EntryIndex { get; set; }
    public string Id { get; set; }
    public string CreatedDate { get; set; }
    public List<JobPropertyViewModel> Properties { get; set; }
    public string FeatureServiceUniqueIdValue { get; set; }
    public bool IsFeatureServiceTable { get; set; }

    /// <summary>
    /// Copies each field from the model entry and converts every property to a
    /// JobPropertyViewModel, preserving the entries' order.
    /// </summary>
    public static RelatedPropertiesTableEntryViewModel ToViewModel(RelatedPropertyEntry entry)
    {
      return new RelatedPropertiesTableEntryViewModel()
      {
        TableName = entry.TableName,
        TableAlias = entry.TableAlias,
        EntryIndex = entry.EntryIndex,
        Id = entry.Id,
        CreatedDate = entry.CreatedDate,
        Properties = entry.Properties.Select(p => JobPropertyViewModel.ToViewModel(p)).ToList(),
        FeatureServiceUniqueIdValue = entry.FeatureServiceUniqueIdValue,
        IsFeatureServiceTable = entry.IsFeatureServiceTable
      };
    }
  }
}
