using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Represents the view model for page to specify applanix auxiliary inputs of a Terrain raster dataset.
    /// </summary>
    internal class ApplanixAuxInputViewModel : RasterTypePropertyPageBase
    {
        private string _inputImageFolder = string.Empty;

        #region Constructor

        /// <summary>
        /// Constructs a new view model instance of the Applanix auxiliary inputs property page.
        /// </summary>
        public ApplanixAuxInputViewModel() : base() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Invokes the file-open browser dialog to select terrain input image folder.
        /// </summary>
        public void SelectInputImageFolder()
        {
            if (BrowseFolder(RasterResources.RTSelectCacheFolder, "esri_browseDialogFilters_folders_withCloudStorage", _inputImageFolder, out var selectedFolder))
            {
                InputImageFolder = selectedFolder;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called to initialize/load user reference model and its property page related settings/members.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            if (RasterTypePropertiesManager is null)
                return;

            // load the input image folder
            var rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (rasterTypeProperties is null) 
                return;

            // The folder is loaded only if the stored value is a string; other types leave the
            // field empty.
            object imageFolder = rasterTypeProperties.GetValue("ImageFolder");
            if (imageFolder != null && imageFolder is string)
                InputImageFolder = imageFolder as string;
            IsModified = false;

            // The browse command is created only after properties load, so the binding has no
            // command if initialization returns early.
            _selectInputImageFolderCommand = new RelayCommand(() => SelectInputImageFolder(), true);
        }

        /// <summary>
        /// Called by the apply button to commit property page changes.
        /// </summary>
        protected override Task CommitAsync()
        {
            // When there is no change or no properties manager, nothing is written; a completed
            // task is returned either way.
            if (!IsModified || RasterTypePropertiesManager is null)
                return Task.FromResult(0);

            INativePropertySet rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (rasterTypeProperties != null)
            {
                rasterTypeProperties.SetValue("ImageFolder", InputImageFolder);
                // Tells the manager that the raster type properties changed, so the new folder is
                // saved.
                RasterTypePropertiesManager.PropertiesModified = true;
            }

            return Task.FromResult(0);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the main image folder property.
        /// </summary>
        public string InputImageFolder
        {
            get => _inputImageFolder;
            set
            {
                SetProperty(ref _inputImageFolder, value, () => InputImageFolder);
                // Any assignment marks the page modified, even when the value is unchanged;
                // InitializeAsync clears it after its load.
                IsModified = true;
            }
        }

        #endregion

        #region Commands

        private RelayCommand _selectInputImageFolderCommand;
        /// <summary>
        /// The ArcGIS.Desktop.Framework.Contracts.ICommand to select the input image folder.
        /// </summary>
        public RelayCommand OnSelectInputImageFolderCommand => _selectInputImageFolderCommand;

        #endregion

        #region Clean-up

        ~ApplanixAuxInputViewModel()
        {
            // The finalizer disconnects the command, since the view model has no other cleanup
            // step.
            _selectInputImageFolderCommand?.Disconnect();
        }

        #endregion
    }
}
