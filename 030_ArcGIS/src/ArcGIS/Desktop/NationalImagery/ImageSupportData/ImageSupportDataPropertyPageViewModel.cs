using ImageSupportDataViewModel = ArcGIS.Desktop.DataSourcesRaster.ImageSupportData.ImageSupportDataViewModel;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    internal class ImageSupportDataPropertyPageViewModel : LayerPropertyPage, IImageSupportDataViewModel
    {
        #region private properties

        private ImageSupportDataViewModel _imageSupportDataViewModel;

        #endregion

        #region constructor

        public ImageSupportDataPropertyPageViewModel()
        {
            // Set to constructor of expected view model
            _imageSupportDataViewModel = new ImageSupportDataViewModel(null);
        }

        #endregion

        #region overrides

        protected override Task CommitAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Initialize the property page. 
        /// </summary>
        /// <returns></returns>
        protected override async Task InitializeAsync()
        {
            // Call the base class and do not remove
            await base.InitializeAsync();

            // Get the data connection XML from the page data or from the selected layers
            string dataConnectionXml = "";
            // Page data is expected as an object array whose second element is the connection XML;
            // the first element is read but not used.
            if (Data != null && ((object[])Data).Length >= 2)
            {
                var isMdItem = ((object[])Data)[0];
                dataConnectionXml = ((object[])Data)[1] as string;
            }
            else if (LayerPropertiesManager?.Layers?.Count >= 1)
            {
                // With several layers selected, each one overwrites the last, so only the last
                // layer's connection is shown.
                foreach (var selectedLayer in LayerPropertiesManager.Layers)
                {
                    var layerDef = LayerPropertiesManager.GetLayerDefinitionToModify(selectedLayer);
                    dataConnectionXml = await ImageSupportDataUtilities.GetDataConnectionXmlFromLayer(layerDef);
                }
            }

            await _imageSupportDataViewModel.InitializeImageSupportDataAsync(dataConnectionXml);
        }

        protected override void Uninitialize()
        {
            // The base class cleanup runs only when a layer properties manager exists, which is
            // the case when the page was opened for layers.
            if (LayerPropertiesManager != null)
                base.Uninitialize();

            _imageSupportDataViewModel.Uninitialize();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// The view model for the Image Support Data
        /// </summary>
        public ImageSupportDataViewModel ImageSupportDataViewModel
        {
            get { return _imageSupportDataViewModel; }
            set
            {
                SetProperty(ref _imageSupportDataViewModel, value, () => this.ImageSupportDataViewModel);
            }
        }

        /// <summary>
        /// Call the view model search method
        /// </summary>
        public async void Search()
        {
            await _imageSupportDataViewModel.Search();
        }
        #endregion
    }
}
