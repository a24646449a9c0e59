using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  // AuxiliaryNetworkDatasetSchemaLoadPropKeyEnum doesn't need to be exposed externally as they're not used as input parameters
  internal enum AuxiliaryNetworkDatasetSchemaLoadPropKeyEnum
  {
    /// <summary>
    /// Property keys read when loading auxiliary network dataset schema; each name is a lookup key,
    /// so renaming one changes what is looked up.
    /// </summary>
    NetworkTypeName,
    Version,
    PrivilegeStatusFlag,
    UsedByOpenedLayers,
    DisplayProperties,
    TemplateTravelMode,
    TaskNameHintForTrafficFeedGPService,
    SupportsTransit,
  };
}
