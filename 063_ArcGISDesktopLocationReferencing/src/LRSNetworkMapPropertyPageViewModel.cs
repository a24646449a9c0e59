/*
 * Backs a layer property page that shows LRS network details for one selected layer.
 * InitializeAsync checks the selection and reads the dataset name from the layer's data
 * connection. It goes on only when the active map's LRS layer infos hold an entry with an Lrs for
 * the layer's ID. It then loads that layer's info and its feature class spatial reference into the
 * shared common model that holds the page's displayed state. Any failure is caught, traced and
 * turned into a disabled page with an error flag and text.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Internal.LocationReferencing.Data;

namespace ArcGIS.Desktop.LocationReferencing
{
  public class LRSNetworkMapPropertyPageViewModel : LayerPropertyPage
  {
    private Layer _layer;
    private LRSNetworkPropertyPageViewModelCommon _lrsPropertyPageCommon;

    /// <summary>
    /// The common model is created here so it exists before initialization, including for the catch
    /// block, which writes FatalError and ErrorText to it.
    /// </summary>
    public LRSNetworkMapPropertyPageViewModel()
    {
      LrsPropertyPageCommon = new LRSNetworkPropertyPageViewModelCommon();
    }

    ~LRSNetworkMapPropertyPageViewModel()
    {
    }    

    public LRSNetworkPropertyPageViewModelCommon LrsPropertyPageCommon
    {
      get
      {
        return _lrsPropertyPageCommon;
      }
      private set
      {
        // Going through SetProperty raises a change notification for bindings. The setter is
        // private and only used by the constructor.
        SetProperty(ref _lrsPropertyPageCommon, value, () => LrsPropertyPageCommon);
      }
    }

    #region Overrides

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // Reset after the base call so the final check throws unless the LRS branch below
        // completes.
        IsInitialized = false;
        // A missing manager and a multi-layer selection both throw into the catch, which leaves
        // the page disabled.
        if (LayerPropertiesManager == null || IsSingleLayer == false)
          throw new Exception($"{nameof(LRSNetworkMapPropertyPageViewModel)} - Initialize failed - select one item only");

        if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
          throw new Exception($"{nameof(LRSNetworkMapPropertyPageViewModel)} - Initialize failed - nothing is selected");

        _layer = LayerPropertiesManager.Layers[0];
        if (_layer == null)
          throw new Exception($"{nameof(LRSNetworkMapPropertyPageViewModel)} - Initialize failed - selected item is null");

        // is the selected component an LRS network
        var mapMember = _layer as IInternalMapMember;
        if (mapMember != null)
        {
          // Stays empty for any connection type other than the two handled below, so such layers
          // skip the LRS lookup.
          string layerDataset = "";
          var dataConnection = mapMember.DataConnection;
          if (dataConnection is ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection)
            layerDataset = (dataConnection as ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection).Dataset;
          else if (dataConnection is ArcGIS.Core.CIM.CIMStandardDataConnection)
            layerDataset = (dataConnection as ArcGIS.Core.CIM.CIMStandardDataConnection).Dataset;

          if (!layerDataset.IsEmpty())
          {
            // Matches infos by the map member's ID and requires a non-null Lrs. Only whether any
            // match exists is used; the matched entries themselves are not read.
            var lrsLayer = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos.Safe().ToList().FindAll(lli => (lli.Lrs != null && lli.LayerId == mapMember.ID));
            if (!lrsLayer.IsEmpty())
            {
              // Fetches the layer info again for the same ID, and the map layer is then resolved
              // from the active map by that info's LayerId.
              var lli = await ServiceMethods.GetLayerInfoAsync(MapUtilities.ActiveMapId, mapMember.ID);
              var lrsNetworkLayer = ExtendsLayer.GetLayer(MapUtilities.ActiveMap, lli.LayerId);
              var spref = await GetNetworkSpatialReference(lrsNetworkLayer);
              LrsPropertyPageCommon.LoadLRSNetworkProperties(lli, spref);
              // This is the only place IsInitialized becomes true, so every other path reaches the
              // throw below.
              IsEnabled = IsInitialized = true;
            }
          }
        }

        if (!IsInitialized)
          throw new Exception($"{nameof(LRSNetworkMapPropertyPageViewModel)} - Initialize failed - unable to load LRS Network information for the selected item");
      }
      catch (Exception ex)
      {
        // do not show the user the issue
        IsEnabled = false;
        // The user sees only the generic notification text; the exception message goes to Trace
        // alone.
        LrsPropertyPageCommon.FatalError = true;
        LrsPropertyPageCommon.ErrorText = LRSNetworkPropertyPageViewRes.ErrorNotification;
        Trace.WriteLine("--- LRSNetworkMapPropertyPageViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- LRSNetworkMapPropertyPageViewModel : end ---");
      }
    }

    /// <summary>
    /// Lets a caller supply the manager directly, then runs the same override, so all the checks
    /// above still apply.
    /// </summary>
    internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager)
    {
      LayerPropertiesManager = layerPropertiesManager;
      await this.InitializeAsync();
    }

    /// <summary>
    /// Runs on ArcGIS Pro's queued worker thread, where geodatabase reads are made. The feature
    /// class and its definition are disposed once the spatial reference has been read.
    /// </summary>
    private async Task<SpatialReference> GetNetworkSpatialReference(Layer lrsNetworkLayer)
    {
      return await QueuedTask.Run(async () =>
      {
        using (var featureClass = await ExtendsLayer.GetFeatureClass(lrsNetworkLayer))
        using (var definition = featureClass.GetDefinition())
        {
          return definition.GetSpatialReference();
        }
      });
    }

    #endregion Overrides
  }
}
