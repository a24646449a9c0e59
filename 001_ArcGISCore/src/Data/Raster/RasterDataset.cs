using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Raster
{
  /// <summary>
  /// A raster dataset of a geodatabase or a folder.
  /// </summary>
  public sealed class RasterDataset : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RasterDataset(IntPtr rasterDatasetHandle, Datastore datastore) : base(rasterDatasetHandle, datastore)
    {
    }

    public override DatasetType Type => DatasetType.RasterDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return GetDefinition();
    }

    /// <summary>The definition of the raster dataset.</summary>
    public new RasterDatasetDefinition GetDefinition()
    {
      return new RasterDatasetDefinition(GetDefinitionHandle());
    }

    /// <summary>A raster of every band of the dataset, at full resolution.</summary>
    /// <summary>The extent of the dataset.</summary>
    public Envelope GetExtent()
    {
      using (var builder = new EnvelopeBuilder(Interop.Dataset.Dataset_GetExtent(Handle)))
        return builder.ToGeometry();
    }

    public Raster CreateFullRaster()
    {
      ValidateCall();
      return new Raster(Interop.RasterDataset.RasterDataset_CreateFullRaster(Handle));
    }

    /// <summary>A raster of the dataset's default bands, as it is shown by default.</summary>
    public Raster CreateDefaultRaster()
    {
      ValidateCall();
      return new Raster(Interop.RasterDataset.RasterDataset_CreateDefaultRaster(Handle));
    }
  }

  /// <summary>
  /// The definition of a raster dataset: format, bands, extent and spatial reference.
  /// </summary>
  public sealed class RasterDatasetDefinition : Definition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RasterDatasetDefinition(IntPtr definitionHandle) : base(definitionHandle)
    {
    }

    public override DatasetType DatasetType => DatasetType.RasterDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new RasterDatasetDefinition(Handle);
    }

    /// <summary>The raster format, such as TIFF.</summary>
    public string GetFormat()
    {
      ValidateCall();
      return Interop.RasterDatasetDefinition.RasterDatasetDefinition_GetFormat(Handle);
    }

    /// <summary>The number of bands.</summary>
    public int GetBandCount()
    {
      ValidateCall();
      return Interop.RasterDatasetDefinition.RasterDatasetDefinition_GetBandCount(Handle);
    }

    /// <summary>The spatial reference of the raster.</summary>
    public SpatialReference GetSpatialReference()
    {
      ValidateCall();
      IntPtr handle = Interop.RasterDatasetDefinition.RasterDatasetDefinition_GetSpatialReference(Handle);
      return handle == IntPtr.Zero ? null : SpatialReference.Create(handle);
    }
  }
}
