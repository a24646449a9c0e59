/*
 * Backs a dialog that gathers reconcile and post options and turns them into geoprocessing
 * parameter strings. The constructor stores the versions and the user details and picks the
 * available modes, with only the all-versions mode for branch versioning. InitializeAsync must run
 * next: it resets the check marks, builds the target list, selects the first target, fills
 * EditVersions from that target's descendants, and only then wires the change handlers. After
 * that, changing the target or the mode rebuilds or clears the edit-version check marks and
 * refreshes ParametersValid. Setting DialogResult detaches the per-version handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Mapping.TOC.Categories;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  internal class ReconcileVersionsDialogViewModel : ViewModelBase
  {
    #region Private Variables

    private bool? _dialogResult;
    private ObservableCollection<string> _reconcileModes;
    /// <summary>
    /// Every version passed to the constructor. It is enumerated again to clear check marks and to
    /// attach and detach the per-version handlers.
    /// </summary>
    private IEnumerable<VersionViewModel> _allVersions;
    private ObservableCollection<VersionViewModel> _targetVersions;
    private ObservableCollection<VersionViewModel> _editVersions;
    private string _selectedReconcileMode;
    private string _logFileLocation;
    private VersionViewModel _selectedTargetVersion;
    private bool _acquireLocks;
    private bool _abortIfConflicts;
    private bool _post;
    private bool _proceedOnUnreviewedConflicts;
    private bool _delete;
    /// <summary>
    /// True while OnSelectAll or OnClear change many check marks, so OnVersionPropertyChanged skips
    /// one ParametersValid notice per version; each of those methods sends a single notice at the
    /// end.
    /// </summary>
    private bool _busy;
    private bool _versionSelectionEnabled;
    private bool? _definedByObject;
    private bool? _favorTarget;
    private bool _canDefineByAttribute;
    private bool _isFeatureService;
    private bool _isBranchVersioned;

    /// <summary>
    /// For branch versioning, this admin flag and _connectedWorkspaceUser decide which versions
    /// PopulateEditVersions offers as edit versions.
    /// </summary>
    private bool _connectedWorkspaceUserisAdmin;
    /// <summary>
    /// The sole target version when the workspace is branch versioned.
    /// </summary>
    private VersionViewModel _defaultVersion;
    private string _connectedWorkspaceUser;
    #endregion Private Variables

    #region Public Properties

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public ObservableCollection<String> ReconcileModes
    {
      get { return _reconcileModes; }
    }

    public ObservableCollection<VersionViewModel> TargetVersions
    {
      get { return _targetVersions; }
      private set { SetProperty(ref _targetVersions, value, () => TargetVersions); }
    }

    public ObservableCollection<VersionViewModel> EditVersions
    {
      get { return _editVersions; }
      private set { SetProperty(ref _editVersions, value, () => EditVersions); }
    }

    public string SelectedReconcileMode
    {
      get { return _selectedReconcileMode; }
      set { SetProperty(ref _selectedReconcileMode, value, () => SelectedReconcileMode); }
    }

    public string LogFileLocation
    {
      get { return _logFileLocation; }
      set { SetProperty(ref _logFileLocation, value, () => LogFileLocation); }
    }

    public string EditVersionCount
    {
      // Computed, so it is re-notified by hand after each rebuild of EditVersions; three edit
      // versions give "(3)".
      get { return EditVersions != null ? string.Format("({0})", EditVersions.Count) : null; }
    }

    public VersionViewModel SelectedTargetVersion
    {
      get { return _selectedTargetVersion; }
      set { SetProperty(ref _selectedTargetVersion, value, () => SelectedTargetVersion); }
    }

    public bool AcquireLocks
    {
      get { return _acquireLocks; }
      set { SetProperty(ref _acquireLocks, value, () => AcquireLocks); }
    }

    public bool AbortIfConflicts
    {
      get { return _abortIfConflicts; }
      set
      {
        SetProperty(ref _abortIfConflicts, value, () => AbortIfConflicts);
        // ShowConflictResolutions is computed from this flag and IsBranchVersioned, so each of
        // their setters raises its notice.
        NotifyPropertyChanged("ShowConflictResolutions");
      }
    }

    public bool ShowConflictResolutions
    {
      get { return !AbortIfConflicts && !IsBranchVersioned; }
    }

    public bool Post
    {
      get { return _post; }
      set 
      { 
        SetProperty(ref _post, value, () => Post);

        // Posting on a non-branch-versioned workspace switches AcquireLocks on, and turning Post
        // off switches it off. Delete is cleared as well, because deleting only applies when
        // posting.
        AcquireLocks = Post && !IsBranchVersioned;

        if (!Post)
          Delete = false;
      }
    }

    public bool ProceedOnUnreviewedConflicts
    {
      get { return _proceedOnUnreviewedConflicts; }
      set { SetProperty(ref _proceedOnUnreviewedConflicts, value, () => ProceedOnUnreviewedConflicts); }
    }

    public bool IsBranchVersioned
    {
      get { return _isBranchVersioned; }
      set
      {
        SetProperty(ref _isBranchVersioned, value, () => IsBranchVersioned);
        NotifyPropertyChanged("ShowConflictResolutions");
      }
    }

    public bool Delete
    {
      get { return _delete; }
      set { SetProperty(ref _delete, value, () => Delete); }
    }

    public bool VersionSelectionEnabled
    {
      get { return _versionSelectionEnabled; }
      set { SetProperty(ref _versionSelectionEnabled, value, () => VersionSelectionEnabled); }
    }

    public bool ParametersValid
    {
      get
      {
        // The comparison is against the resource text of the mode, not its index. In blocking mode
        // no edit version has to be picked; in any other mode at least one edit version must be
        // ticked.
        if (!String.Equals(SelectedReconcileMode, DesignViewRes.ReconcileDlgReconcileBlockingVersions))
          return EditVersions.Any(v => v.IsSelectedForReconcile);
        return true;
      }
    }

    public bool? DefinedByObject
    {
      get { return _definedByObject; }
      set { SetProperty(ref _definedByObject, value, () => DefinedByObject); }
    }

    public bool? FavorTarget
    {
      get { return _favorTarget; }
      set { SetProperty(ref _favorTarget, value, () => FavorTarget); }
    }

    public bool CanDefineByAttribute
    {
      get { return _canDefineByAttribute; }
      set { SetProperty(ref _canDefineByAttribute, value, () => CanDefineByAttribute); }
    }

    public bool IsFeatureService
    {
      get { return _isFeatureService; }
      set { SetProperty(ref _isFeatureService, value, () => IsFeatureService); }
    }


    #region GP Parameter Values

    public string ReconcileModeGPValue
    {
      // Any mode other than the all-versions text, including null, maps to BLOCKING_VERSIONS.
      get { return String.Equals(SelectedReconcileMode, DesignViewRes.ReconcileDlgReconcileAllVersions) ? "ALL_VERSIONS" : "BLOCKING_VERSIONS"; }
    }

    public string AcquireLocksGPValue
    {
      get { return AcquireLocks ? "LOCK_ACQUIRED" : "NO_LOCK_ACQUIRED"; }
    }

    public string AbortIfConflictsGPValue
    {
      get { return AbortIfConflicts ? "ABORT_CONFLICTS" : "NO_ABORT" ; }
    }

    public string ProceedOnUnreviewedConflictsGPValue
    {
      get { return ProceedOnUnreviewedConflicts ? "PROCEED" : "NOT_PROCEED"; }
    }

    public string ConflictDefinitionGPValue
    {
      // Both null and false give BY_ATTRIBUTE.
      get { return DefinedByObject == true ? "BY_OBJECT" : "BY_ATTRIBUTE"; }
    }

    public string ConflictResolutionGPValue
    {
      get
      {
        // When the reconcile aborts on conflicts, the resolution parameter is left empty.
        if (AbortIfConflicts) 
          return string.Empty;
        
        return FavorTarget == true ? "FAVOR_TARGET_VERSION" : "FAVOR_EDIT_VERSION"; 
      }
    }

    public string PostGPValue
    {
      get { return Post ? "POST" : "NO_POST"; }
    }

    public string DeleteVersionGPValue
    {
      get
      {
        // The delete choice only applies when posting, so it is empty otherwise.
        if (!Post)
          return String.Empty;

        return Delete ? "DELETE_VERSION" : "KEEP_VERSION";
      }
    }

    #endregion // GP Parameter Values

    #endregion // Public Properties

    #region Constructor

    public ReconcileVersionsDialogViewModel(IEnumerable<VersionViewModel> versions, VersionViewModel defaultVersion, bool isBranchVersioned, string connectedUser, bool isConnectedUserAdmin, bool isFeatureService = false)
    {
      // Set through the property first, because the Post setter and ShowConflictResolutions read
      // it.
      IsBranchVersioned = isBranchVersioned;
      _defaultVersion = defaultVersion;

      _connectedWorkspaceUser = connectedUser;
      _connectedWorkspaceUserisAdmin = isConnectedUserAdmin;

      // Written to the field directly, so no change notice is raised for IsFeatureService here.
      _isFeatureService = isFeatureService;

      //
      // In a feature service, don't allow users to select Define by Attribute mode.
      //
      CanDefineByAttribute = !isFeatureService;

      //
      // Note: We only have reconcile all for branch versioned.
      //
      _reconcileModes = !isBranchVersioned
                          ? new ObservableCollection<string>
                              {
                                DesignViewRes.ReconcileDlgReconcileAllVersions, 
                                DesignViewRes.ReconcileDlgReconcileBlockingVersions
                              }
                          : new ObservableCollection<string>
                              {
                                DesignViewRes.ReconcileDlgReconcileAllVersions
                              };

      _allVersions = versions;

      _editVersions = new ObservableCollection<VersionViewModel>();
      // Both mode lists start with the all-versions entry, so that mode is the default.
      // OnPropertyChanged is not attached yet, so this does not trigger a rebuild.
      SelectedReconcileMode = ReconcileModes[0];
      AcquireLocks = false;

      VersionSelectionEnabled = true;
      DefinedByObject = false;
      FavorTarget = false;

      // These three were set to values their fields may already hold, so their notices are sent
      // explicitly.
      NotifyPropertyChanged("AcquireLocks");
      NotifyPropertyChanged("DefinedByObject");
      NotifyPropertyChanged("FavorTarget");
    }

    #endregion // Constructor

    #region Public Methods

    /// <summary>
    /// Must run once after construction and before the dialog is used, because this is where the
    /// targets, edit versions and change handlers are set up.
    /// </summary>
    public async Task InitializeAsync()
    {
      // Clears every check mark first. Versions that carry IsSelected are then ticked for
      // reconcile in the loop below.
      OnClear();

      if (_isFeatureService)
      {
        // The capability is queried on the first member of the active map's versionable data
        // source category. The null-conditional chain passes null when there is no active map
        // view.
        var enabled = await DesignViewUtil.GetIsCapabilitySupported(MappingModule.ActiveMapViewInternal?.Map?.ActiveVersionableDataSourceCategory?.GetMembers().FirstOrDefault(), esriServerCapability.esriSCVMSSupportsConflictDetectionByAttribute);
        CanDefineByAttribute = enabled;
        // default to define conflicts by object, if the service doesn't support by attribute.
        if (!CanDefineByAttribute)
          DefinedByObject = true;
      }
      var children = new ObservableCollection<VersionViewModel>();

      foreach (VersionViewModel version in _allVersions)
      {
        if (version.IsSelected)
          version.IsSelectedForReconcile = true;

        // Only versions with children can be targets, because edit versions are drawn from a
        // target's descendants. A version with two children joins the list, while a leaf does not.
        if (version.Children.Count == 0)
          continue;
        children.Add(version);
      }
      if (IsBranchVersioned)
      {
        // Under branch versioning the default version is the only target, and
        // ProceedOnUnreviewedConflicts is forced on.
        TargetVersions = new ObservableCollection<VersionViewModel>(){_defaultVersion};
        ProceedOnUnreviewedConflicts = true;
      }
      else
      {
        TargetVersions = children;
      }


      // With no targets, no edit versions are built and no handlers are attached.
      if (TargetVersions != null && TargetVersions.Count > 0)
      {
        SelectedTargetVersion = TargetVersions[0];
        PopulateEditVersions(SelectedTargetVersion);
        NotifyPropertyChanged("EditVersionCount");

        // Attached only after the first target is set, so setting it above did not rerun the
        // rebuild in OnPropertyChanged.
        PropertyChanged += OnPropertyChanged;

        foreach (VersionViewModel version in _allVersions)
          version.PropertyChanged += OnVersionPropertyChanged;

        NotifyPropertyChanged("ParametersValid");
      }
    }
    #endregion // Public Methods

    #region Private Methods

    /// <summary>
    /// Walks the tree depth first from the given version and adds each descendant, but not the
    /// target itself, in pre-order. Under branch versioning a version is added only if the user is
    /// an admin, the version is public, or the user owns it (case-insensitive). The walk still
    /// descends into versions that were left out, so the public children of a skipped private
    /// version are still offered.
    /// </summary>
    private void PopulateEditVersions(VersionViewModel version)
    {
      if (version == null)
        return;

      if (version != SelectedTargetVersion)
      {
        if (IsBranchVersioned)
        {
          if (_connectedWorkspaceUserisAdmin
              || version.Access == VersionAccessLevel.Public
              || version.Owner.Equals(_connectedWorkspaceUser, System.StringComparison.CurrentCultureIgnoreCase))
          {
            EditVersions.Add(version);
          }
        }
        else
        {
          EditVersions.Add(version);
        }
      }

      foreach (VersionViewModel childVersion in version.Children)
        PopulateEditVersions(childVersion);
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == Utilities.GetPropertyName(() => SelectedTargetVersion))
      {
        // Remembers the ticked edit versions, unticks them, rebuilds the list for the new target,
        // and ticks again those that are still listed. If A and B were ticked and only B is a
        // descendant of the new target, only B stays ticked.
        List<VersionViewModel> selectedVersions = EditVersions.Where(x => x.IsSelectedForReconcile).ToList();

        EditVersions.Clear();

        foreach (var version in selectedVersions)
        {
          version.IsSelectedForReconcile = false;
        }

        // A null target, as set in blocking mode, leaves EditVersions empty.
        if (SelectedTargetVersion == null)
          return;

        PopulateEditVersions(SelectedTargetVersion);

        NotifyPropertyChanged("EditVersionCount");

        foreach (var version in EditVersions.Intersect(selectedVersions))
        {
          version.IsSelectedForReconcile = true;
        }
      }

      if (e.PropertyName == Utilities.GetPropertyName(() => SelectedReconcileMode))
      {
        // Index 0 is the all-versions mode. Assigning SelectedTargetVersion here re-enters this
        // handler and rebuilds EditVersions before OnSelectAll ticks them; the target chosen is
        // the first one flagged IsDefault. In any other mode there is no target, selection is
        // disabled and every check mark is cleared.
        if (String.Equals(SelectedReconcileMode, ReconcileModes[0]))
        {
          SelectedTargetVersion = TargetVersions.FirstOrDefault(v => v.IsDefault);
          VersionSelectionEnabled = true;
          OnSelectAll();
        }
        else
        {
          SelectedTargetVersion = null;
          VersionSelectionEnabled = false;
          OnClear();
        }
      }

      // This check stops the handler from re-notifying in response to its own ParametersValid
      // notice.
      if (e.PropertyName != Utilities.GetPropertyName(() => ParametersValid))
        NotifyPropertyChanged("ParametersValid");

      // Once a result is set, the per-version handlers are removed. OnOK and OnCancel also raise
      // this notice by hand, so the removal can run twice, and removing a handler that is already
      // gone has no effect.
      if (e.PropertyName == Utilities.GetPropertyName(() => DialogResult))
      {
        foreach (var version in _allVersions)
          version.PropertyChanged -= OnVersionPropertyChanged;
      }
    }

    private void OnVersionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Skips notices during bulk changes, which send their own single notice.
      if (_busy)
        return;

      var version = sender as VersionViewModel;

      if (version == null)
        return;

      if (e.PropertyName == Utilities.GetPropertyName(() => version.IsSelectedForReconcile))
        NotifyPropertyChanged("ParametersValid");
    }

    #endregion // Private Methods

    #region Command Methods

    public void OnSelectAll()
    {
      // Ticks only the listed edit versions, while OnClear unticks every version passed to the
      // constructor.
      _busy = true;
      foreach (VersionViewModel version in EditVersions)
      {
          version.IsSelectedForReconcile = true;
      }
      _busy = false;
      NotifyPropertyChanged("ParametersValid");
    }

    public void OnClear()
    {
      _busy = true;
      foreach (VersionViewModel version in _allVersions)
      {
        version.IsSelectedForReconcile = false;
      }
      _busy = false;
      NotifyPropertyChanged("ParametersValid");
    }

    public void OnOK()
    {
      DialogResult = true;
      NotifyPropertyChanged("DialogResult");
    }

    public void OnCancel()
    {
      DialogResult = false;
      NotifyPropertyChanged("DialogResult");

      // Cancelling also drops every reconcile check mark, after the result is set.
      OnClear();
    }

    public void OnBrowseFiles()
    {
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.Filter = string.Format("All Files(*.*)|*.*");
      var result = DialogManager.ShowFileDialog(dialog, System.Windows.Application.Current.MainWindow);

      // Cancelling the file dialog leaves LogFileLocation unchanged; only the chosen path is
      // stored, and nothing is written here.
      if (result == false)
        return;

      LogFileLocation = dialog.FileName;
    }

    #endregion // Command Methods
  }
}
