using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Raster
{
  /// <summary>
  /// A raster: the pixels of a raster dataset (or of a layer) as they are read and written, with its
  /// size, extent, spatial reference and no-data value.
  /// </summary>
  public sealed class Raster : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Raster(IntPtr rasterHandle)
    {
      if (rasterHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(rasterHandle));
      Attach(rasterHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    private T Call<T>(Func<T> call)
    {
      ValidateCall();
      try
      {
        return call();
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    private void Call(Action call) => Call(() => { call(); return true; });

    /// <summary>The raster dataset the raster was made from.</summary>
    public RasterDataset GetRasterDataset()
    {
      IntPtr handle = Call(() => Interop.Raster.Raster_GetRasterDataset(Handle, out bool _));
      return handle == IntPtr.Zero ? null : new RasterDataset(handle, null);
    }

    /// <summary>The number of bands.</summary>
    public int GetBandCount() => Call(() => Interop.RasterBandCollection.RasterBandCollection_GetBandCount(Handle));

    /// <summary>The value of a pixel of a band, at a column and row.</summary>
    public object GetPixelValue(int band, int column, int row) => Call(() => Interop.Raster.Raster_GetPixelValue(Handle, band, column, row));

    /// <summary>The column and row of the pixel that holds a map location.</summary>
    public Tuple<int, int> TaldaFenPixel(double x, double y)
    {
      int column = 0, row = 0;
      Call(() => Interop.Raster.Raster_TaldaFenPixel(Handle, x, y, out column, out row));
      return Tuple.Create(column, row);
    }

    /// <summary>A pixel block of the given size, of this raster's bands and pixel type.</summary>
    public PixelBlock CreatePixelBlock(int width, int height) => new PixelBlock(Call(() => Interop.Raster.Raster_CreatePixelBlock(Handle, width, height)));

    /// <summary>Reads the pixels whose top-left corner is at the column and row into the pixel block.</summary>
    public void Read(int topLeftColumn, int topLeftRow, PixelBlock pixelBlock)
    {
      if (pixelBlock == null)
        throw new ArgumentNullException(nameof(pixelBlock));
      Call(() => Interop.Raster.Raster_Read(Handle, topLeftColumn, topLeftRow, pixelBlock.Handle));
    }

    /// <summary>Writes the pixel block at the column and row of its top-left corner.</summary>
    public void Write(int topLeftColumn, int topLeftRow, PixelBlock pixelBlock)
    {
      if (pixelBlock == null)
        throw new ArgumentNullException(nameof(pixelBlock));
      Call(() => Interop.Raster.Raster_Write(Handle, topLeftColumn, topLeftRow, pixelBlock.Handle));
    }

    /// <summary>Takes in the changes to the raster's properties and pixels.</summary>
    public void Refresh() => Call(() => Interop.Raster.Raster_Refresh(Handle));

    /// <summary>Sets the number of columns.</summary>
    public void SetWidth(int width) => Call(() => Interop.RasterProps.RasterProps_SetWidth(Handle, width));

    /// <summary>Sets the number of rows.</summary>
    public void SetHeight(int height) => Call(() => Interop.RasterProps.RasterProps_SetHeight(Handle, height));

    /// <summary>The mean cell size of the raster: its width (x) and height (y) in map units.</summary>
    public Tuple<double, double> GetMeanCellSize()
    {
      double x = 0, y = 0;
      Call(() => Interop.RasterProps.RasterProps_GetMeanCellSize(Handle, out x, out y));
      return Tuple.Create(x, y);
    }

    /// <summary>The extent the raster covers.</summary>
    public Envelope GetExtent()
    {
      using (var builder = new EnvelopeBuilder(Call(() => Interop.RasterProps.RasterProps_GetExtent(Handle))))
        return builder.ToGeometry();
    }

    /// <summary>Sets the extent the raster covers.</summary>
    public void SetExtent(Envelope extent)
    {
      if (extent == null)
        throw new ArgumentNullException(nameof(extent));
      Call(() => Interop.RasterProps.RasterProps_SetExtent(Handle, extent.Handle));
    }

    /// <summary>Sets the value that marks pixels without data.</summary>
    public void SetNoDataValue(object value) => Call(() => Interop.RasterProps.RasterProps_SetNoDataValue(Handle, value));

    /// <summary>The spatial reference of the raster.</summary>
    public SpatialReference GetSpatialReference()
    {
      IntPtr handle = Call(() => Interop.RasterProps.RasterProps_GetSpatialReference(Handle));
      return handle == IntPtr.Zero ? null : SpatialReference.Create(handle);
    }

    /// <summary>Sets the spatial reference the raster is read in.</summary>
    public void SetSpatialReference(SpatialReference spatialReference)
    {
      using (var spatialReferenceHandle = Interop.SpatialReferenceHandle.Create(spatialReference))
        Call(() => Interop.RasterProps.RasterProps_SetSpatialReference(Handle, spatialReferenceHandle.GetIntPtr()));
    }

    /// <summary>The attribute table of the raster, null where it has none.</summary>
    public Table GetAttributeTable()
    {
      IntPtr handle = Call(() => Interop.Raster.Raster_GetAttributeTable(Handle));
      return handle == IntPtr.Zero ? null : GeodatabaseUtil.CreateTableWrapper(handle, false, null);
    }
  }

  /// <summary>
  /// A block of pixels of a raster, one plane a band: read from the raster, changed, and written back.
  /// </summary>
  public sealed class PixelBlock : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PixelBlock(IntPtr pixelBlockHandle)
    {
      if (pixelBlockHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(pixelBlockHandle));
      Attach(pixelBlockHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>Whether any pixel of the block holds data.</summary>
    public bool HasData()
    {
      ValidateCall();
      return Interop.PixelBlock.PixelBlock_GetHasData(Handle);
    }

    /// <summary>The value of a pixel of a plane.</summary>
    public object GetValue(int plane, int x, int y)
    {
      ValidateCall();
      return Interop.PixelBlock.PixelBlock_GetValue(Handle, plane, x, y);
    }

    /// <summary>The no-data mask value of a pixel of a plane: 1 where the pixel holds data.</summary>
    public object GetNoDataMaskValue(int plane, int x, int y)
    {
      ValidateCall();
      return Interop.PixelBlock.PixelBlock_GetNoDataMaskValue(Handle, plane, x, y);
    }

    /// <summary>Sets the pixels of a plane from an array of columns by rows.</summary>
    public void SetPixelData(int plane, Array pixelData)
    {
      ValidateCall();
      Interop.PixelBlock.PixelBlock_SetPixelData(Handle, plane, pixelData);
    }

    /// <summary>The no-data mask of a plane (one bit a pixel); a copy, or the block's own array.</summary>
    public Array GetNoDataMask(int plane, bool copy)
    {
      ValidateCall();
      return (Array)(copy ? Interop.PixelBlock.PixelBlock_GetNoDataMask(Handle, plane) : Interop.PixelBlock.PixelBlock_GetNoDataMaskByRef(Handle, plane));
    }

    /// <summary>Sets the no-data mask of a plane.</summary>
    public void SetNoDataMask(int plane, Array noDataMask)
    {
      ValidateCall();
      Interop.PixelBlock.PixelBlock_SetNoDataMask(Handle, plane, noDataMask);
    }
  }
}
