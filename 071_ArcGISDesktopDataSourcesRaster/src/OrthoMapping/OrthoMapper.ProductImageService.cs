/*
 * Returns a workspace item reference for a product's hosted image service, either by reusing one
 * already recorded in the workspace or by creating a new one on the host portal. Reuse requires
 * the recorded id and HTTP path to be present and the portal to still report the item in the
 * workspace folder. Otherwise the method builds the service from the workspace's portal defaults,
 * registers the result as a workspace item and sets its portal title. Progress and failures go to
 * the GP log set up before the first message, and null is returned on any failure.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The implementation of the callback proxy class
  /// </summary>
  internal partial class OrthoMapper :
    ArcGIS.Desktop.Internal.DesktopService._IOrthoMappingServiceCallback
  {
    #region OrthoMapperSession private class

    private partial class OrthoMapperSession :
      IInspectionViewerConfigProvider,
      IOrthoMapperSession,
      IBlockGeoreferencingSupport,
      IFiducialSupport
    {
      #region Protected Methods

      private async Task<WksProdItemURI> CreateAndSharePSAIS(string product)
      {
        // Products with no known workspace item type cannot be mapped to a service, so they end
        // the method before any portal work or logging.
        var itemType = GetProductItemType(product);
        if (itemType == esriOrthoWksItemType.Unknown)
          return null;

        var wksInfo = WorkspaceInfo;
        var itemInfo = wksInfo.GetItemInfo(itemType);
        var webLayerDefaults = OrthoUtils.GetPortalItemDefaults(wksInfo);

        var id = itemInfo?.GetID()?.Trim();
        var path = itemInfo?.GetPath()?.Trim();
        // Reuse is only considered for an id that is not empty and does not begin with a brace,
        // paired with a path that is an HTTP URL.
        var isExistingPSAIS = !string.IsNullOrEmpty(id) && !id.StartsWith("{") && PortalUtils.IsHttpURL(path);
        if (isExistingPSAIS && webLayerDefaults is ObservableDynamicObject dynObj &&
          dynObj.HasDynamicMember("OMWksPortalFolderID"))
        {
          var portalItemInfo = await PortalUtils.GetPortalUserItemInfoAsync(
            id, webLayerDefaults.OMWksPortalFolderID, HostPortal);
          // A lookup that returns null or a response containing an "error" key falls through to
          // creating a new service rather than reusing the recorded one.
          if (portalItemInfo != null && !portalItemInfo.ContainsKey("error"))
          {
            return new WksProdItemURI(path, itemType, id);
          }
        }

        // Need to create a new image service.
        //
        SetupGPToolHandlerAndLogger(false);
        await Task.Delay(250);
        LogMessages(new[] { Tuple.Create(GPMessageType.Informative, string.Format(
          OrthoMappingResources.CreatingHostedISForProduct, product)) }, false);

        // In remote processing mode the active portal must be the host portal, otherwise creation
        // stops here with an error.
        if (IsRemoteProcessingMode && !PortalUtils.IsActivePortal(HostPortal))
        {
          LogMessages(new[] { Tuple.Create(GPMessageType.Error, string.Format(
            OrthoMappingResources.ActivePortalIsNotTheHostingPortal, HostPortal)) }, false);
          return null;
        }

        bool success = false;
        string errorSolution = string.Empty;
        string itemId = string.Empty;
        string imageServiceUri = string.Empty;

        // With no portal defaults, success stays false and errorSolution stays empty, so only the
        // failure message is logged.
        if (webLayerDefaults != null)
        {
          var portalFolderId = webLayerDefaults.OMWksPortalFolderID;
          var portalFolderName = webLayerDefaults.OMWksPortalFolderName;
          webLayerDefaults.ItemFolderID = portalFolderId;

          webLayerDefaults.ItemTitle = OrthoUtils.GetRecommendedPortalWksItemTitle(wksInfo.GetName(), product);
          // The folder-qualified name is kept in errorSolution so that a failed creation can
          // suggest it in the possible-fix message.
          webLayerDefaults.URI = errorSolution = String.Format("{0}/{1}",
            portalFolderName, OrthoUtils.GetRecommendedPortalWksItemName(webLayerDefaults, product));

          var tags = webLayerDefaults.Tags as ObservableCollection<string>;
          if (tags != null)
            tags.Add(product);

          try
          {
            // The busy state is cleared in the finally block, so it is reset even if creation or
            // registration throws.
            _externalIsBusyStateHandler?.Invoke(true);

            success = await DataSourcesRasterModule.CreateRasterAnalysisOutputServiceItemAsync(webLayerDefaults);

            if (success)
            {
              itemId = webLayerDefaults.ItemID;
              imageServiceUri = webLayerDefaults.ImageServiceURL;
              var items = new string[] { imageServiceUri };

              // One item is registered: the new service URL with its type and portal id, plus a
              // single false flag.
              await AddWorkspaceItemsAsync(null, new esriOrthoWksItemType[] { itemType }, items, new bool[1], new string[] { itemId }, 0);
              await PortalUtils.UpdatePortalUserItemPropsAsync(
                itemId, new Dictionary<string, string> { { "title", webLayerDefaults.ItemTitle } }, portalFolderId, HostPortal);
            }
          }
          finally
          {
            _externalIsBusyStateHandler?.Invoke(false);
          }
        }

        if (!success)
        {
          LogMessages(new[] { Tuple.Create(GPMessageType.Error, string.Format(
            OrthoMappingResources.FailedToCreateHostedISForProduct, product)) }, false);
          if (!string.IsNullOrEmpty(errorSolution))
          {
            LogMessages(new[] { Tuple.Create(GPMessageType.Informative, string.Format(
              OrthoMappingResources.PossibleFixForHostedISCreationFailure, errorSolution)) }, false);
          }
        }
        // Success returns the new service URL and item id, while any earlier failure yields null.
        return success ? new WksProdItemURI(imageServiceUri, itemType, itemId) : null;
      }
      #endregion

    } // End of OrthoMapperSession
    #endregion
  }
}
