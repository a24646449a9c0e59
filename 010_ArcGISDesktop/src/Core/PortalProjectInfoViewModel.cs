/*
 * Backs a dialog for creating a portal project, or saving one under a new name, with a project
 * name, a portal folder, tags, sharing choices and a usage-dependent configuration page held in a
 * child PortalProjectConfigViewModel. InitializeAsync must run first: it looks up the sharing pane
 * and module, opens a sharing session and loads the user's portal folders into the combo box list.
 * Field checks run through the IDataErrorInfo indexer, which writes message and IsError properties
 * rather than returning text, and RunCompleteValidations adds a server lookup for an existing
 * item. CreateProjectCommandExecute ensures the target folder exists, runs every validation, asks
 * about warnings and saved settings, and sets DialogResult to true on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Core.Utilities;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// The indexer required by IDataErrorInfo always returns an empty string; the view reads the
    /// ProjectName, Folder and Tags message and IsError properties set as side effects instead.
    /// </summary>
    internal class PortalProjectInfoViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constructors

        /// <summary>
        /// Creates the commands, the menu headers and the child configuration view model; the
        /// sharing pane, sharing module and folder list are filled in later by InitializeAsync.
        /// </summary>
        public PortalProjectInfoViewModel(string projectName, bool isSaveAs = false, bool isWizardActive = false)
        {
            this.ProjectName = projectName;

            _isSaveAs = isSaveAs;

            _wizardIsActive = isWizardActive;

            // The create command awaits the asynchronous execute method and asks
            // CreateProjectCommandCanExecute for its enabled state.
            _createProjectCommand = new RelayCommand(async () => await CreateProjectCommandExecute(), () => CreateProjectCommandCanExecute());
            _browseProjectLocationCommand = new RelayCommand(BrowseProjectLocationCommandExecute);
            _longRunningValidationCommand = new RelayCommand(LongRunningValidationCommandExecute, LongRunningValidationCommandCanExecute);
            _resetCommand = new RelayCommand(ResetCommandExecute, ResetCommandCanExecute);

            // Every add, remove or replace in the tag collection re-runs the tag-count check.
            NewTags.CollectionChanged += NewTags_CollectionChanged;

            PrimaryMenuList.Add(new PanelHeader() { Text = Properties.Resources.CreateANewProjectDlg_General, ID = "General" });
            PrimaryMenuList.Add(new PanelHeader() { Text = Properties.Resources.CreateANewProjectDlg_Configuration, ID = "Configuration" });

            // The configuration view model must exist before SelectedUsage is assigned below,
            // because that setter calls UpdateDescriptions on it.
            _portalProjectConfigViewModel = new PortalProjectConfigViewModel(this);

            SelectedUsage = PortalProjectUsageEnum.UseOnOneComputer;
        }

        /// <summary>
        /// Adds a folder ID that InitializeAsync looks up in the loaded folder list and preselects
        /// once the list is available.
        /// </summary>
        public PortalProjectInfoViewModel(string projectName, string initialPortalFolderID, bool isSaveAs = false, bool isWizardActive = false) : this(projectName, isSaveAs, isWizardActive)
        {
            _initialPortalFolderId = initialPortalFolderID;
        }

        #endregion Constructors

        #region Fields

        private bool? _dialogResult;
        private string _projectName;
        private string _summary;
        private bool _shareWithEveryone;
        private bool _shareWithMyOrganization;
        private ObservableCollection<AutoCompleteComboBox.FolderItem> _portalFolders;
        /// <summary>
        /// Folder name sent to the portal; an empty string stands for the user's root folder, which
        /// is what the create command checks to skip folder creation.
        /// </summary>
        private string _folder = String.Empty;
        private bool _portalFolderIsDropDownOpen;
        private ISharingPaneViewModel _sharingPaneVM;
        private ISharingModule _sharingModule;
        private ISharingUtilities _sharingUtilities;
        private RelayCommand _folderNameChangedCmd;
        private RelayCommand _folderNameSelectionChangedCmd;
        private RelayCommand _createProjectCommand;
        private RelayCommand _browseProjectLocationCommand;
        private RelayCommand _longRunningValidationCommand;
        private RelayCommand _resetCommand;
        private ObservableCollection<string> _newTags = new ObservableCollection<string>();
        private bool _isSaveAs;
        private PortalProjectConfigViewModel _portalProjectConfigViewModel;
        private string _initialOfflineLocation = String.Empty;

        private bool _isInitialized;
        private string _organizationName = String.Empty;

        /// <summary>
        /// Stays empty unless the second constructor supplies a folder ID to preselect.
        /// </summary>
        private string _initialPortalFolderId = String.Empty;

        #endregion Fields

        #region Verify Data

        private string _portalFolderDisplayName = String.Empty;
        private const string _errorState = "error";
        private const string _warningState = "warning";
        private string _folderValidationMessage = String.Empty;
        public bool PortalFoldersLoaded { get; set; }
        private string _tagsValidationMessage = String.Empty;
        private string _projectNameValidationMessage = String.Empty;
        private bool _folderValidationIsError = false;
        private bool _tagsValidationIsError = false;
        private bool _projectNameValidationIsError = false;
        private bool _isExecutingLongRunningValidation = false;

        private List<PanelHeader> _primaryMenuList = new List<PanelHeader>();
        /// <summary>
        /// Index into PortalFolders: -1 means no list entry is chosen and the name was typed, 0 is
        /// the root entry added first by GetPortalFolders, and higher values are real portal
        /// folders.
        /// </summary>
        private int _portalFolderSelectedIndex = -1;

        private PortalProjectUsageEnum _selectedUsage;

        private bool _wizardIsActive = false;
        private bool _wizardSaveChoicesAsPreferences = false;
        private bool _wizardDontShowWizardAgain = false;

        #endregion

        #region Commands

        public ICommand CreateProjectCommand => _createProjectCommand;
        public ICommand BrowseProjectLocationCommand => _browseProjectLocationCommand;
        public RelayCommand LongRunningValidationCommand => _longRunningValidationCommand;
        public RelayCommand ResetCommand => _resetCommand;

        #endregion Commands

        #region Properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set  { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set   { SetProperty(ref _projectName, value, () => ProjectName); }
        }

        public string Summary
        {
            get { return _summary; }
            set  { SetProperty(ref _summary, value, () => Summary); }
        }

        public bool ShareWithEveryone
        {
            get { return _shareWithEveryone; }
            set  { SetProperty(ref _shareWithEveryone, value, () => ShareWithEveryone); }
        }

        public bool ShareWithMyOrganization
        {
            get { return _shareWithMyOrganization; }
            set  { SetProperty(ref _shareWithMyOrganization, value, () => ShareWithMyOrganization); }
        }

        public ISharingPaneViewModel SharingPaneVM
        {
            get { return _sharingPaneVM; }
            set  { SetProperty(ref _sharingPaneVM, value, () => SharingPaneVM); }
        }

        /// <summary>
        /// The equality check skips SetProperty when the value is unchanged, so assigning the same
        /// folder raises no change notification.
        /// </summary>
        public string Folder
        {
            get { return _folder; }
            set
            {
                if (value != _folder)
                {
                    SetProperty(ref _folder, value, () => Folder);
                }
            }
        }

        public ObservableCollection<AutoCompleteComboBox.FolderItem> PortalFolders
        {
            get { return _portalFolders; }
            set  { SetProperty(ref _portalFolders, value, () => PortalFolders); }
        }

        public string FolderValidationMessage
        {
            get
            {
                return _folderValidationMessage;
            }
            set
            {
                SetProperty(ref _folderValidationMessage, value, () => FolderValidationMessage);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }

        public bool FolderValidationIsError
        {
            get
            {
                return _folderValidationIsError;
            }
            set
            {
                SetProperty(ref _folderValidationIsError, value, () => FolderValidationIsError);
                NotifyPropertyChanged(() => HasGeneralValidationErrors);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }


        /// <summary>
        /// Text shown in the folder combo box; assigning it also derives Folder and keeps the root
        /// entry's IsSelected flag in step with the choice.
        /// </summary>
        public string PortalFolderDisplayName
        {
            get { return _portalFolderDisplayName; }
            set
            {
                // If the currently selected folder has changed, clear the selected index 
                // so we don't use the previously seleceted folder name as the user located folder name
                if ((PortalFolderSelectedIndex > 0) && (PortalFolders != null) && (PortalFolders.Count() > 0) && (!PortalFolders[PortalFolderSelectedIndex].DisplayName.Equals(value)))
                {
                    // A list entry other than the root is selected but the new text differs from
                    // its name, so that entry is deselected and the index drops to -1, marking the
                    // name as typed rather than picked.
                    PortalFolders[PortalFolderSelectedIndex].IsSelected = false;
                    PortalFolderSelectedIndex = -1;
                    
                    // Re-enters this setter with the index now -1, so the guard above is false and
                    // the normal assignment path below runs once.
                    PortalFolderDisplayName = value;

                    return;
                }

                // Only reached when the text matches the selected entry, the root entry is
                // selected, or no entry is selected.
                SetProperty(ref _portalFolderDisplayName, value, () => PortalFolderDisplayName);

                // The root entry's display name maps to an empty Folder; for example, choosing the
                // first list item clears Folder, while any other text is copied into Folder as
                // typed.
                if (GetPortalRootFolderName().Equals(value))
                {
                    Folder = string.Empty;
                }
                else
                {
                    Folder = value;
                }

                // An empty Folder marks the root entry selected; a typed name with no list
                // selection clears the root entry's flag so it does not stay highlighted after the
                // drop-down closes without a pick.
                if (PortalFolders != null && PortalFolders.Count() > 0)
                {
                    if (string.IsNullOrWhiteSpace(Folder))
                    {
                        PortalFolders[0].IsSelected = true;
                    }
                    // Need to do this in case drop down is opened and then closed without
                    // selecting an item in the drop down menu
                    else if (PortalFolderSelectedIndex == -1)
                    {
                        PortalFolders[0].IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// The change is stored first, then a valid non-negative index copies that entry's
        /// DisplayName into PortalFolderDisplayName, which in turn sets Folder; -1 or an
        /// out-of-range index changes only the index.
        /// </summary>
        public int PortalFolderSelectedIndex
        {
            get { return _portalFolderSelectedIndex; }
            set
            {
                SetProperty(ref _portalFolderSelectedIndex, value, () => PortalFolderSelectedIndex);
                if (value >= 0)
                {
                    if (PortalFolders != null && PortalFolders.Count() > value)
                    {
                        PortalFolderDisplayName = PortalFolders[value].DisplayName;
                    }
                }
            }
        }

        public bool PortalFolderIsDropDownOpen
        {
            get { return _portalFolderIsDropDownOpen; }
            set
            {
                SetProperty(ref _portalFolderIsDropDownOpen, value, () => PortalFolderIsDropDownOpen);
            }
        }

        /// <summary>
        /// True only while BrowseProjectLocationCommandExecute or CreateNewFolderEntry is assigning
        /// PortalFolderDisplayName, so code reacting to that property can tell a programmatic name
        /// from typing.
        /// </summary>
        public bool SettingNewFolderPortalFolderDisplayName { get; private set; }
        public bool SettingNewFolderServerFolderDisplayName { get; private set; }

        public ICommand FolderNameChangedCmd
        {
            get
            {
                // The command is created on first access and reused afterwards; it tidies a typed
                // folder name through UpdateOnFolderNameChanged.
                return _folderNameChangedCmd ?? (_folderNameChangedCmd = new RelayCommand(() => UpdateOnFolderNameChanged()));
            }
        }

        /// <summary>
        /// The getter recreates an empty collection if the field was set to null, so callers never
        /// receive null.
        /// </summary>
        public ObservableCollection<string> NewTags
        {
            get
            {
                if (_newTags == null)
                {
                    _newTags = new ObservableCollection<string>();
                }
                return (_newTags);
            }
            set  { SetProperty(ref _newTags, value, () => NewTags); }
        }

        public string TagsValidationMessage
        {
            get
            {
                return _tagsValidationMessage;
            }
            set
            {
                SetProperty(ref _tagsValidationMessage, value, () => TagsValidationMessage);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }

        public bool TagsValidationIsError
        {
            get
            {
                return _tagsValidationIsError;
            }
            set
            {
                SetProperty(ref _tagsValidationIsError, value, () => TagsValidationIsError);
                NotifyPropertyChanged(() => HasGeneralValidationErrors);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }

        public string ProjectNameValidationMessage
        {
            get
            {
                return _projectNameValidationMessage;
            }
            set
            {
                SetProperty(ref _projectNameValidationMessage, value, () => ProjectNameValidationMessage);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }

        public bool ProjectNameValidationIsError
        {
            get
            {
                return _projectNameValidationIsError;
            }
            set
            {
                SetProperty(ref _projectNameValidationIsError, value, () => ProjectNameValidationIsError);
                NotifyPropertyChanged(() => HasGeneralValidationErrors);
                NotifyPropertyChanged(() => HasGeneralValidationWarnings);
            }
        }

        public ICommand FolderNameSelectionChangedCmd
        {
            get
            {
                // Receives the combo box item as the command parameter and checks that item
                // against the portal's folder list.
                return _folderNameSelectionChangedCmd ?? (_folderNameSelectionChangedCmd = new RelayCommand(async p => await CheckFolderExistsOnPortal(p), () => true));
            }
        }

        public List<PanelHeader> PrimaryMenuList => _primaryMenuList;

        public PortalProjectConfigViewModel PortalProjectConfigViewModel => _portalProjectConfigViewModel;

        public string InitialOfflineLocation
        {
            get { return _initialOfflineLocation; }
            set { SetProperty(ref _initialOfflineLocation, value, () => InitialOfflineLocation); }
        }

        public bool IsSaveAs => _isSaveAs;

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        /// <summary>
        /// Changing usage refreshes the child view model's descriptions after the new value is
        /// stored, so they read the updated SelectedUsage.
        /// </summary>
        public PortalProjectUsageEnum SelectedUsage
        {
            get { return _selectedUsage; }
            set
            {
                SetProperty(ref _selectedUsage, value, () => SelectedUsage);

                _portalProjectConfigViewModel.UpdateDescriptions();
            }
        }

        public String OrganizationName
        {
            get { return _organizationName; }
            set { SetProperty(ref _organizationName, value, () => OrganizationName); }
        }


        public bool WizardIsActive
        {
            get { return _wizardIsActive; }
            set
            {
                SetProperty(ref _wizardIsActive, value, () => WizardIsActive);
            }
        }


        public bool WizardSaveChoicesAsPreferences
        {
            get { return _wizardSaveChoicesAsPreferences; }
            set
            {
                SetProperty(ref _wizardSaveChoicesAsPreferences, value, () => WizardSaveChoicesAsPreferences);
            }
        }

        public bool WizardDontShowWizardAgain
        {
            get { return _wizardDontShowWizardAgain; }
            set
            {
                SetProperty(ref _wizardDontShowWizardAgain, value, () => WizardDontShowWizardAgain);
            }
        }

        #endregion Properties

        #region IDataErrorInfo

        string IDataErrorInfo.Error => string.Empty;

        /// <summary>
        /// Each branch first clears its own message and flag and then sets them again only if the
        /// check fails, so a field that becomes valid loses its old message. Any exception inside
        /// the branches is caught, and the result is still the empty string.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                string strReturn = string.Empty;

                try
                {
                    // Util.GetProjectNameValidationError returns null when the name is acceptable;
                    // any other value becomes the message and marks the name as an error.
                    if (columnName == "ProjectName")
                    {
                        ProjectNameValidationMessage = string.Empty;
                        ProjectNameValidationIsError = false;
                        string sValidationError = Util.GetProjectNameValidationError(ProjectName, true);
                        if (sValidationError != null)
                        {
                            ProjectNameValidationMessage = sValidationError;
                            ProjectNameValidationIsError = true;
                        }
                    }
                    else if (columnName == "PortalFolderDisplayName")
                    {
                        FolderValidationMessage = string.Empty;
                        FolderValidationIsError = false;
                        // Folder, not the displayed text, is checked, so the root entry (empty
                        // Folder) goes through the same call as any typed name; the message lists
                        // the characters the sharing utilities reject.
                        if (!_sharingUtilities.IsValidFileName(Folder, false, false, true, false, false, false))
                        {
                            FolderValidationMessage = string.Format(Properties.Resources.PortalProjectInfoView_InvalidServiceFolderFormat, _sharingUtilities.GetInvalidCharsInNameForPortalProjects(_folder, false, false, false, false));
                            FolderValidationIsError = true;
                        }
                    }
                    else if (columnName == "NewTags")
                    {
                        TagsValidationMessage = string.Empty;
                        TagsValidationIsError = false;
                        // The limit is inclusive: 128 tags pass, 129 set the error.
                        if (NewTags.Count > 128)
                        {
                            TagsValidationMessage = Properties.Resources.PortalProjectInfoView_TagsExceedLimitMessage;
                            TagsValidationIsError = true;
                        }
                    }
                    else if (columnName == "SelectedUsage" || columnName == "ShareWithMyOrganization" || columnName == "SharingGroups")
                    {
                        // Usage and sharing changes run the child's quick checks for the selected
                        // usage before the sharing hint is recomputed.
                        _portalProjectConfigViewModel.RunShortRunningValidationsForSelectedUsage();

                        _portalProjectConfigViewModel.SharingValidationMessage = string.Empty;
                        _portalProjectConfigViewModel.SharingValidationIsError = false;
                        // The sharing hint is only produced after InitializeAsync has finished,
                        // when the sharing pane and its groups have been loaded.
                        if (_isInitialized)
                        {
                            if (SelectedUsage == PortalProjectUsageEnum.CreateForSomeoneElse || SelectedUsage == PortalProjectUsageEnum.UsedByManyPeople)
                            {
                                if (! ShareWithMyOrganization)
                                {
                                    // A null sharing pane gives a null count, which does not equal
                                    // 0, so no hint is shown in that case.
                                    if (SharingPaneVM?.SelectedGroupIDs.Count == 0)
                                    {
                                        _portalProjectConfigViewModel.SharingValidationMessage = Properties.Resources
                                            .PortalProjectInfoView_SharingValidationMessage_ShouldShare;
                                        // The sharing message stays a warning: its IsError flag is
                                        // kept false, so it does not block creation on its own.
                                        _portalProjectConfigViewModel.SharingValidationIsError = false;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }

                // Always the empty string assigned at the top, whatever the branches found.
                return strReturn;
            }
        }

        /// <summary>
        /// True when any field has a non-empty message whose IsError flag is false. For example, a
        /// project-name message with ProjectNameValidationIsError false counts as a warning, while
        /// the same message with the flag true counts only as an error.
        /// </summary>
        public bool HasGeneralValidationWarnings
        {
            get
            {
                return ! (string.IsNullOrEmpty(ProjectNameValidationMessage) || ProjectNameValidationIsError)
                    || ! (string.IsNullOrEmpty(FolderValidationMessage) || FolderValidationIsError)
                    || ! (string.IsNullOrEmpty(TagsValidationMessage) || TagsValidationIsError);
            }
        }

        /// <summary>
        /// Only the three general fields are included; the child view model reports its own errors
        /// through HasProjectCreationModeValidationErrors.
        /// </summary>
        public bool HasGeneralValidationErrors
        {
            get
            {
                return ProjectNameValidationIsError || FolderValidationIsError || TagsValidationIsError;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The steps run in order: sharing pane and module lookup, sharing utilities, organization
        /// name, sharing session, portal connections, privileges and groups, then the folder list.
        /// Any exception is caught and the remaining steps are skipped.
        /// </summary>
        internal async Task InitializeAsync()
        {
            try
            {
                // Both lookups use ID strings; the as casts give null when the found object is not
                // of the expected interface.
                SharingPaneVM = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as ISharingPaneViewModel;

                _sharingModule = FrameworkApplication.FindModule("esri_sharing") as ISharingModule;
                _sharingUtilities = _sharingModule.GetSharingUtilities();

                OrganizationName = PortalManager.Current.ActivePortalItem.SignedOnOrganizationName;

                // The session is created before privileges, groups and folders are requested from
                // the sharing pane and module.
                await _sharingModule.CreateSharingSessionAsync(true);
                if (!FrameworkApplication.TestMode)
                {
                    await _sharingModule.UpdatePortalConnectionsAsync();
                }

                // Group items must be loaded before the sharing hint in the indexer can count
                // SelectedGroupIDs.
                await SharingPaneVM.UpdatePrivilegeAsync(-1);
                await SharingPaneVM.UpdateGroupItemsAsync(-1);

                await GetPortalFolders();

                if (!string.IsNullOrEmpty(_initialPortalFolderId) && (PortalFolders != null))
                {
                    // SingleOrDefault returns null when no folder has the ID, leaving the default
                    // selection from GetPortalFolders; it throws if two folders share the ID,
                    // which the catch below absorbs.
                    AutoCompleteComboBox.FolderItem selectedFolder = PortalFolders.SingleOrDefault(f => (f.ID == _initialPortalFolderId));
                    if (selectedFolder != null)
                    {
                        PortalFolderDisplayName = selectedFolder.DisplayName;

                        selectedFolder.IsSelected = true;

                        PortalFolderIsDropDownOpen = false;
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Set even when a step above threw, so the sharing hint in the indexer is enabled
                // after any attempt to initialize.
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Passes straight through to the sharing module; InitializeAsync must have run first,
        /// because it assigns _sharingModule.
        /// </summary>
        public void ResetSharingSession()
        {
            _sharingModule.SetCachedSharingSessionToActive();
        }

        #region Commands

        /// <summary>
        /// The target folder is checked, and created if missing, before any validation runs, so
        /// validation sees a folder list that includes the new folder. DialogResult becomes true
        /// only when validation shows no errors and the user accepts any prompts.
        /// </summary>
        internal async Task CreateProjectCommandExecute()
        {
            // An empty Folder means the root folder, which always exists, so no server check or
            // folder creation is done.
            bool isRootLocation = string.IsNullOrEmpty(Folder);

            bool folderExists = false;
            if (!isRootLocation)
            {
                // This still needs to be checked, even when the Folder location is selected from the browse UI
                folderExists = await _sharingModule.DoesServerItemExistAsync(Folder, string.Empty, string.Empty, 1, string.Empty, string.Empty, string.Empty, string.Empty);
                if (!folderExists)
                { 
                    string folderID = null;

                    // Folder creation runs on a background task; an empty or null returned ID is
                    // taken as failure, and on success the folder list is reloaded so the new
                    // folder appears.
                    await BackgroundTask.Run(() => { folderID = CoreModule.AGOBrowseService.CreateFolder(null, Folder); }, BackgroundProgressor.None);
                    folderExists = !string.IsNullOrEmpty(folderID);
                    if (folderExists)
                    {
                        await GetPortalFolders();
                    }
                }
            }

            // Stops here with an error box when a named folder neither existed nor could be
            // created; validations are not run.
            if (!isRootLocation && !folderExists)
            {
                DialogManager.ShowMessageBox(Properties.Resources.PortalProjectInfoView_PortalFolderCannotBeCreated,
                    Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // Runs every check, including the server lookup for an existing item with the same
                // name, before the error flags below are read.
                await RunCompleteValidations();

                // Errors from either this view model or the configuration view model keep the
                // dialog open without a prompt.
                if (!(HasGeneralValidationErrors || _portalProjectConfigViewModel.HasProjectCreationModeValidationErrors))
                {
                    bool warningsExist = HasGeneralValidationWarnings || _portalProjectConfigViewModel.HasProjectCreationModeValidationWarnings;
                    bool userClickedOK = true;

                    // With warnings present, outside the wizard the user is asked whether to
                    // continue and answering No cancels; in the wizard warnings never prompt.
                    if (warningsExist && !WizardIsActive)
                    {
                        if (DialogManager.ShowMessageBox(Properties.Resources
                                .PortalProjectInfoView_WarningsExistOnSaveMessage, Properties.Resources
                                .PortalProjectInfoView_WarningsExistOnSaveCaption, MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            userClickedOK = false;
                        }
                    }

                    if (userClickedOK)
                    {
                        // Offers to store the paths as defaults only outside the wizard, when
                        // every path setting is empty and all three are unlocked; answering Yes
                        // writes the three paths to user settings.
                        if (_portalProjectConfigViewModel.AllConfigPathSettingsAreEmpty
                            && _portalProjectConfigViewModel.HomeFolderIsUnlocked
                            && _portalProjectConfigViewModel.GeodatabaseIsUnlocked
                            && _portalProjectConfigViewModel.ToolboxIsUnlocked
                            && !WizardIsActive
                        )
                        {
                            if (DialogManager.ShowMessageBox(Properties.Resources.PortalProjectInfoView_SaveSettingsMessage,
                                    Properties.Resources.PortalProjectInfoView_SaveSettingsCaption, MessageBoxButton.YesNo,
                                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                Properties.Settings.Default.PortalProjectHomeFolderCustomPath = _portalProjectConfigViewModel.HomeFolder;
                                Properties.Settings.Default.PortalProjectGeodatabaseCustomPath = _portalProjectConfigViewModel.Geodatabase;
                                Properties.Settings.Default.PortalProjectToolboxCustomPath = _portalProjectConfigViewModel.Toolbox;
                                Properties.Settings.Default.Save();
                            }
                        }

                        // Inside the wizard the two checkbox choices are applied without a prompt,
                        // and each one saves the settings separately.
                        if (WizardIsActive)
                        {
                            if (WizardSaveChoicesAsPreferences)
                            {
                                // Explicitly save location choices when running from the wizard
                                Properties.Settings.Default.PortalProjectHomeFolderCustomPath = _portalProjectConfigViewModel.HomeFolder;
                                Properties.Settings.Default.PortalProjectGeodatabaseCustomPath = _portalProjectConfigViewModel.Geodatabase;
                                Properties.Settings.Default.PortalProjectToolboxCustomPath = _portalProjectConfigViewModel.Toolbox;
                                Properties.Settings.Default.Save();
                            }

                            if (WizardDontShowWizardAgain)
                            {
                                Properties.Settings.Default.HideNewPortalProjectWizard = true;
                                Properties.Settings.Default.Save();
                            }
                        }

                        // Reached only when there are no errors and neither prompt was refused.
                        DialogResult = true;
                    }
                }
            }
        }

        /// <summary>
        /// Disables creation while any general field is in error, the configuration view model is
        /// invalid, or RunCompleteValidations is still running.
        /// </summary>
        private bool CreateProjectCommandCanExecute()
        {
            bool canExecute = true;

            // Add some base validation to the folder and tags, as it is not done while typing anymore
            if (TagsValidationIsError || FolderValidationIsError || ProjectNameValidationIsError || (! _portalProjectConfigViewModel.IsValid) || _isExecutingLongRunningValidation)
            {
                canExecute = false;
            }

            return canExecute;
        }

        private bool LongRunningValidationCommandCanExecute()
        {
            return true;
        }

        private async void LongRunningValidationCommandExecute()
        {
            await RunCompleteValidations();
        }

        /// <summary>
        /// Re-entrant calls return at once while a run is in progress; the flag is reset in
        /// finally, so an exception does not leave creation disabled.
        /// </summary>
        private async Task RunCompleteValidations()
        {
            if (_isExecutingLongRunningValidation)
            {
                return;
            }

            try
            {
                _isExecutingLongRunningValidation = true;

                // Clears the three general messages first so results from an earlier run do not
                // remain.
                ClearAllErrorsAndWarnings();

                // Sends each name through the IDataErrorInfo indexer; "SharingGroups" is not a
                // property here but selects the sharing branch of the indexer.
                ValidateValue(nameof(PortalFolderDisplayName));
                ValidateValue(nameof(NewTags));
                ValidateValue("SharingGroups");

                ValidateValue(nameof(ProjectName));
                // The server lookup is skipped when the name already failed the local check, so an
                // invalid name is never sent to the portal.
                if (!ProjectNameValidationIsError)
                {
                    using (ProgressorSource progSource = new ProgressorSource(Properties.Resources.PortalProjectInfoView_ValidationProgessDialogText, false))
                    {
                        // Check if item exists
                        bool itemExists = false;
                        // The lookup runs on the queued task with a progress dialog and searches
                        // the chosen Folder for an item named ProjectName.
                        await QueuedTask.Run(async () =>
                        {
                            itemExists = await _sharingModule.DoesServerItemExistAsync(ProjectName, string.Empty, Folder, 134217728, string.Empty, string.Empty, string.Empty, string.Empty);
                        }, progSource.Progressor);

                        // An existing item with that name is treated as an error, which blocks
                        // creation.
                        if (itemExists)
                        {
                            ProjectNameValidationMessage = Properties.Resources.EntProjectNameExistsDlg_Message;
                            ProjectNameValidationIsError = true;
                        }
                    }
                }
                
                // The configuration view model's own long checks run last and inside the same
                // guard.
                await _portalProjectConfigViewModel.LongRunningValidationsExecute();
            }
            finally
            {
                // Reset in finally so the next validation run and CreateProjectCommandCanExecute
                // are not blocked after a failure.
                _isExecutingLongRunningValidation = false;
            }
        }

        private void ClearAllErrorsAndWarnings()
        {
            ProjectNameValidationMessage = string.Empty;
            ProjectNameValidationIsError = false;

            FolderValidationMessage = string.Empty;
            FolderValidationIsError = false;

            TagsValidationMessage = string.Empty;
            TagsValidationIsError = false;
        }

        private bool ResetCommandCanExecute()
        {
            return true;
        }
        
        /// <summary>
        /// Restores the three configuration paths from the stored custom paths; a null or empty
        /// stored path becomes string.Empty, never null.
        /// </summary>
        private void ResetCommandExecute()
        {
            if (! String.IsNullOrEmpty(ProjectUtil.PortalProjectHomeFolderCustomPath))
            {
                _portalProjectConfigViewModel.HomeFolder = ProjectUtil.PortalProjectHomeFolderCustomPath;
            }
            else
            {
                _portalProjectConfigViewModel.HomeFolder = string.Empty;
            }

            if (! String.IsNullOrEmpty(ProjectUtil.PortalProjectGeodatabaseCustomPath))
            {
                _portalProjectConfigViewModel.Geodatabase = ProjectUtil.PortalProjectGeodatabaseCustomPath;
            }
            else
            {
                _portalProjectConfigViewModel.Geodatabase = string.Empty;
            }

            if (! String.IsNullOrEmpty(ProjectUtil.PortalProjectToolboxCustomPath))
            {
                _portalProjectConfigViewModel.Toolbox = ProjectUtil.PortalProjectToolboxCustomPath;
            }
            else
            {
                _portalProjectConfigViewModel.Toolbox = string.Empty;
            }
            
        }

        /// <summary>
        /// Runs for every change to the collection, so adding the 129th tag shows the limit message
        /// at once.
        /// </summary>
        private void NewTags_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ValidateValue(nameof(NewTags));
        }

        /// <summary>
        /// Opens a browse dialog limited to the user's online content and portal folders; when a
        /// folder is picked it becomes the displayed folder, and the list is reloaded first if that
        /// folder is not in it yet.
        /// </summary>
        private async void BrowseProjectLocationCommandExecute()
        {
            // Excluding the computer place and including only online user content keeps local
            // folders out of the dialog.
            BrowseProjectFilter portalFoldersOnlyFilter = new BrowseProjectFilter
            {
                Excludes = { "esri_browsePlaces_Computer" },
                Includes = { "esri_browsePlaces_Online_UserContent" },
            };

            portalFoldersOnlyFilter.AddCanBeTypeId("portal_folder");
            portalFoldersOnlyFilter.AddCanBeTypeId("esri_browsePlaces_Online_UserContent");

            BrowseEnvironment env = new BrowseEnvironment(portalFoldersOnlyFilter);
            env.IsSaveMode = false;
            env.Title = Properties.Resources.Backstage_FolderBrowserDlgDescription;
            env.InitialLocation = "esri_browsePlaces_Online_UserContent";

            bool? dlgRet = BrowseDialog.ShowDialog(env);
            if (dlgRet.HasValue && dlgRet.Value)
            {
                Item prjItem = env.SelectedItems.FirstOrDefault();
                if (prjItem != null)
                {
                    // A reload is needed when the chosen folder's title is missing from the list,
                    // for example when the folder was created in the browse dialog.
                    if (PortalFolders == null || !PortalFolders.Any(f => f.DisplayName == prjItem.Title))
                    {
                        await GetPortalFolders();
                    }

                    // The flag is raised only around this one assignment.
                    SettingNewFolderPortalFolderDisplayName = true;
                    PortalFolderDisplayName = prjItem.Title;
                    SettingNewFolderPortalFolderDisplayName = false;
                }
            }
        }

        #endregion Commands

        #region Folder

        /// <summary>
        /// Builds the root entry's text as the signed-in user name followed by a resource label in
        /// parentheses; the same string is compared in the PortalFolderDisplayName setter to map
        /// the root entry to an empty Folder.
        /// </summary>
        internal string GetPortalRootFolderName()
        {
            return PortalManager.Current.ActivePortalItem.SignedInUser + " (" + Properties.Resources.PortalFolderRoot + ")";
        }

        /// <summary>
        /// Rebuilds the folder list from the server with the root entry first, then restores the
        /// previous selection if it is still present, or selects the root when nothing was chosen
        /// before.
        /// </summary>
        internal async Task GetPortalFolders()
        {
            string previouslySelectedFolder = PortalFolderDisplayName;
            // When not signed in, the list, PortalFoldersLoaded and the selection are left as they
            // were.
            if (!SharingPaneVM.IsSignedIn) return;

            // The backing field is assigned directly so that one notification after the list is
            // filled updates the view.
            _portalFolders = new ObservableCollection<AutoCompleteComboBox.FolderItem>() {new AutoCompleteComboBox.FolderItem(GetPortalRootFolderName(), true, false, true)};
            object objValue = null;
            try
            {
                // A failed request leaves objValue null, and the list then holds only the root
                // entry.
                objValue = await _sharingModule.GetServerValueAsync(0, "-1", "foldersAndIDs", "userContent", false, null);
            }
            catch (Exception)
            {

            }

            // The reply is split on '<' into entries and each entry on '>', for example
            // "Maps>id1>" becomes "Maps", "id1" and an empty third part.
            if (objValue != null && objValue is string)
            {
                string[] folders = (objValue as string).Split('<');
                foreach (string folder in folders)
                {
                    string[] folderIDPairs = folder.Split('>');
                    // Entries with fewer than three parts, or with an empty first part, are
                    // skipped; the first two parts go to the FolderItem constructor.
                    if (folderIDPairs.Count() > 2 && !string.IsNullOrEmpty(folderIDPairs[0]))
                    {
                        _portalFolders.Add(new AutoCompleteComboBox.FolderItem(folderIDPairs[0], folderIDPairs[1], false, false, false));
                    }
                }
            }

            // Set after parsing even when the request failed, so it marks that a load was
            // attempted.
            PortalFoldersLoaded = true;
            NotifyPropertyChanged(() => PortalFolders);

            // A previous name is restored only if exactly one folder has it, because Single throws
            // on none or several and the catch leaves the display name unchanged.
            if (!string.IsNullOrWhiteSpace(previouslySelectedFolder))
            {
                // Only set the folder if it still exists in the current Portal or else leave it blank
                try
                {
                    PortalFolders.Single(folder => folder.DisplayName == previouslySelectedFolder);
                    PortalFolderDisplayName = previouslySelectedFolder;
                }
                catch
                {
                }
            }
            else if(PortalFolders.Count > 0)
            {
                // With no previous name the root entry is chosen, which sets Folder to empty
                // through the display-name setter.
                PortalFolderDisplayName = PortalFolders[0].DisplayName;
            }

            // The drop-down is closed after every reload that gets past the sign-in check.
            PortalFolderIsDropDownOpen = false;
        }

        /// <summary>
        /// Acts only while the drop-down is open; when the typed text is blank or equals an
        /// existing folder's name, it is replaced by a generated name that no folder in the list
        /// uses.
        /// </summary>
        internal void CreateNewFolderEntry(object p)
        {
            if (PortalFolderIsDropDownOpen)
            {
                SettingNewFolderPortalFolderDisplayName = false;
                // The variable named notFound starts true for blank text and is also set true when
                // an existing folder matches.
                bool notFound = string.IsNullOrWhiteSpace(PortalFolderDisplayName);
                if (!notFound)
                {
                    foreach (AutoCompleteComboBox.FolderItem folderItem in PortalFolders)
                    {
                        if (folderItem.DisplayName.Equals(PortalFolderDisplayName))
                        {
                            notFound = true;
                            break;
                        }
                    }
                }
                // The flag is raised only for the duration of the assignment, as in
                // BrowseProjectLocationCommandExecute.
                if (notFound)
                {
                    SettingNewFolderPortalFolderDisplayName = true;
                    PortalFolderDisplayName = GetNewPortalFolderName();
                    SettingNewFolderPortalFolderDisplayName = false;
                }
            }
        }
        
        /// <summary>
        /// Starts with the plain resource name and tries the numbered format with 1, 2, 3 and so on
        /// until no folder matches, ignoring case; for example, if the plain name and number 1 are
        /// taken, number 2 is returned.
        /// </summary>
        private string GetNewPortalFolderName()
        {
            string folderName = Properties.Resources.NewFolder;
            // An empty or missing list gives an empty name, so no generated name is proposed
            // before folders are loaded.
            if (PortalFolders == null || PortalFolders.Count() == 0)
            {
                return string.Empty;
            }

            int index = 1;
            // Each pass scans the whole list again with the candidate name.
            while (PortalFolders.Where(x => folderName.Equals(x.DisplayName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
            {
                folderName = string.Format(Properties.Resources.PortalProjectInfoView_NewFolderNumbered, index);
                index++;
            }

            return folderName;
        }

        /// <summary>
        /// Tidies a name the user typed: whitespace is compacted by the sharing utilities and the
        /// result is copied back into the displayed text if it changed.
        /// </summary>
        public void UpdateOnFolderNameChanged()
        {
            if (!string.IsNullOrEmpty(Folder))
            {
                // Names picked from the list (index 0 or higher) are left untouched.
                if (PortalFolderSelectedIndex == -1)
                {
                    // Assigning the compacted value to Folder raises a change only if compaction
                    // altered it.
                    Folder = _sharingUtilities.CompactWhitespaces(Folder, false);
                    if (!Folder.Equals(PortalFolderDisplayName))
                    {
                        PortalFolderDisplayName = Folder;
                        if (PortalFolderIsDropDownOpen)
                        {
                            PortalFolderIsDropDownOpen = false;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// When a list entry other than the root is picked, asks the portal whether that folder
        /// exists; if it does not and the user declines to keep it, the entry is removed and the
        /// root is selected.
        /// </summary>
        private async Task CheckFolderExistsOnPortal(object p)
        {
            if (FrameworkApplication.TestMode) return;

            // Nothing is done when the list holds only the root entry.
            if (PortalFolders != null && PortalFolders.Count() > 1)
            {
                foreach (AutoCompleteComboBox.FolderItem folderItem in PortalFolders)
                {
                    folderItem.IsSelected = false;
                }
                
                // All IsSelected flags are cleared first, even when the parameter is not a folder
                // item and the method returns.
                AutoCompleteComboBox.FolderItem folder = p as AutoCompleteComboBox.FolderItem;
                if (folder == null)
                {
                    return;
                }

                // For the root entry (index 0), or for a typed name with a blank display text, the
                // root is marked selected and no server call is made.
                if (PortalFolderSelectedIndex <= 0)
                {
                    // With index -1 and non-blank text, nothing is marked, since a typed name
                    // matches no entry.
                    if (PortalFolderSelectedIndex != -1 || string.IsNullOrWhiteSpace(PortalFolderDisplayName))
                    {
                        PortalFolders[0].IsSelected = true;
                    }
                    return;
                }

                string selectedPortalFolder = folder.DisplayName;

                string[] portalFolders = null;
                try
                {
                    // The current project's ID is passed when a project is open, otherwise 0.
                    int projID = Project.Current != null ? Project.Current.GetID() : 0;
                    portalFolders = await _sharingModule.GetPortalFoldersAsync(projID, Progressor.None, -1);

                    if (portalFolders != null)
                    {
                        foreach (string portalFolder in portalFolders)
                        {
                            // A matching name returns at once, and the finally block still marks
                            // the current entry selected.
                            if (portalFolder.Equals(selectedPortalFolder))
                            {
                                return;
                            }
                        }
                    }

                    if (PortalFolderSelectedIndex > 0 && !string.IsNullOrWhiteSpace(PortalFolderDisplayName))
                    {

                        // Answering Yes keeps the entry; CreateProjectCommandExecute later creates
                        // a folder that does not exist on the server.
                        if (DialogManager.ShowMessageBox(string.Format(Properties.Resources.PortalProjectInfoView_FolderDoesNotExistPortal, selectedPortalFolder),
                                Properties.Resources.PortalProjectInfoView_FolderDoesNotExist, MessageBoxButton.YesNo,
                                MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            // Any other answer removes the entry, after checking that the index
                            // still points at an item.
                            if (PortalFolders.ElementAtOrDefault(PortalFolderSelectedIndex) != null)
                            {
                                PortalFolders.RemoveAt(PortalFolderSelectedIndex);
                            }

                            // Index 0 copies the root entry's name into the display text, which
                            // also empties Folder.
                            PortalFolderSelectedIndex = 0;
                        }
                    }
                }
                catch
                {
                    return;
                }
                finally
                {
                    // Runs after every path through the try block, including its early returns and
                    // caught exceptions, so the chosen entry ends up highlighted.
                    if ((PortalFolderSelectedIndex != -1) && (PortalFolders.ElementAtOrDefault(PortalFolderSelectedIndex) != null))
                    {
                        PortalFolders[PortalFolderSelectedIndex].IsSelected = true;
                    }
                }
            }
        }

        #endregion Folder


        /// <summary>
        /// Runs the IDataErrorInfo indexer for one property name for its side effects on the
        /// message and IsError properties; the returned string is always empty.
        /// </summary>
        public string ValidateValue(string valueName)
        {
            return ((IDataErrorInfo)this)[valueName];
        }

        #endregion Methods
    }
}
