/*
 * Backs the contour-creation dialog. Initialize reads the interval, base, Z factor and
 * shapefile-export settings for the source's contour product from the project, and the bound
 * properties let the user edit them. The create command builds a ContourOutput carrying the edited
 * values as setting overrides and hands it to the shared contours creator. Create is disabled
 * while a contour job runs. Cancel asks for confirmation before stopping a running job and
 * closing. Without a project and source from Initialize, create does nothing.
 */
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    /// <summary>
    /// Main presenter. Intended for use as the DataContext for CreateContoursView.
    /// </summary>
    internal class CreateContoursViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// These fields are set only by Initialize and may stay null.
        /// </summary>
        private IDroneProject _project;
        private IDemContoursSource _contoursSource;
        private double _contourInterval;
        private double? _contourBase;
        private double? _contourZFactor;
        private bool _exportShp;

        #endregion

        #region Properties

        public RelayCommand CreateContoursCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        public System.Action CloseAction { get; set; }

        #endregion

        #region Constructors

        internal CreateContoursViewModel()
        {
            // The command is enabled only while the shared contours creator reports no job in
            // progress.
            CreateContoursCommand = new RelayCommand(CreateContoursAsync,
                () => (!DerivativeProductService.Instance.ContoursCreator.IsCreatingContours), true, true);

            CancelCommand = new RelayCommand(Cancel, true);

            // Closes the window that parents this view model. The null-conditional call makes it
            // do nothing when no such window is found.
            CloseAction = () => { DialogManager.FindParentingWindow(this)?.Close(); };
        }

        internal void Initialize(IDroneProject project, IDemContoursSource contoursSource)
        {
            _project = project;
            _contoursSource = contoursSource;

            // Settings are read only when both project and source are present; otherwise the
            // fields keep 0, null, null and false. The fields are assigned directly, so only the
            // info message raises a change notification.
            if (_contoursSource != null && _project != null)
            {
                // Every setting is looked up by the source's ContourToGenerate product type and a
                // fixed key.
                _contourInterval = project.GetOutputProductSetting<double>(_contoursSource.ContourToGenerate,
                    "contourInterval");

                _contourBase = project.GetOutputProductSetting<double?>(_contoursSource.ContourToGenerate,
                    "contourBase");

                _contourZFactor = project.GetOutputProductSetting<double?>(_contoursSource.ContourToGenerate,
                    "contourZFactor");

                _exportShp = project.GetOutputProductSetting<bool>(_contoursSource.ContourToGenerate,
                    "contourExportSHP");

            }
            // project and/or sources can be null at this point
            NotifyPropertyChanged(() => CreateContoursInfoMessage);
        }

        #endregion

        #region Properties

        internal IDemContoursSource ContourSource => _contoursSource;

        /// <summary>
        /// Falls back to Strings.Unknown when no source has been supplied.
        /// </summary>
        public string CreateContoursInfoMessage => string.Format(Messages.CreateContoursFromTemplate,
            _contoursSource?.Label ?? Strings.Unknown);

        public double ContourInterval
        {
            get { return _contourInterval; }
            set { SetProperty(ref _contourInterval, value, () => ContourInterval); }
        }

        public double? ContourBase
        {
            get { return _contourBase; }
            set { SetProperty(ref _contourBase, value, () => ContourBase); }
        }

        public double? ContourZFactor
        {
            get { return _contourZFactor; }
            set { SetProperty(ref _contourZFactor, value, () => ContourZFactor); }
        }

        public bool ExportShp
        {
            get { return _exportShp; }
            set { SetProperty(ref _exportShp, value, () => ExportShp); }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Returns an already completed task when the project or source is missing, or when
        /// CreateOutput does not yield a ContourOutput. In those cases nothing is created.
        /// </summary>
        private Task CreateContoursAsync()
        {
            if (_contoursSource == null || _project == null)
            {
                return Task.CompletedTask;
            }
            if (Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(_contoursSource.ContourToGenerate) is ContourOutput contourOutput)
            {
                // The contours are derived from the source DEM's output path.
                contourOutput.SourceProductPath = _contoursSource.OutputPath;
                // The override keys are the same ones Initialize read, so the user's edits replace
                // the project's stored settings for this run.
                contourOutput.AddSettingsOverride("contourInterval", ContourInterval);
                contourOutput.AddSettingsOverride("contourBase", ContourBase);
                contourOutput.AddSettingsOverride("contourZFactor", ContourZFactor);
                contourOutput.AddSettingsOverride("contourInterval", ContourInterval);
                contourOutput.AddSettingsOverride("contourExportSHP", ExportShp);

                // Returns the creator's task, so the command can await the whole creation.
                return DerivativeProductService.Instance.ContoursCreator.CreateContoursAsync(_project, contourOutput);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// While a job runs, answering No leaves both the job and the dialog open, and Yes cancels
        /// the job and then closes. When idle, it closes at once.
        /// </summary>
        private void Cancel()
        {
            if (DerivativeProductService.Instance.ContoursCreator.IsCreatingContours)
            {
                if (DialogManager.ShowMessageBox(Messages.AreYouSureYouWantToCancelCreatingContours, Strings.Cancel,
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }
                DerivativeProductService.Instance.ContoursCreator.CancelCreateContours(_project);
            }
            CloseAction?.Invoke();
        }
        #endregion
    }
}
