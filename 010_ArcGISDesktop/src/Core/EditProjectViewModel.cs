using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The new project's name, location and folder choice (the create project dialog and the
  /// browse dialog's options), its checks, and the creation of the project from a template at
  /// that place: in a folder of the project's name when asked, with a geodatabase and a toolbox of
  /// that name beside it.
  /// </summary>
  internal class EditProjectViewModel : ViewModelBase
  {
    private const string GdbExtension = ".gdb";
    private const string TbxExtension = ".atbx";

    private string _projectName;
    private ProjectLocation _selectedProjectLocation;
    private bool _createProjectFolder;
    private bool _isEnterpriseProject;
    private bool? _dialogResult;
    private Visibility _createFolderCheckBoxVisibility = Visibility.Visible;
    private bool _createNewFolderIsEnabled = true;
    private bool _defaultLocationBrowseIsEnabled = true;
    private readonly SignOnStatusViewModel _signOnStatusViewModel = new SignOnStatusViewModel(false);

    /// <param name="isNewProject">The dialog creates a new project (the only use so far).</param>
    public EditProjectViewModel(bool isNewProject)
    {
      IsNewProject = isNewProject;
      CreateProjectCmd = new RelayCommand(() => DialogResult = true, CanCreateProject);
      _signOnStatusViewModel.PropertyChanged += OnSignOnPropertyChanged;
    }

    public bool IsNewProject { get; }

    /// <summary>Fills the name, location and folder choice from the create project options and the administrator's locks.</summary>
    public Task InitializeAsync()
    {
      var defaults = ProjectUtil.GetProjectOptionDefaults();
      ProjectName = defaults.DefaultProjectName;
      SelectedProjectLocation = new ProjectLocationPathDefault { Path = defaults.LocationPath };
      CreateProjectFolder = defaults.CreateSubfolder;
      var folderSetting = ProjectSettings.LocalProject.CreateProjectInNewFolder;
      CreateNewFolderIsLocked = folderSetting != null && folderSetting.IsLocked;
      if (CreateNewFolderIsLocked)
      {
        CreateProjectFolder = folderSetting.GetValue();
        CreateNewFolderIsEnabled = false;
      }
      var locationSetting = ProjectSettings.LocalProject.CustomDefaultLocation;
      DefaultLocationIsLocked = locationSetting != null && locationSetting.IsLocked;
      DefaultLocationBrowseIsEnabled = !DefaultLocationIsLocked;
      return Task.CompletedTask;
    }

    public string ProjectName
    {
      get => _projectName;
      set => SetProperty(ref _projectName, value, nameof(ProjectName));
    }

    public ProjectLocation SelectedProjectLocation
    {
      get => _selectedProjectLocation;
      set
      {
        SetProperty(ref _selectedProjectLocation, value, nameof(SelectedProjectLocation));
        NotifyPropertyChanged(nameof(Location));
      }
    }

    /// <summary>The folder (or, for an enterprise project, the portal folder's title) the project goes in.</summary>
    public string Location
    {
      get => _selectedProjectLocation?.Path;
      set => SelectedProjectLocation = new ProjectLocationPath { Path = value };
    }

    public bool CreateProjectFolder
    {
      get => _createProjectFolder;
      set => SetProperty(ref _createProjectFolder, value, nameof(CreateProjectFolder));
    }

    public bool IsEnterpriseProject
    {
      get => _isEnterpriseProject;
      set => SetProperty(ref _isEnterpriseProject, value, nameof(IsEnterpriseProject));
    }

    public bool ForceOpenInNewFolder { get; set; }
    public bool CreateNewFolderIsLocked { get; private set; }
    public bool DefaultLocationIsLocked { get; private set; }

    public Visibility CreateFolderCheckBoxVisibility
    {
      get => _createFolderCheckBoxVisibility;
      set => SetProperty(ref _createFolderCheckBoxVisibility, value, nameof(CreateFolderCheckBoxVisibility));
    }

    public bool CreateNewFolderIsEnabled
    {
      get => _createNewFolderIsEnabled;
      set => SetProperty(ref _createNewFolderIsEnabled, value, nameof(CreateNewFolderIsEnabled));
    }

    public bool DefaultLocationBrowseIsEnabled
    {
      get => _defaultLocationBrowseIsEnabled;
      set => SetProperty(ref _defaultLocationBrowseIsEnabled, value, nameof(DefaultLocationBrowseIsEnabled));
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, nameof(DialogResult));
    }

    public SignOnStatusViewModel SignOnStatusViewModel => _signOnStatusViewModel;

    public ICommand CreateProjectCmd { get; }

    private bool CanCreateProject() => !string.IsNullOrWhiteSpace(ProjectName) && !string.IsNullOrWhiteSpace(Location);

    /// <summary>The folder that holds the project file: the location, or a folder of the project's name in it.</summary>
    private string ProjectFolder
    {
      get
      {
        string location = Location ?? string.Empty;
        // A portal project's location may be the path of its local project file.
        if (_selectedProjectLocation is ProjectLocationPortal && Path.HasExtension(location))
          location = Path.GetDirectoryName(location);
        return CreateProjectFolder ? Path.Combine(location, ProjectName ?? string.Empty) : location;
      }
    }

    public bool IsLocationValid() => !string.IsNullOrWhiteSpace(Location) && Directory.Exists(Location);

    public bool IsNameValid() => !string.IsNullOrWhiteSpace(ProjectName) && Util.IsValidName(ProjectName, true);

    /// <summary>No project file, nor (when one is made) a folder, of the name stands there yet.</summary>
    public bool IsNameAvailable()
    {
      if (CreateProjectFolder && Directory.Exists(ProjectFolder))
        return false;
      string extension = (Application.Current as ProBasedApp)?.ProjectFileExtension ?? ".aprx";
      return !File.Exists(Path.Combine(ProjectFolder, ProjectName + extension));
    }

    public string GetGdbPath() => Path.Combine(ProjectFolder, ProjectName + GdbExtension);

    public string GetTbxPath() => Path.Combine(ProjectFolder, ProjectName + TbxExtension);

    public bool IsGdbNameAvailable() => !Directory.Exists(GetGdbPath()) && !File.Exists(GetGdbPath());

    public bool IsTbxNameAvailable() => !File.Exists(GetTbxPath());

    /// <summary>
    /// Creates the project of the template under the chosen name and place: a template file is
    /// unpacked there, a system template makes a new project.
    /// </summary>
    public Task<Project> CreateProjectAsync(ProjectTemplate template)
    {
      string location = Location ?? string.Empty;
      if (_selectedProjectLocation is ProjectLocationPortal && Path.HasExtension(location))
        location = Path.GetDirectoryName(location);
      if (template.ProjectTemplateType == ProjectTemplate.TemplateType.File && !string.IsNullOrEmpty(template.Path))
        return CoreModule.CreateProjectFromTemplateAsync(template.Path, location, ProjectName, CreateProjectFolder);
      template.ProjectName = ProjectName;
      template.ProjectLocation = location;
      template.CreateProjectFolder = CreateProjectFolder;
      template.IsPortalProject = _selectedProjectLocation is ProjectLocationPortal;
      return CoreModule.Current.InternalCreateNewProjectAsync(template);
    }

    /// <summary>Drops what the dialog chose for an enterprise (portal) project.</summary>
    public void ResetSharingSession()
    {
      IsEnterpriseProject = false;
      if (_selectedProjectLocation is ProjectLocationPortal)
        SelectedProjectLocation = null;
    }

    public void UnsubscribeFromSignOnPropertyChanged() => _signOnStatusViewModel.PropertyChanged -= OnSignOnPropertyChanged;

    private void OnSignOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
      NotifyPropertyChanged(nameof(SignOnStatusViewModel));
  }
}
