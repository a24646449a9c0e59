/*
 * Loads a control point export file into a view model that a GCP import view binds to, then writes
 * the loaded points into the current project. Setting InputFilePath runs ParseGcpImport, which
 * reads the file through GcpImporterExporter and fills the counts, the GroundControlPoints
 * collection and a lookup from control IDs to project images. Changing SelectedGroundControlPoint
 * refills MatchedImages from that lookup. ImportIntoProjectAsync first checks the points against
 * the buffered project area before importing. A project-changed subscription made in the
 * constructor calls Reset, and Dispose or the finalizer removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Import
{
    internal class ImportGcpFromD2MExportViewModel : PropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Kept so ClearListeners can unsubscribe; it is set back to null afterwards, so repeated
        /// Dispose calls do nothing.
        /// </summary>
        private SubscriptionToken _projectChangedSubscriptionToken = null;
        /// <summary>
        /// Optional callback from the owner, run after counts are cleared and after a parse
        /// finishes, so it can re-check whether input is valid.
        /// </summary>
        public Action ValidateFunction;
        
        public ImportGcpFromD2MExportViewModel()
        {
            InitListeners();
        }

        /// <summary>
        /// Removes the project-changed subscription even when Dispose was never called explicitly.
        /// </summary>
        ~ImportGcpFromD2MExportViewModel()
        {
            Dispose();
        }
        
        public void Dispose()
        {
            ClearListeners();
        }

        #region Fields

        private string _inputFilePath;
        private GcpImportResponse _currentImport;
        /// <summary>
        /// Key is the ControlId of each image link; the value holds the distinct project images
        /// resolved for it. It is rebuilt on each parse and read only by SyncImagesForGcp.
        /// </summary>
        private Dictionary<string, List<ProjectImageInfo>> _controlIdsToImagesLookup = new Dictionary<string, List<ProjectImageInfo>>();
        private readonly ObservableCollection<GroundControlPoint> _groundControlPoints = new ObservableCollection<GroundControlPoint>();
        private int _imagesFound;
        private int _gcpsFound;
        private int _projectImagesMatchedCount;
        private string _units;
        private ProjectImageInfo _selectedMatchedImage;
        private GroundControlPoint _selectedGroundControlPoint;

        #endregion

        public ObservableCollection<GroundControlPoint> GroundControlPoints => _groundControlPoints;

        public IReadOnlyList<ProjectImageInfo> ImageSet { get; set; }
        public BulkObservableCollection<ProjectImageInfo> MatchedImages { get; } = new BulkObservableCollection<ProjectImageInfo>();

        
        public GcpImportResponse CurrentImport => _currentImport;

        /// <summary>
        /// Counts image points in the current import whose ImagePath equals the selected image's
        /// Path; it is 0 when there is no import or no selection.
        /// </summary>
        public int SelectedImageLinkCount =>
            _currentImport != null && SelectedMatchedImage != null
            ? _currentImport.ImportedData.ImageLinks.ImagePoints.Count(o => o.ImagePath == SelectedMatchedImage.Path)
            : 0;

        public ProjectImageInfo SelectedMatchedImage
        {
            get => _selectedMatchedImage;
            set
            {
                SetProperty(ref _selectedMatchedImage, value);
                // Raised by hand because SelectedImageLinkCount has no setter of its own to signal
                // the change.
                NotifyPropertyChanged("SelectedImageLinkCount");
            }
        }

        #region Events

        private void ClearListeners()
        {
            if (_projectChangedSubscriptionToken != null)
            {
                D2MProjectChangedEvent.Unsubscribe(_projectChangedSubscriptionToken);
                _projectChangedSubscriptionToken = null;
            }
        }

        private void InitListeners()
        {
            // Any project change clears the loaded import, so points read for one project are not
            // imported into another.
            _projectChangedSubscriptionToken = D2MProjectChangedEvent.Subscribe((args =>
            {
                Drone2MapLogger.Debug("D2MProjectChangedEvent - ImportGcpFromD2mExportViewModel:Reset");
                Reset();
                Drone2MapLogger.Debug("D2MProjectChangedEvent - ImportGcpFromD2mExportViewModel:Reset Done");
            }));
        }

        #endregion

        public bool HasImportableGcps => _groundControlPoints != null && _groundControlPoints.Count > 0;

        public string InputFilePath
        {
            get => _inputFilePath;
            set
            {
                SetProperty(ref _inputFilePath, value);
                // An empty string also reaches ParseGcpImport; no file exists at that path, so it
                // only raises HasImportableGcps and returns.
                if (value != null)
                {
                    ParseGcpImport();
                }
            }
        }

        public int ProjectImagesMatchedCount
        {
            get => _projectImagesMatchedCount;
            set => SetProperty(ref _projectImagesMatchedCount, value);
        }

        public bool IsValidInput => _gcpsFound > 0;
        public int ImagesFound
        {
            get => _imagesFound;
            set => SetProperty(ref _imagesFound, value);
        }
        public int GcpsFound
        {
            get => _gcpsFound;
            set => SetProperty(ref _gcpsFound, value);
        }

        public string Units
        {
            get => _units;
            set => SetProperty(ref _units, value);
        }

        public GroundControlPoint SelectedGroundControlPoint
        {
            get => _selectedGroundControlPoint;
            set
            {
                // Skips rebuilding MatchedImages when the same point is assigned again.
                if (_selectedGroundControlPoint != value)
                {
                    SetProperty(ref _selectedGroundControlPoint, value);
                    SyncImagesForGcp();
                }
            }
        }

        /// <summary>
        /// Replaces MatchedImages with the images linked to the selected point, with notifications
        /// suspended during the clear and add. With no selection, no Id, or no lookup entry, the
        /// list stays empty.
        /// </summary>
        private void SyncImagesForGcp()
        {
            MatchedImages.IsNotificationSuspended = true;
            MatchedImages.Clear();
            if (_controlIdsToImagesLookup != null && _selectedGroundControlPoint?.Id != null && _controlIdsToImagesLookup.TryGetValue(_selectedGroundControlPoint.Id, out List<ProjectImageInfo> images))
            {
                MatchedImages.AddRange(images);
            }
            MatchedImages.IsNotificationSuspended = false;
        }

        public void Reset()
        {
            // Counts are cleared before the import is dropped. Setting the path to empty then
            // re-enters ParseGcpImport, which stops at the file check.
            ResetCount();
            _currentImport = null;
            InputFilePath = string.Empty;
        }

        /// <summary>
        /// Zeroes every count and empties both collections, then lets the owner re-validate and
        /// refresh HasImportableGcps.
        /// </summary>
        private void ResetCount()
        {
            GcpsFound = 0;
            SelectedMatchedImage = null;
            ProjectImagesMatchedCount = 0;
            ImagesFound = 0;
            MatchedImages?.Clear();
            GroundControlPoints?.Clear();
            ValidateFunction?.Invoke();
            NotifyPropertyChanged("HasImportableGcps");
        }

        /// <summary>
        /// Returns the importer's result, or 0 when nothing is loaded or any point fails the
        /// distance check. The spatial reference comes from the first point only. For example, with
        /// five points and one outside the project area buffered by 1000, an error box is shown and
        /// nothing is imported.
        /// </summary>
        public async Task<int> ImportIntoProjectAsync()
        {
            if (_currentImport?.ImportedData != null)
            {
                var gcps = _currentImport.ImportedData.GroundControlPoints.Points.OfType<GroundControlPoint>().ToList();
                var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
                var sr = gcps.FirstOrDefault()?.SpatialReference;
                // Project-area and geometry work runs on the QueuedTask thread, and its validation
                // result is awaited here.
                var validationResponse = await QueuedTask.Run(async () =>
                {
                    var controlPointService = Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService;
                    var imageBounds = await ProjectUtils.Instance.GetProjectAreaBufferedAsync(project, sr, 1000);
                    return await controlPointService.ValidateGcpDistanceFromProjectAreaAsync(imageBounds, gcps);
                });
                if (validationResponse.InvalidControlPoints.Any())
                {
                    UIUtils.ShowMessageBox(Messages.CouldNotAddGcpsPleaseCheckSr, Strings.GCPImport, MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return 0;
                }
            
                return await GcpImporterExporter.Instance.ImportIntoProjectAsync(_currentImport, Drone2MapModule.Instance.D2MService.CurrentD2MProject);
            }
            return 0;
        }

        private void ParseGcpImport()
        {
            // Cleared before any early return, so a failed or missing file leaves no stale image
            // links.
            _controlIdsToImagesLookup.Clear();
            // File Validations
            if (!File.Exists(InputFilePath))
            {
                NotifyPropertyChanged("HasImportableGcps");
                return;
            }
            
            _currentImport = GcpImporterExporter.Instance.ImportGcps(InputFilePath);
            // On failure the import's own message is shown, or a generic one if it has none.
            // Clearing the path re-enters this method, which then returns at the file check.
            if (_currentImport == null || !_currentImport.Success)
            {
                UIUtils.ShowMessageBox(string.IsNullOrWhiteSpace(_currentImport?.Message) ? Messages.GCPImportError : _currentImport.Message, Strings.ImportFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                InputFilePath = string.Empty;
                NotifyPropertyChanged("HasImportableGcps");
                return;
            }
            // Earlier results are cleared only once the file has been read successfully.
            ResetCount();

            var matchedImageCount = 0;
            var foundImageLinks = 0;
            var foundGcps = 0;
            var foundImages = new List<ProjectImageInfo>();
            var gcpExport = _currentImport.ImportedData;
            if (gcpExport is not null)
            {
                var imageLinkExports = gcpExport.ImageLinks;
                if (imageLinkExports is not null)
                {
                    // ImagesFound reports the raw link count, while matchedImageCount counts
                    // distinct images that resolve. For example, three links where two point to
                    // one image and one does not resolve give 3 and 1.
                    foundImageLinks = imageLinkExports.Count;
                    foreach (var imagePoint in imageLinkExports.ImagePoints)
                    {
                        var image = Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.GetImageForImageLink(imagePoint);
                        if (image != null)
                        {
                            // A list is created the first time a ControlId is seen. The Contains
                            // checks keep each image once per control and once overall.
                            if (!_controlIdsToImagesLookup.TryGetValue(imagePoint.ControlId, out List<ProjectImageInfo> images))
                            {
                                images = new List<ProjectImageInfo>();
                                _controlIdsToImagesLookup.Add(imagePoint.ControlId, images);
                            }
                            if (!images.Contains(image))
                            {
                                images.Add(image);
                            }
                            if (!foundImages.Contains(image))
                            {
                                foundImages.Add(image);
                                matchedImageCount++;
                            }
                        }
                    }
                }

                // Images are sorted by Name with an ordinal, case-sensitive comparison before
                // being shown.
                foundImages.Sort((o1, o2) => string.Compare(o1.Name, o2.Name, StringComparison.Ordinal));
                MatchedImages.AddRange(foundImages);

                // Only GroundControlPoint instances are kept; other point types in the export are
                // ignored.
                var controlPoints = gcpExport.GroundControlPoints.Points.Where(x => x is GroundControlPoint).ToList();
                if (controlPoints.Cast<GroundControlPoint>().Any())
                {
                    var gcps = controlPoints.Cast<GroundControlPoint>().ToList();
                    GroundControlPoints.AddRange(gcps);
                    foundGcps = gcps.Count;

                    var firstGcp = gcps.FirstOrDefault();
                    // Only the first point's unit is used. If its factory code matches a known
                    // LengthUnit PECode, that unit's label is shown; otherwise the unit name from
                    // the spatial reference is used.
                    var lengthUnit = LengthUnit.LengthUnits.FirstOrDefault(u => u.PECode == firstGcp?.SpatialReference?.Unit.FactoryCode);
                    if (lengthUnit != null)
                    {
                        Units = lengthUnit.Label;
                    }
                    else
                    {
                        Units = firstGcp?.SpatialReference?.Unit.Name;
                    }
                }
            }

            // Set properties
            ImagesFound = foundImageLinks;
            ProjectImagesMatchedCount = matchedImageCount;
            GcpsFound = foundGcps;

            ValidateFunction?.Invoke();
            // Set First GCP Control
            SelectedGroundControlPoint = GroundControlPoints.FirstOrDefault();
            NotifyPropertyChanged("HasImportableGcps");
        }

        /// <summary>
        /// Returns false after an error box when the file is missing, its extension is not .zip in
        /// any casing, or the archive has no entry whose FullName is exactly "control.json" at its
        /// root. If opening the archive throws, the method still returns true.
        /// </summary>
        internal bool ValidateD2MControlExport(string inFile)
        {
            // The extension comparison ignores case, so ".zip" passes in any casing.
            if (!File.Exists(inFile) || !string.Equals(Path.GetExtension(inFile), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                UIUtils.ShowMessageBox(Messages.InvalidD2MExportFile, Strings.ImportFailed, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            try
            {
                using (var zip = ZipFile.OpenRead(inFile))
                {
                    if (!zip.Entries.Any(x => x.FullName == "control.json"))
                    {
                        UIUtils.ShowMessageBox(Messages.InvalidD2MExportFile, Strings.ImportFailed, MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            catch
            {
                //Left intentionally to pass further processing and catch invalid file in later process
            }
            return true;
        }
    }
}
