/*
 * Parameters for sharing an output as an image service, uploaded as an image collection.
 * FederatedServer is filled in by the view model when the sharing job is created. ToItemInfo
 * flattens the title, label, folder, description and tags into a name-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Base.AGS;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;

internal class ImageryLayerShareItemParameters : ShareItemParametersBase
{
    public FederatedServer FederatedServer;

    internal ImageryLayerShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base (shareItem, portalUri, autoAddToCatalog)
    {            
    }

    public override ServiceContracts.D2MServiceType ServiceType => ServiceContracts.D2MServiceType.ImageServer;
    public override D2MUploadItemType UploadType => D2MUploadItemType.ImageCollection;

    /// <summary>
    /// Name joins Title and the share item label with a space, e.g. "Site" and "Ortho" give "Site
    /// Ortho". A blank folder ID becomes an empty string, and tags are joined with commas.
    /// </summary>
    public Dictionary<string, object> ToItemInfo()
    {
        Dictionary<string, object > itemInfo= new()
        {
            {"Name", $"{Title} {ShareItem.Label}"},
            {"Prefix", string.Empty},
            {"Suffix", string.Empty}
        };

        if (!string.IsNullOrWhiteSpace(Folder?.ID))
            itemInfo.Add("FolderId", Folder.ID);
        else
            itemInfo.Add("FolderId", string.Empty);

        itemInfo.Add("Description", Description ?? string.Empty);
        itemInfo.Add("Tags", string.Join(",", Tags) ?? string.Empty);

        return itemInfo;
    }


}
