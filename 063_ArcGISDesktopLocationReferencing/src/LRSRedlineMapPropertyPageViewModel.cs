/*
 * Backs a layer property page that shows LRS redline details for one selected layer. It follows
 * the same steps as the network page but loads only the layer info, with no spatial reference.
 * InitializeAsync validates the selection, reads the dataset from the layer's data connection, and
 * looks for an active-map LRS layer info with an Lrs for the layer's ID. On a match it loads the
 * fetched info into the common model and enables the page. Any failure is caught and traced, and
 * it becomes a disabled page with an error flag.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Internal.LocationReferencing.Data;

namespace ArcGIS.Desktop.LocationReferencing
{
  public class LRSRedlineMapPropertyPageViewModel : LayerPropertyPage
  {
    private Layer _layer;       
    private LRSRedlinePropertyPageViewModelCommon _lrsPropertyCommon;

    public LRSRedlineMapPropertyPageViewModel()
    {
      // Created up front because the catch block in InitializeAsync writes to this model.
      LrsPropertyPageCommon = new LRSRedlinePropertyPageViewModelCommon();
    }

    ~LRSRedlineMapPropertyPageViewModel()
    {
    }

    public LRSRedlinePropertyPageViewModelCommon LrsPropertyPageCommon
    {
      get
      {
        return _lrsPropertyCommon;
      }
      private set
      {
        SetProperty(ref _lrsPropertyCommon, value, () => LrsPropertyPageCommon);
      }
    }         

    #region Overrides

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // Reset after the base call so only the successful lookup below can leave the page
        // initialized.
        IsInitialized = false;
        // The manager and selection-count checks are separate here so each failure traces its own
        // message.
        if (LayerPropertiesManager == null)
          throw new Exception($"{nameof(LRSRedlineMapPropertyPageViewModel)} - Initialize failed");

        if (IsSingleLayer == false)
          throw new Exception($"{nameof(LRSRedlineMapPropertyPageViewModel)} - Initialize failed - select one item only");

        if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
          throw new Exception($"{nameof(LRSRedlineMapPropertyPageViewModel)} - Initialize failed - nothing is selected");

        _layer = LayerPropertiesManager?.Layers[0];
        if (_layer == null)
          throw new Exception($"{nameof(LRSRedlineMapPropertyPageViewModel)} - Initialize failed - selected item is null");

        // is the selected component an LRS network
        var mapMember = _layer as IInternalMapMember;
        if (mapMember != null)
        {
          // Any connection type other than the two handled below leaves this empty, and the LRS
          // lookup is then skipped.
          string layerDataset = "";
          var dataConnection = mapMember.DataConnection;
          if (dataConnection is ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection)
            layerDataset = (dataConnection as ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection).Dataset;
          else if (dataConnection is ArcGIS.Core.CIM.CIMStandardDataConnection)
            layerDataset = (dataConnection as ArcGIS.Core.CIM.CIMStandardDataConnection).Dataset;

          if (!layerDataset.IsEmpty())
          {
            var lrsLayerInfoList = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos.Safe().ToList();
            // Find returns the first info whose ID matches and whose Lrs is non-null, or null when
            // there is none. It is used only as an existence test.
            var layer = lrsLayerInfoList.Find(lli => (lli.Lrs != null && lli.LayerId == mapMember.ID));
            if (layer != null)
            {
              // The info passed to the common model is fetched anew by map and layer ID rather
              // than taken from the match above.
              var lrsLayerInfo = await ServiceMethods.GetLayerInfoAsync(MapUtilities.ActiveMapId, mapMember.ID);
              LrsPropertyPageCommon.LoadLrsRedlineProperties(lrsLayerInfo);
              // Only this path sets IsInitialized, so every other path reaches the throw below.
              IsEnabled = IsInitialized = true;
            }
          }
        }

        if (!IsInitialized)
          throw new Exception($"{nameof(LRSRedlineMapPropertyPageViewModel)} - Initialize failed - unable to load LRS Redline information for the selected item");
      }
      catch (Exception ex)
      {
        // do not show the user the issue
        IsEnabled = false;
        LrsPropertyPageCommon.FatalError = true;
        // The error text comes from the network page's resources, so both pages show the same
        // notification.
        LrsPropertyPageCommon.ErrorText = LRSNetworkPropertyPageViewRes.ErrorNotification;
        Trace.WriteLine("--- LRSRedlineMapPropertyPageViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- LRSRedlineMapPropertyPageViewModel : end ---");
      }
    }

    /// <summary>
    /// Sets the manager before running the override, so a caller can initialize the page without
    /// the framework supplying it.
    /// </summary>
    internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager)
    {
      LayerPropertiesManager = layerPropertiesManager;
      await this.InitializeAsync();
    }

    #endregion Overrides
  }
}
