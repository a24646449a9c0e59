/*
 * Sharing parameters for Gaussian splats. They keep the record-count behaviour of
 * RecordCountShareItemParameters and declare the share as a 3D Tiles server service whose upload
 * item type is Gaussian splats.
 */
using System;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;

internal class GaussianSplatsShareItemParameters : RecordCountShareItemParameters
{


    internal GaussianSplatsShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog) : base(shareItem, portalUri, autoAddToCatalog)
    {
    }

    public override D2MServiceType ServiceType => D2MServiceType.Tiles3DServer;

    public override D2MUploadItemType UploadType => D2MUploadItemType.GaussianSplats;
}
