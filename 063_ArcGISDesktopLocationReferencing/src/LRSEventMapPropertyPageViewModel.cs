/*
 * Drives a layer property page that shows linear referencing event settings for a single selected
 * map layer. InitializeAsync checks the selection, matches the layer's ID against the active map's
 * LRS layer infos, then fetches the layer info, a spatial reference and the event behaviors, and
 * hands them to the shared LrsPropertyPageCommon model that the page binds to. Any failure along
 * the way is caught, disables the page and sets a fatal error flag and notification text on that
 * model. The internal overload lets a caller supply the LayerPropertiesManager before the same
 * initialization runs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.LocationReferencing.BackstageProps;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
    public class LRSEventMapPropertyPageViewModel : LayerPropertyPage
    {
        private Layer _layer;
        /// <summary>
        /// Created once in the constructor; holds the loaded properties and the error state the
        /// page shows.
        /// </summary>
        private LRSEventPropertyPageViewModelCommon _lrsPropertyPageCommon;

        #region Constructors
        public LRSEventMapPropertyPageViewModel()
        {
            LrsPropertyPageCommon = new LRSEventPropertyPageViewModelCommon();
        } 
        #endregion

        #region Destructor
        ~LRSEventMapPropertyPageViewModel()
        {
        }
        #endregion
         
        #region Public Properties

        /// <summary>
        /// LRS Event property page
        /// </summary>
        public LRSEventPropertyPageViewModelCommon LrsPropertyPageCommon
        {
            get => _lrsPropertyPageCommon;
            // The setter raises the change notification for LrsPropertyPageCommon through the
            // framework's SetProperty.
            private set => SetProperty(ref _lrsPropertyPageCommon, value, () => LrsPropertyPageCommon);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when the page is first activated. Should be used to initialize the page.
        /// </summary>
        /// <returns></returns>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // Reset before validation so the check at the end passes only if the LRS branch
                // below runs to completion.
                IsInitialized = false;

                // These throws land in the catch block below, so a missing manager or a
                // multi-layer selection ends in the error state rather than escaping to the
                // caller.
                if (LayerPropertiesManager == null ||  !IsSingleLayer)
                    throw new Exception("LRSEventMapPropertyPageViewModel - Initialize failed - select one item only");

                if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
                    throw new Exception($"LRSEventMapPropertyPageViewModel - Initialize failed - nothing is selected");

                // Only the first layer is used, since a single selection was required above.
                _layer = LayerPropertiesManager.Layers[0];
                if (_layer == null)
                    throw new Exception($"LRSEventMapPropertyPageViewModel - Initialize failed - selected item is null");

                // A layer that is not an IInternalMapMember skips loading and reaches the
                // IsInitialized check, which throws.
                var lrsLayerInfo = _layer as IInternalMapMember;
                if (lrsLayerInfo != null)
                {
                    // Stays empty for any other connection type, which blocks the LRS lookup
                    // below.
                    string datasourceName = "";

                    // Get layer data source name
                    CIMDataConnection dataConn = lrsLayerInfo.DataConnection;
                    if (dataConn is CIMFeatureDatasetDataConnection)
                    {
                        datasourceName = (dataConn as CIMFeatureDatasetDataConnection).Dataset;
                    }
                    else if (dataConn is CIMStandardDataConnection)
                    {
                        datasourceName = (dataConn as CIMStandardDataConnection).Dataset;
                    }

                    // Proceeds only when the data source has a dataset name and at least one
                    // active-map LRS layer info with a non-null Lrs has the same ID as this layer.
                    if (!datasourceName.IsEmpty() && LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos.Safe().ToList()
                                    .FindAll(lli => lli.Lrs != null && lli.LayerId == lrsLayerInfo.ID).IsEmpty() == false)
                    {
                        LrsLayerInfo lrsLli = await ServiceMethods.GetLayerInfoAsync(MapUtilities.ActiveMapId, lrsLayerInfo.ID);
                        Layer lrsNetworkLayer = MapUtilities.ActiveMap.GetLayer(lrsLli.LayerId);
                        // The spatial reference comes from the feature class definition of the map
                        // layer whose ID the fetched layer info reports.
                        SpatialReference networkSpatialRefernece = await GetNetworkSpatialReference(lrsNetworkLayer);

                        LrsPropertyPageCommon.Behaviors = await ServiceMethods.GetEventBehaviorsByLayer(MapUtilities.CurrentProjectId, lrsLli.LayerId);
                        LrsPropertyPageCommon.LoadLRSEventProperties(lrsLli, networkSpatialRefernece);
                        
                        // The only place IsInitialized becomes true.
                        IsEnabled = true;
                        IsInitialized = true;
                    }
                }               

                if (!IsInitialized)
                    throw new Exception("LRSEventMapPropertyPageViewModel - Initialize failed - unable to load LRS Network information for the selected item");

            }
            catch (Exception ex)
            {
                // Every failure, whether an explicit throw above or an exception from a service
                // call, ends here and is not rethrown; the message goes to Trace output only,
                // while the page shows the generic notification text.
                IsEnabled = false;

                LrsPropertyPageCommon.FatalError = true;
                LrsPropertyPageCommon.ErrorText = LRSNetworkPropertyPageViewRes.ErrorNotification;

                Trace.WriteLine("--- LRSEventMapPropertyPageViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- LRSEventMapPropertyPageViewModel : end ---");
            }
        }       

        /// <summary>
        /// LayerPropertiesManager must be set first because the parameterless InitializeAsync reads
        /// it during validation.
        /// </summary>
        internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager)
        {
            this.LayerPropertiesManager = layerPropertiesManager;

            await InitializeAsync();
        }

        /// <summary>
        /// Reads the feature class definition inside QueuedTask.Run; the lambda is async so
        /// GetFeatureClass can be awaited, and the outer await unwraps the spatial reference it
        /// returns.
        /// </summary>
        private async Task<SpatialReference> GetNetworkSpatialReference(Layer lrsNetworkLayer)
        {
            return await QueuedTask.Run(async () =>
            {
                var featureClassName = (await lrsNetworkLayer.GetFeatureClass()).GetDefinition();
                return featureClassName.GetSpatialReference();
            });
        }

        #endregion       
    }
}
