/*
 * Backs a dockable pane that lists the attachments of the job in the active job pane, grouped by
 * storage type, and lets the user search, add, open, delete and save them. Framework events drive
 * loading. When a job pane becomes active, LoadAttachmentsAsync fetches that job's attachments,
 * and LoadAttachmentsHelper rebuilds AttachmentRecs with one AttachmentsGroupByType per storage
 * type. _job and _searchText are the shared state: the commands act on _job, and a reload
 * reapplies the current search text unless it was reset. Adding and deleting update the grouped
 * collection in place instead of reloading, creating a group for a new type or dropping emptied
 * groups.
 */
using System;
using SystemUtilities = ArcGIS.Desktop.Workflow.Utilities.SystemUtilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// As a DockPane its lifetime is owned by the framework; the constructor subscribes to project
  /// and pane events and UninitializeAsync removes those subscriptions.
  /// </summary>
  internal class AttachmentsDockPaneViewModel : DockPane
  {
    private string _jobName;
    /// <summary>
    /// Starts as an empty string rather than null because Search reads its Length and passes it to
    /// IndexOf.
    /// </summary>
    private string _searchText = String.Empty;
    private ObservableCollection<AttachmentsGroupByType> _attachmentRecs = new ObservableCollection<AttachmentsGroupByType>();
    /// <summary>
    /// The job whose attachments are shown. It is null until a job pane supplies one, and the
    /// create and delete availability checks return false while it is null.
    /// </summary>
    private Job _job = null;
    private RelayCommand _createCmd;
    private RelayCommand _openCmd;
    private RelayCommand _deleteCmd;
    private RelayCommand _downloadCmd;
    private AttachmentRecord _selectedItem;

    #region Constructor
    public AttachmentsDockPaneViewModel()
    {
      // Each handler subscribed here is unsubscribed in UninitializeAsync.
      ProjectClosedEvent.Subscribe(OnProjectClosed, false);
      ActivePaneChangedEvent.Subscribe(OnPaneChanged, false);
      ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);

      // Only the create command is built up front; the open, delete and download commands are
      // created lazily in their getters.
      _createCmd = new RelayCommand(() => CreateAttachmentAsync(), () => CanCreateAttachment(), true, true);

      // Attached to the collection that exists at construction; a collection assigned later
      // through the AttachmentRecs setter gets no handler from this line.
      this.AttachmentRecs.CollectionChanged += recSets_CollectionChanged;
    }

    /// <summary>
    /// Also called from OnProjectClosed, so the subscriptions end when the project closes as well
    /// as when the framework tears the pane down.
    /// </summary>
    protected override Task UninitializeAsync()
    {
      base.UninitializeAsync();
      ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
      ActivePaneInitializedEvent.Unsubscribe(OnActivePaneInitialized);

      return Task.FromResult(0);
    }
    #endregion

    #region Properties

    public string JobName
    {
      get { return _jobName; }
      set
      {
        SetProperty(ref _jobName, value, () => JobName);
      }
    }

    public string SearchText
    {
      get { return _searchText; }
      set
      {
        SetProperty(ref _searchText, value, () => SearchText);
      }
    }

    public ObservableCollection<AttachmentsGroupByType> AttachmentRecs
    {
      get { return _attachmentRecs; }
      set
      {
        SetProperty(ref _attachmentRecs, value, () => AttachmentRecs);
      }
    }

    #endregion Properties

    #region Search and load

    /// <summary>
    /// Used by the event handlers and by Search. When resetSearch is true the stored text is
    /// cleared first, so LoadAttachmentsHelper shows every attachment; with false the existing text
    /// is reapplied after the reload. A null job leaves both the list and _job as they were.
    /// </summary>
    internal async void LoadAttachmentsAsync(Job curJob, bool resetSearch= true)
    {
      if (resetSearch)
      {
        this.SearchText = String.Empty;
      }
      if (curJob == null)
        return;
      var attachments = await curJob.GetAttachmentsAsync();
      LoadAttachmentsHelper(curJob, attachments);
    }

    /// <summary>
    /// Same steps as LoadAttachmentsAsync, but it blocks the caller on Result until the job's
    /// attachments arrive.
    /// </summary>
    internal void LoadAttachments(Job curJob, bool resetSearch=true)
    {
      if (resetSearch)
      {
        this.SearchText = String.Empty;
      }
      if (curJob == null)
        return;
      var attachments = curJob.GetAttachmentsAsync().Result;
      LoadAttachmentsHelper(curJob, attachments);
    }

    /// <summary>
    /// Makes curJob the current job and rebuilds the grouped list. The list is cleared before the
    /// empty check, so a job with no attachments shows an empty pane rather than the previous job's
    /// groups.
    /// </summary>
    private void LoadAttachmentsHelper(Job curJob, IReadOnlyList<JobAttachment> attachments)
    {
      _job = curJob;
      JobName = _job.Name;
      AttachmentRecs.Clear();
      if (attachments == null || attachments.Count == 0)
        return;
      // Collects each distinct storage type once. The last OrderBy sorts by display name, and
      // Distinct keeps first occurrences, so the groups appear in the order of their type names.
      var roots = attachments.OrderBy(o => o.ID)
                             .OrderBy(s => JobAttachmentTypeConverter.ToFullString(s.StorageType))
                             .Select(o => o.StorageType).Distinct().ToList();
      var recordSets = new List<AttachmentsGroupByType>();
      foreach (var onetype in roots)
      {
        // Each group receives every attachment of its type in the order of the incoming list,
        // because this filters the unsorted input.
        var allatts = attachments.Where(att => att.StorageType == onetype).ToList();
        recordSets.Add(
          new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(onetype), allatts));
      }
      // With a search active the groups go to SearchAttachments, which refills AttachmentRecs with
      // only the matches; otherwise the whole set replaces the collection.
      if (!String.IsNullOrEmpty(_searchText))
      {
        this.SearchAttachments(recordSets.AsEnumerable());
      }
      else
      {
        // Assigns a new collection through the setter, so bindings are told that the property
        // changed.
        this.AttachmentRecs = new ObservableCollection<AttachmentsGroupByType>(recordSets);
      }
    }

    /// <summary>
    /// Applies text typed in the pane's search box. Without a job the list is cleared, and the text
    /// is then applied to that empty collection, so it stays empty.
    /// </summary>
    public void Search(string searchTxt)
    {
      if (_job == null)
      {
        AttachmentRecs.Clear();
      }
      if (_job != null)
      {
        // The filter only narrows. When the new text is empty, shorter than the current one (for
        // example "abc" then "ab") or does not contain it, items hidden by the old text may match
        // again, so the list is reloaded from the job. Otherwise (for example "ab" then "abc") the
        // groups already shown are filtered again in place.
        if (searchTxt.Length == 0 || _searchText.Length > searchTxt.Length
            || searchTxt.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) < 0)
        {
          this.SearchText = string.IsNullOrEmpty(searchTxt) ? String.Empty : searchTxt;
          // The stored search is cleared only when the new text is empty. Any other non-empty
          // text is kept so the reload reapplies it in LoadAttachmentsHelper.
          LoadAttachmentsAsync(_job, String.IsNullOrEmpty(searchTxt));
          return;
        }
      }
      // Narrowing case: the new text contains the old one, so filtering the groups already shown
      // gives the same result as a full reload.
      this.SearchText = searchTxt;
      SearchAttachments(this.AttachmentRecs);
    }

    /// <summary>
    /// Filters the given groups by _searchText and rebuilds AttachmentRecs from the matches. A
    /// group whose display name contains the text keeps all of its children; otherwise each child
    /// is kept only if its path, name or ID contains the text. Empty text leaves everything as it
    /// is.
    /// </summary>
    internal void SearchAttachments(IEnumerable<AttachmentsGroupByType> attachments)
    {
      if (attachments == null || String.IsNullOrEmpty(_searchText))
      {
        return;
      }
      var matchingItems = new List<JobAttachment>();
      foreach (var attRecs in attachments)
      {
        if (TextMatchesSearch(attRecs.Name, false))
        {
          foreach (var att in attRecs.Children)
          {
            matchingItems.Add(att.Attachment);
          }
        }
        else
        {
          foreach (var att in attRecs.Children)
          {
            if (AttachmentMatchesSearch(att))
            {
              matchingItems.Add(att.Attachment);
            }
          }
        }
      }
      // Cleared only after the matches are collected, because the input may be AttachmentRecs
      // itself, as when Search filters in place.
      this.AttachmentRecs.Clear();
      // Regroups the matches the same way a full load does, so a group left with no matches
      // disappears from the list.
      var roots = matchingItems.OrderBy(o => o.ID)
                             .OrderBy(s => JobAttachmentTypeConverter.ToFullString(s.StorageType))
                             .Select(o => o.StorageType).Distinct().ToList();
      foreach (var onetype in roots)
      {
        var allatts = matchingItems.Where(att => att.StorageType == onetype).ToList();
        this.AttachmentRecs.Add(
          new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(onetype), allatts));
      }
    }


    /// <summary>
    /// Subscribes to property changes of each group added to the collection; only Add actions are
    /// handled.
    /// </summary>
    private void recSets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (var item in e.NewItems)
        {
          var rec = item as AttachmentsGroupByType;
          if (rec != null)
          {
            rec.PropertyChanged += attachmentgrouptype_PropertyChanged;
          }
        }
      }
    }

    private void attachmentgrouptype_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Empty search text matches everything and empty item text matches nothing. With
    /// matchWholeString the test is case-insensitive equality; otherwise it is a case-insensitive
    /// substring test, so search text "rep" matches the name "Report.pdf".
    /// </summary>
    private bool TextMatchesSearch(string itemText, bool matchWholeString)
    {
      if (String.IsNullOrEmpty(_searchText))
        return true;
      if (String.IsNullOrEmpty(itemText))
        return false;
      if (matchWholeString == true)
        return (string.Compare(itemText, _searchText, true) == 0) ? true : false;
      else
      {
        return (itemText.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
      }
    }

    /// <summary>
    /// Tries the path, then the name, then the ID as text, and the first hit wins. For example,
    /// search text "12" matches an attachment whose ID is 312.
    /// </summary>
    private bool AttachmentMatchesSearch(AttachmentRecord att)
    {
      if (String.IsNullOrEmpty(_searchText))
        return true;
      if (att == null)
        return false;
      else if (TextMatchesSearch(att.Attachment.Path, false))
        return true;
      else if (TextMatchesSearch(att.Attachment.Name, false))
        return true;
      else if (TextMatchesSearch(att.Attachment.ID.ToString(), false))
        return true;
      return false;
    }

    #endregion Search and load

    #region Create
    public ICommand CreateCmd
    {
      get { return _createCmd; }
    }

    /// <summary>
    /// Shows the add dialog modally. Only when the dialog was confirmed and returned a non-empty
    /// validated path is the attachment added to the current job, and the result is then placed
    /// into the list without a reload.
    /// </summary>
    public async void CreateAttachmentAsync()
    {
      // Checked again here because this public method can be called without going through the
      // command's can-execute check.
      if (!CanCreateAttachment())
        return;
      // The dialog view model is disposed when the block ends, after its path and type have been
      // read.
      using (AddAttachmentViewModel vm = new AddAttachmentViewModel())
      {
        DialogManager.ShowDialog(vm);
        bool done = (vm.DialogResult.HasValue && vm.DialogResult.Value);

        string strAttachmentPath = vm.GetValidatedAttachmentPath();
        if (done && !String.IsNullOrEmpty(strAttachmentPath))
        {
          JobAttachment newAtt = await _job.AddAttachmentAsync(strAttachmentPath, vm.AttachmentType);
          //Add the attachment to the attachment pane
          AddJobAttachementToPane(newAtt);
        }
      }
    }

    /// <summary>
    /// Adds the attachment to the group whose display name matches its storage type. If no such
    /// group exists, a new one is created and placed by type: InDB goes first, Url goes last, and
    /// Link goes after a leading InDB group, before a leading Url group, or at the end.
    /// </summary>
    internal void AddJobAttachementToPane(JobAttachment newAtt)
    {
      bool added = false;
      foreach (var recordset in AttachmentRecs)
      {
        if (recordset.Name == JobAttachmentTypeConverter.ToFullString(newAtt.StorageType))
        {
          recordset.Children.Add(new AttachmentRecord(newAtt));
          added = true;
          break;
        }
      }
      if (!added)
      {
        List<JobAttachment> atts = new List<JobAttachment>();
        atts.Add(newAtt);
        switch (newAtt.StorageType)
        {
          case JobAttachmentType.Link:
            // Example: with groups [InDB, Url] a new Link group is inserted at index 1, giving
            // [InDB, Link, Url]; with only [Url] it goes to index 0, giving [Link, Url].
            if (AttachmentRecs.Count > 0 && AttachmentRecs[0].Name == JobAttachmentTypeConverter.ToFullString(JobAttachmentType.InDB))
              AttachmentRecs.Insert(1, new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(newAtt.StorageType), atts));
            else if (AttachmentRecs.Count > 0 && AttachmentRecs[0].Name == JobAttachmentTypeConverter.ToFullString(JobAttachmentType.Url))
              AttachmentRecs.Insert(0, new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(newAtt.StorageType), atts));
            else
              AttachmentRecs.Add(new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(newAtt.StorageType), atts));
            break;
          case JobAttachmentType.InDB:
            AttachmentRecs.Insert(0, new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(newAtt.StorageType), atts));
            break;
          case JobAttachmentType.Url:
            AttachmentRecs.Add(new AttachmentsGroupByType(JobAttachmentTypeConverter.ToFullString(newAtt.StorageType), atts));
            break;
        }
      }
    }

    /// <summary>
    /// Evaluates if any attachments are able to be added.
    /// </summary>
    public bool CanCreateAttachment()
    {
      if (_job == null)
      {
        return false;
      }
      // Only the first item of the job's tuple result decides availability.
      return _job.CanCreateAttachment().Item1;
    }

    public string CreateAttachmentToolTip
    {
      get { return Resources.CreateAttachmentToolTip; }
    }
    #endregion Create

    #region Open and delete and download
    public RelayCommand OpenCmd
    {
      // Created on first read and cached in _openCmd; the setter replaces it and notifies
      // bindings.
      get { return _openCmd = _openCmd ?? new RelayCommand(() => OpenAttachmentAsync(), true); }
      set
      {
        SetProperty(ref _openCmd, value, () => OpenCmd);
      }
    }

    public AttachmentRecord SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        if (_selectedItem != null && _selectedItem != value)
        {
          _selectedItem.IsSelected = false;//When going to a different seletion, unselect the previous selection
        }
        // The previous item's flag is cleared before the new item is stored, so two records are
        // never left marked selected through this setter.
        this.SetProperty(ref _selectedItem, value, () => this.SelectedItem);
      }
    }

    /// <summary>
    /// Acts on the selected record, not on a command parameter, and does nothing unless a job and a
    /// selected record with an attachment exist.
    /// </summary>
    public async void OpenAttachmentAsync()
    {
      if (_job != null && this.SelectedItem != null && this.SelectedItem.Attachment != null)
      {
        await AttachmentHelper.OpenAttachmentAsync(_job, this.SelectedItem.Attachment);
      }
    }

    public RelayCommand DeleteCmd
    {
      // Unlike OpenCmd, this command passes its parameter through, and DeleteAttachmentAsync reads
      // it as a JobAttachment; availability follows CanDeleteAttachment.
      get { return _deleteCmd = _deleteCmd ?? new RelayCommand(param => this.DeleteAttachmentAsync(param), () => CanDeleteAttachment(), true, true); }
      set
      {
        SetProperty(ref _deleteCmd, value, () => DeleteCmd);
      }
    }

    public bool CanDeleteAttachment()
    {
      if (_job == null)
      {
        return false;
      }
      return _job.CanDeleteAttachment();
    }

    /// <summary>
    /// Asks for confirmation, deletes the attachment on the job, then removes its record from the
    /// group of the same type and drops groups left empty. If the job call throws, the error is
    /// shown and the list is left unchanged.
    /// </summary>
    public async void DeleteAttachmentAsync(object aParameter)
    {
      JobAttachment oneAtt = aParameter as JobAttachment;
      //Comfirm deletion first
      string strPormpt = string.Format(Resources.DeleteThing, oneAtt.Name);
      string strTitle = Resources.ConfirmDeletion;
      if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(strPormpt, strTitle, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
      {
        try
        {
          await _job.DeleteAttachmentAsync(oneAtt.ID, oneAtt.Name);
        }
        catch (Exception delEx)
        {
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(delEx.Message, Resources.AttachmentError, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
        foreach (var attTypes in AttachmentRecs)
        {
          if (attTypes.Name == JobAttachmentTypeConverter.ToFullString(oneAtt.StorageType))
          {
            var atts = attTypes.Children;
            foreach (var oneAttachment in atts)
            {
              // Compared by reference, so the parameter must be the same JobAttachment instance
              // that the record holds.
              if (oneAttachment.Attachment == oneAtt)
              {
                atts.Remove(oneAttachment);
                // Leaving the loop right after Remove is required, because continuing to enumerate
                // a collection that was just changed throws.
                break;
              }
            }
          }
        }
        //Remove the root node if it's empty after deleting
        var toDelRoot = new List<int>();
        for (int i = 0; i < this.AttachmentRecs.Count; i++)
        {
          if (AttachmentRecs[i].Children.Count == 0)
          {
            toDelRoot.Add(i);
          }
        }
        foreach (int idx in toDelRoot)
        {
          AttachmentRecs.RemoveAt(idx);
        }
      }
    }

    public RelayCommand DownloadCmd
    {
      // Always enabled; the command parameter is passed on as the attachment to save.
      get { return _downloadCmd = _downloadCmd ?? new RelayCommand(param => this.DownloadAttachmentAsync(param), () => true, true, true); }
      set
      {
        SetProperty(ref _downloadCmd, value, () => DownloadCmd);
      }
    }

    public string DelAttToolTip
    {
      get
      {
        return Resources.DelAttachment;
      }
    }

    public string DownloadAttToolTip
    {
      get
      {
        return Resources.SaveAttachment;
      }
    }

    /// <summary>
    /// Asks for a target file named after the attachment and saves it there. A Link attachment is
    /// copied from its path and restored first if that file is missing; other types are extracted
    /// by the job. Any exception, including one during dialog setup, is shown as a warning.
    /// </summary>
    public async void DownloadAttachmentAsync(object aParameter)
    {
      JobAttachment oneAtt = aParameter as JobAttachment;
      JobAttachmentType type = oneAtt.StorageType;
      string strSavePath = "";
      try
      {
        var strName = oneAtt.Name;

        // GetExtension keeps the leading dot, so Substring(1) strips it: "plan.pdf" gives "pdf",
        // and the filter becomes "*.pdf|*.pdf|" followed by the all-files entry.
        string extension = System.IO.Path.GetExtension(strName);
        if (!String.IsNullOrEmpty(extension))
          extension = extension.Substring(1);
        Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
        dlg.DefaultExt = extension; // Default file extension
        if (!String.IsNullOrEmpty(extension))
          dlg.Filter = "*." + extension + "|*." + extension + "|" + Resources.AllFileFilter;
        else
          dlg.Filter = Resources.AllFileFilter;
        dlg.RestoreDirectory = true;
        dlg.FileName = strName;

        // ShowDialog returns a nullable bool, so only an explicit true proceeds; cancelling saves
        // nothing.
        if (dlg.ShowDialog() == true)
        {
          strSavePath = dlg.FileName;
          //In the case of link type attachments, first copy the source to a cache location in case it no longer exists, then copy that to
          //the new location
          //The cache may not physically exist due to multiple computers utilzing the same temp export folder or if the temp folder has
          //been emptied
          ImageSource icon;
          if (type == JobAttachmentType.Link)
          {
            // A Link attachment's file is its Path directory joined with its Name.
            var strFullName = System.IO.Path.Combine(oneAtt.Path, strName);
            if (!System.IO.File.Exists(strFullName))
            {
              var attID = oneAtt.ID;
              // After the renewal, the matching record in the Link group gets the renewed file
              // name, a freshly loaded icon and the ID value read before the call.
              await AttachmentHelper.RenewLinkedAttachmentAsync(_job, strName, strFullName, attID);
              foreach (var attachTypes in AttachmentRecs)
              {
                if (attachTypes.Name == JobAttachmentTypeConverter.ToFullString(JobAttachmentType.Link))
                {
                  foreach (var att in attachTypes.Children)
                  {
                    if (att.Attachment == oneAtt)
                    {
                      att.Name = System.IO.Path.GetFileName(strFullName);
                      icon = SystemUtilities.LoadFileIcon(oneAtt.StorageType == JobAttachmentType.Url ? ".htm" : oneAtt.Name);
                      att.Icon = icon;
                      att.Attachment.ID = attID;
                      break;
                    }
                  }
                }
              }
            }
            // The third argument lets the copy overwrite a file already at the chosen path.
            System.IO.File.Copy(strFullName, strSavePath, true);
          }
          else
          {
            var attID = oneAtt.ID;
            // Non-link attachments are written to the chosen path by the job itself.
            await _job.ExtractAttachmentAsync(attID, strSavePath);
          }
        }
      }
      catch (Exception readEx)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(readEx.Message, Resources.AttachmentError, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }
    #endregion Open and delete and download

    #region Events
    /// <summary>
    /// Empties and hides the pane when the project closes, then drops the event subscriptions
    /// through UninitializeAsync.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs args)
    {
      AttachmentRecs.Clear();
      Hide();
      this.UninitializeAsync();
    }

    private void OnPaneChanged(PaneEventArgs args)
    {
      var pane = args.IncomingPane;
      if (pane is JobViewModel)
      {
        var jobPane = (JobViewModel)pane;
        // The search is kept only when both jobs exist and either their ID or their ID2 matches.
        // For example, a previous ID of 5 and an incoming ID of 5 give false, so the current text
        // is reapplied; a job that differs in both IDs resets it.
        var resetSearch = _job == null || jobPane.Job == null || (_job.ID != jobPane.Job.ID && _job.ID2 != jobPane.Job.ID2);
        this.LoadAttachmentsAsync(jobPane.Job, resetSearch);
      }
    }

    /// <summary>
    /// Reads the framework's current active pane instead of the event argument, and always resets
    /// the search when loading.
    /// </summary>
    private void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs obj)
    {
      var pane = FrameworkApplication.Panes.ActivePane;
      if (pane is JobViewModel)
      {
        var jobPane = (JobViewModel)pane;
        if (jobPane != null)
        {
          LoadAttachmentsAsync(jobPane.Job);
        }
      }
    }
    #endregion Events
  }
}
