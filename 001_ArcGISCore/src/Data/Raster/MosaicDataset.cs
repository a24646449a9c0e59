using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Raster
{
  /// <summary>
  /// A mosaic dataset of a geodatabase: a catalog of rasters seen as one mosaicked image.
  /// </summary>
  public sealed partial class MosaicDataset : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal MosaicDataset(IntPtr mosaicDatasetHandle, Datastore datastore) : base(mosaicDatasetHandle, datastore)
    {
    }

    public override DatasetType Type => DatasetType.MosaicDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return new UnknownDefinition(GetDefinitionHandle());
    }

    /// <summary>The complete name of the mosaic dataset, qualified as its geodatabase names it.</summary>
    public string GetCompleteName()
    {
      ValidateCall();
      return Interop.RasterDataset.RasterDataset_GetCompleteName(Handle);
    }
  }
}
