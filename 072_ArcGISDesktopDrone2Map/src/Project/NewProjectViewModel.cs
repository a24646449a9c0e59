/*
 * Holds the state of the new project page and turns it into a project. AddImages drops paths that
 * are blank or already listed, reads the rest on a worker thread through the workspace engine, and
 * adds them to Images while IsLoadingImages is set. AddBatchProject looks up the drone project
 * that belongs to a dropped Pro project and lists it once. CreateProjectAsync runs through
 * CreateProjectCommand: it makes the Pro project first, then the drone project with it, and hands
 * both to the module's service as the current projects. CanCreateProject allows this only when no
 * images are loading, no creation is running, at least one image is listed and a name is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.NewProject;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The new project page: the project's name, location and template, the images (read from the
    /// files dropped or browsed, off the UI thread) or the drone projects of a batch project, and
    /// the making of the project with its Pro project.
    /// </summary>
    internal class NewProjectViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Starts empty, so CanCreateProject stays false until a name is typed.
        /// </summary>
        private string _projectName = string.Empty;
        /// <summary>
        /// The location starts at the folder kept in the user's settings.
        /// </summary>
        private string _projectLocation = Properties.Settings.Default.NewProjectFolder;
        private Drone2MapTemplate _selectedTemplate;
        private bool _isLoadingImages;
        private bool _imagesAreBeingDragged;
        private bool _projectIsBeingDragged;
        /// <summary>
        /// Set only while CreateProjectAsync runs, so a call that comes in during a creation
        /// returns at once.
        /// </summary>
        private bool _isCreating;
        private ProFlexGrid _dataGrid;

        public NewProjectViewModel()
        {
            // The command starts the creation without awaiting it, through the module's helper,
            // and is enabled by CanCreateProject.
            CreateProjectCommand = new RelayCommand(() => Drone2MapModule.NonAwaitCall(CreateProjectAsync), () => CanCreateProject);
            // Without a module instance the template falls back to Mapping2d; otherwise it is the
            // workspace engine's default template.
            _selectedTemplate = Drone2MapTemplate.FromTemplateEnum(Drone2MapModule.Instance?.WorkspaceEngineInterface.DefaultTemplate ?? Drone2MapTemplateEnum.Mapping2d);
        }

        /// <summary>
        /// The page's announcement box (the view hands it over once it is loaded).
        /// </summary>
        internal TextBox AnnouncementTextBox { get; set; }

        public string ProjectName
        {
            get => _projectName;
            set => SetProperty(ref _projectName, value, () => ProjectName);
        }

        public string ProjectLocation
        {
            get => _projectLocation;
            set => SetProperty(ref _projectLocation, value, () => ProjectLocation);
        }

        public IReadOnlyList<Drone2MapTemplate> Templates => Drone2MapTemplate.Templates;

        public Drone2MapTemplate SelectedTemplate
        {
            get => _selectedTemplate;
            set => SetProperty(ref _selectedTemplate, value, () => SelectedTemplate);
        }

        public ObservableCollection<ProjectImageInfo> Images { get; } = new ObservableCollection<ProjectImageInfo>();

        public ObservableCollection<DroneProjectDetails> BatchProjects { get; } = new ObservableCollection<DroneProjectDetails>();

        public bool IsLoadingImages
        {
            get => _isLoadingImages;
            set => SetProperty(ref _isLoadingImages, value, () => IsLoadingImages);
        }

        public bool ImagesAreBeingDragged
        {
            get => _imagesAreBeingDragged;
            set => SetProperty(ref _imagesAreBeingDragged, value, () => ImagesAreBeingDragged);
        }

        public bool ProjectIsBeingDragged
        {
            get => _projectIsBeingDragged;
            set => SetProperty(ref _projectIsBeingDragged, value, () => ProjectIsBeingDragged);
        }

        public RelayCommand CreateProjectCommand { get; }

        /// <summary>
        /// Example: with three images listed, nothing loading or creating and the name "Site A",
        /// this is true; with a name of only spaces it is false.
        /// </summary>
        public bool CanCreateProject => !_isCreating && !IsLoadingImages && Images.Count > 0 && !string.IsNullOrWhiteSpace(ProjectName);

        internal void SetDataGrid(ProFlexGrid dataGrid)
        {
            _dataGrid = dataGrid;
        }

        /// <summary>
        /// Reads the images of the files (their metadata, off the UI thread) and lists those that the
        /// project doesn't list yet.
        /// </summary>
        public async Task AddImages(IEnumerable<string> imagePaths)
        {
            // Blank paths and paths already listed are dropped, and duplicates among the rest are
            // collapsed, all compared without case; C:\a.jpg, c:\A.JPG and an already listed
            // C:\b.jpg leave only C:\a.jpg.
            var paths = imagePaths?.Where(x => !string.IsNullOrWhiteSpace(x) && Images.All(i => !string.Equals(i.Path, x, StringComparison.OrdinalIgnoreCase))).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            // A null argument or no new path returns before the loading flag is touched.
            if (paths == null || paths.Count == 0)
                return;
            IsLoadingImages = true;
            try
            {
                var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
                // Null results are left out by OfType, and nothing is added to Images until the
                // whole list has been read after the await.
                var images = await Task.Run(() => paths.Select(x => workspace.CreateProjectImage(x)).OfType<ProjectImageInfo>().ToList());
                foreach (var image in images)
                    Images.Add(image);
            }
            catch (Exception ex)
            {
                // A failure is only logged, and no image from that call is added, because the list
                // is built whole before any is added.
                Drone2MapLogger.Error(ex, nameof(NewProjectViewModel), nameof(AddImages));
            }
            finally
            {
                IsLoadingImages = false;
                // CanCreateProject has no setter, so its change is announced here, after the flag
                // clears and the list has grown.
                NotifyPropertyChanged(() => CanCreateProject);
            }
        }

        /// <summary>
        /// Lists the drone project of the Pro project file for the batch project.
        /// </summary>
        public Task AddBatchProject(string projectFile)
        {
            if (string.IsNullOrWhiteSpace(projectFile))
                return Task.CompletedTask;
            // The drone project file is located from the Pro project's folder, not from the file
            // itself.
            var droneProjectFile = ProductAndFolderUtils.GetDataPathFromProjectRoot(Path.GetDirectoryName(projectFile), ProjectDataType.ProjectFile);
            var details = Drone2MapModule.Instance.WorkspaceEngineInterface.GetDroneProjectDetails(droneProjectFile);
            // Missing details, or a project whose file is already listed (compared without case),
            // are not added.
            if (details != null && BatchProjects.All(x => !string.Equals(x.ProjectFilePath, details.ProjectFilePath, StringComparison.OrdinalIgnoreCase)))
                BatchProjects.Add(details);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Makes the Pro project and the drone project in the location and opens them.
        /// </summary>
        internal async Task CreateProjectAsync()
        {
            // Guards calls that bypass the command's enabled check, such as a second call made
            // while a creation is running.
            if (!CanCreateProject)
                return;
            _isCreating = true;
            try
            {
                // Images is copied to a new list, so later additions or removals on the page don't
                // change the parameters.
                var param = new CreateDrone2MapProjectParameters()
                {
                    ProjectName = ProjectName,
                    ProjectLocation = ProjectLocation,
                    Template = SelectedTemplate,
                    ProjectImages = Images.ToList()
                };
                // The Pro project is made first, at the path the parameters give, because the
                // drone project is created with it.
                var proProject = await ArcGIS.Desktop.Core.Project.CreateAsync(new CreateProjectSettings()
                {
                    Name = ProjectName,
                    LocationPath = param.FullProjectPath,
                    CreateNewProjectFolder = true
                });
                // Only a drone project that came back is made current together with the Pro
                // project; a null result leaves the current projects as they were.
                var droneProject = await Drone2MapModule.Instance.WorkspaceEngineInterface.CreateDroneProjectAsync(param, proProject, null);
                if (droneProject != null)
                    Drone2MapModule.Instance.D2MService.SetCurrentProjects(proProject, droneProject);
            }
            catch (Exception ex)
            {
                // A failure in either step is logged here and not rethrown.
                Drone2MapLogger.Error(ex, nameof(NewProjectViewModel), nameof(CreateProjectAsync));
            }
            finally
            {
                // Cleared in every case, so the page can create again after a failure.
                _isCreating = false;
            }
        }
    }
}
