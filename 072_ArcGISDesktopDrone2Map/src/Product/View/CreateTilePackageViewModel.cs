using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    /// <summary>
    /// The data context of CreateTilePackageView: the project's tile package sources (in priority
    /// order), where the package goes, its kind, levels and quality. The create command is enabled
    /// while no tile package job runs; the window's buttons follow the job's start and stop.
    /// </summary>
    internal class CreateTilePackageViewModel : ViewModelBase, IDisposable
    {
        internal const string TilePackageType = "TILE_PACKAGE";
        internal const string TilePackageXType = "TILE_PACKAGE_TPKX";

        private MapSupportDroneProject _project;
        private IReadOnlyList<TilePackageSourceEntry> _tilePackageSources = new List<TilePackageSourceEntry>();
        private TilePackageSourceEntry _selectedTilePackageSource;
        private string _outputTilePackagePath;
        private string _exportCacheType = TilePackageXType;
        private int _minTileLevel;
        private int _maxTileLevel = 20;
        private int _exportQuality = 75;
        private bool _useItemSpatialReferenceForService;
        private ArcGIS.Core.Events.SubscriptionToken _startStopToken;

        public RelayCommand CreateTilePackageCommand { get; }

        public RelayCommand CancelCommand { get; }

        public Action CloseAction { get; set; }

        internal CreateTilePackageViewModel()
        {
            CreateTilePackageCommand = new RelayCommand(() => CreateTilePackageAsync(), () => !DerivativeProductService.Instance.TilePackageCreator.IsCreatingTilePackage, true, true);
            CancelCommand = new RelayCommand(Cancel, true);
            CloseAction = () => DialogManager.FindParentingWindow(this)?.Close();
            _startStopToken = CreateTilePackageStartStopEvent.Subscribe(_ => NotifyPropertyChanged(nameof(IsCreatingTilePackage)));
        }

        /// <summary>
        /// Lists the project's tile package sources, selects the one given (or the first), and
        /// proposes a package beside the project's products named after it.
        /// </summary>
        internal void Initialize(MapSupportDroneProject project, ITilePackageSource selectedTilePackageSource)
        {
            _project = project;
            TilePackageSources = (project?.ProjectOutputs ?? Enumerable.Empty<IProjectOutput>()).OfType<ITilePackageSource>()
                .Select(x => new TilePackageSourceEntry(x)).OrderBy(x => x.TilePackagePriority).ToList();
            SelectedTilePackageSource = TilePackageSources.FirstOrDefault(x => x.TilepackageSource == selectedTilePackageSource) ?? TilePackageSources.FirstOrDefault();
        }

        public IReadOnlyList<TilePackageSourceEntry> TilePackageSources
        {
            get => _tilePackageSources;
            private set => SetProperty(ref _tilePackageSources, value);
        }

        public TilePackageSourceEntry SelectedTilePackageSource
        {
            get => _selectedTilePackageSource;
            set
            {
                if (SetProperty(ref _selectedTilePackageSource, value) && value?.TilepackageSource != null && _project != null)
                {
                    OutputTilePackagePath = GetDefaultOutputPath(_project.ProductsFolder, value.Label, ExportCacheType);
                }
            }
        }

        public string OutputTilePackagePath
        {
            get => _outputTilePackagePath;
            set => SetProperty(ref _outputTilePackagePath, value);
        }

        /// <summary>
        /// TILE_PACKAGE (.tpk) or TILE_PACKAGE_TPKX (.tpkx); a chosen path takes the kind's
        /// extension.
        /// </summary>
        public string ExportCacheType
        {
            get => _exportCacheType;
            set
            {
                if (SetProperty(ref _exportCacheType, value) && !string.IsNullOrWhiteSpace(OutputTilePackagePath))
                {
                    OutputTilePackagePath = Path.ChangeExtension(OutputTilePackagePath, GetExtension(value));
                }
            }
        }

        public int MinTileLevel
        {
            get => _minTileLevel;
            set => SetProperty(ref _minTileLevel, value);
        }

        public int MaxTileLevel
        {
            get => _maxTileLevel;
            set => SetProperty(ref _maxTileLevel, value);
        }

        public int ExportQuality
        {
            get => _exportQuality;
            set => SetProperty(ref _exportQuality, value);
        }

        public bool UseItemSpatialReferenceForService
        {
            get => _useItemSpatialReferenceForService;
            set => SetProperty(ref _useItemSpatialReferenceForService, value);
        }

        public bool IsCreatingTilePackage => DerivativeProductService.Instance.TilePackageCreator.IsCreatingTilePackage;

        internal static string GetExtension(string exportCacheType) => exportCacheType == TilePackageXType ? ".tpkx" : ".tpk";

        /// <summary>
        /// The products folder's file named after the source (characters a file name can't hold
        /// become underscores) with the kind's extension; null without a folder or a name.
        /// </summary>
        internal static string GetDefaultOutputPath(string productsFolder, string sourceLabel, string exportCacheType)
        {
            if (string.IsNullOrWhiteSpace(productsFolder) || string.IsNullOrWhiteSpace(sourceLabel))
                return null;
            var name = new string(sourceLabel.Trim().Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == ' ' ? '_' : c).ToArray());
            return Path.Combine(productsFolder, name + GetExtension(exportCacheType));
        }

        /// <summary>
        /// The levels must run from the minimum to the maximum, and an existing package is replaced
        /// only when the user agrees. The side files of a made package are removed.
        /// </summary>
        private async Task CreateTilePackageAsync()
        {
            var source = SelectedTilePackageSource?.TilepackageSource;
            if (_project == null || source == null || string.IsNullOrWhiteSpace(OutputTilePackagePath) || MinTileLevel > MaxTileLevel)
                return;

            if (File.Exists(OutputTilePackagePath))
            {
                if (DialogManager.ShowMessageBox(Strings.OverwriteExistingTilePackageQuestion, ProcessingStrings.CreateTilePackage,
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;
            }

            var parms = new TilePackageCreationParameters
            {
                OutputProduct = source,
                OutputTilePackagePath = OutputTilePackagePath,
                ExportCacheType = ExportCacheType,
                MinTileLevel = MinTileLevel,
                MaxTileLevel = MaxTileLevel,
                ExportQuality = ExportQuality,
                UseItemSpatialReferenceForService = UseItemSpatialReferenceForService
            };

            var creator = DerivativeProductService.Instance.TilePackageCreator;
            var result = await creator.CreateTilePackageAsync(_project, parms);
            if (result.Item1)
            {
                creator.CleanupExtraFiles(parms.OutputTilePackagePath);
            }
        }

        /// <summary>
        /// While a job runs the user is asked first, and any answer but Yes keeps both the job and
        /// the window.
        /// </summary>
        private void Cancel()
        {
            var creator = DerivativeProductService.Instance.TilePackageCreator;
            if (creator.IsCreatingTilePackage)
            {
                if (DialogManager.ShowMessageBox(Messages.AreYouSureYouWantToCancelCreatingTilePackage, Strings.Cancel,
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;
                creator.CancelCreateTilePackage(_project);
            }
            CloseAction?.Invoke();
        }

        public void Dispose()
        {
            if (_startStopToken != null)
            {
                CreateTilePackageStartStopEvent.Unsubscribe(_startStopToken);
                _startStopToken = null;
            }
        }
    }
}
