/*
 * Lists keys for system network dataset schema properties: travel modes, directions, the service
 * area solver index, live traffic and customization.
 */
using System.Windows;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public enum SystemNetworkDatasetSchemaLoadPropKeyEnum
  {
    /// <summary>
    /// Values run implicitly from 0; adding keys at the end keeps existing numbers.
    /// </summary>
    TravelModes,
    Directions,
    ServiceAreaSolverIndex,
    OpenLRLiveTraffic,
    Customization
  };
}
