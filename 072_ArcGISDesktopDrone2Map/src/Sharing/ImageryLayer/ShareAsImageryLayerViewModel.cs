/*
 * Drives the imagery layer sharing panel. It shows raster-style outputs through a product data
 * type and product type filter and keeps a list of the portal's federated servers that can host
 * imagery, along with the selected server. The list is reloaded without awaiting on refresh and
 * whenever the active portal changes, and each reload replaces the list on the UI thread, then
 * re-checks the selection. When a share starts, CreateSharingJob copies the selected server into
 * the item's parameters before it builds an ImageryServiceShareJob.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Base.AGS;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer;

internal class ShareAsImageryLayerViewModel : SharingTiledRasterDockViewBase
{
    #region Members

    private FederatedServer _selectedFederatedServer;
    private readonly BulkObservableCollection<FederatedServer> _federatedServiceInfos = [];

    #endregion

    #region Constructors

    internal ShareAsImageryLayerViewModel()
    {
        ShowPropertiesTab = false;

        ShareItemDisplayFilter = new ShareByProductDataTypeDisplayFilter([
            ProjectProductDataTypeEnum.Raster, 
            ProjectProductDataTypeEnum.ClippedRaster,
            ProjectProductDataTypeEnum.SpectralIndexLayer,
            ProjectProductDataTypeEnum.ClippedVirtualRaster
        ],
            [
                ProjectProductTypeEnum.ClippedDsmHillshade,
                ProjectProductTypeEnum.ClippedDtmHillshade,
                ProjectProductTypeEnum.DsmHillshade,
                ProjectProductTypeEnum.DtmHillshade,
                ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
                ProjectProductTypeEnum.DynamicMosaicDataset,
                ProjectProductTypeEnum.OrthorectificationDsm, 
                ProjectProductTypeEnum.ElevationSource
            ]);
        // The share service and the listeners are set here; the subscriptions are removed only by
        // the finalizer.
        ShareService = ImageryLayerShareService.Instance;
        InitListeners();
    }

    /// <summary>
    /// Removes the portal event and collection handlers when the garbage collector finalizes this
    /// object.
    /// </summary>
    ~ShareAsImageryLayerViewModel()
    {
        ClearListeners();
    }

    #endregion

    protected override void CreateSharingDetails()
    {
        SharingDetails = new ImageryLayerSharingDetails();
    }

    #region Listeners

    private void ClearListeners()
    {
        ActivePortalChangedEvent.Unsubscribe(HandleActivePortalChanged);

        if (_federatedServiceInfos is BulkObservableCollection<FederatedServer> observable)
        {
            observable.CollectionChanged -= HandleFederateServerListChanged;
        }
    }

    private void InitListeners()
    {
        ActivePortalChangedEvent.Subscribe(HandleActivePortalChanged, false);

        if (_federatedServiceInfos is BulkObservableCollection<FederatedServer> observable)
        {
            observable.CollectionChanged += HandleFederateServerListChanged;
        }
    }

    private void HandleActivePortalChanged(ActivePortalChangedEventArgs obj)
    {
        // Fire-and-forget reload that shows the loading indicator while it runs.
        Drone2MapModule.NonAwaitCall(() => RefreshFederatedServersAsync());
    }

    #endregion

    #region RefreshAsync

    protected override async Task RefreshAsync()
    {
        try
        {
            IsLoading = true;
            // Passes false so the unawaited server reload leaves IsLoading to this method's own
            // try/finally.
            Drone2MapModule.NonAwaitCall(()=> RefreshFederatedServersAsync(false));
            await base.RefreshAsync();
        }
        catch (Exception e)
        {
            Drone2MapLogger.Error(e, nameof(ShareAsImageryLayerViewModel), nameof(RefreshAsync), ApplicationLoggerType.Main);
        }
        finally
        {
            IsLoading = false;
        }
    }

    private async Task RefreshFederatedServersAsync(bool showLoading = true)
    {
        try
        {
            if (showLoading)
                IsLoading = true;
            IEnumerable<FederatedServer> infos = await PortalService.Instance.GetFederatedServersForActivePortalAsync();

            // && binds tighter than ||, so each null check pairs with its own test: keep servers
            // listing "ImageServer" in Types or "RasterAnalytics" in ServerFunction. Federated
            // servers sort first, and a null flag counts as false. The query is lazy and runs when
            // AddRange enumerates it on the UI thread.
            var fedServersToAdd = infos
                .Where(x =>
                       x.Types != null && x.Types.Contains("ImageServer") ||
                       x.ServerFunction != null && x.ServerFunction.Contains("RasterAnalytics")
                       )
                .OrderByDescending(y => y?.IsFederatedServer ?? false);


            // The collection is bound to the view, so it is cleared and refilled on the UI thread
            // with notifications suspended. CheckForSelectedServer is called directly so the
            // selection matches the new list.
            Drone2MapModule.RunOnUIThread((() =>
            {
                _federatedServiceInfos.IsNotificationSuspended = true;
                _federatedServiceInfos.Clear();
                _federatedServiceInfos.AddRange_FireReset(fedServersToAdd, true);

                CheckForSelectedServer();
                _federatedServiceInfos.IsNotificationSuspended = false;
            }));
        }
        catch (Exception e)
        {
            Drone2MapLogger.Error(e, nameof(ShareAsImageryLayerViewModel), nameof(RefreshFederatedServersAsync), ApplicationLoggerType.Main);
        }
        finally
        {
            // Resets IsLoading only if this call set it.
            if (showLoading)
                IsLoading = false;
        }
    }

    #endregion

    private void HandleFederateServerListChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        CheckForSelectedServer();
    }

    /// <summary>
    /// Keeps the current selection while the list still contains it, and otherwise picks the first
    /// server. An empty list leaves the selection null.
    /// </summary>
    private void CheckForSelectedServer()
    {
        if (SelectedFederatedServer != null && FederatedServiceInfos.Contains(SelectedFederatedServer))
            return;

        SelectedFederatedServer = FederatedServiceInfos.FirstOrDefault();
    }

    #region Sharing

    /// <summary>
    /// The selected server is copied into the parameters when the job is created, so later
    /// selection changes do not affect that job. Parameters of another type reach the job as null
    /// through the as cast.
    /// </summary>
    protected override SharingJob CreateSharingJob(IShareItem item)
    {
        IShareItemParameters parameters = SharingDetails.GetSharingParametersForItem(item);
        if (parameters is ImageryLayerShareItemParameters imageryShareParams)
        {
            imageryShareParams.FederatedServer = SelectedFederatedServer;
        }

        ImageryServiceShareJob shareJob = new(item, parameters as ImageryLayerShareItemParameters);
        InjectBaseShareItemParameters(shareJob.ShareItemParameters);

        return shareJob;
    }
    #endregion

    #region Properties
    public FederatedServer SelectedFederatedServer
    {
        get => _selectedFederatedServer;
        set => SetProperty(ref _selectedFederatedServer, value);
    }

    /// <summary>
    /// Exposes the backing collection as IReadOnlyList; its change notifications still reach
    /// bindings.
    /// </summary>
    public IReadOnlyList<FederatedServer> FederatedServiceInfos
    {
        get
        {
            return _federatedServiceInfos;
        }
    }
    #endregion

    /// <summary>
    /// Runs synchronously. A null output gives a completed task holding null, and any other output
    /// is wrapped in an ImageryLayerShareItem.
    /// </summary>
    protected override Task<IShareItem> CreateShareItemFromOutputAsync(IDroneProject project, IProjectOutput output)
    {
            return output is null ? Task.FromResult<IShareItem>(null) : Task.FromResult<IShareItem>(new ImageryLayerShareItem(output));
    }
}
