/*
 * Shows and edits the raster properties of a raster function argument (band count, cell size,
 * pixel type, NoData, spatial reference and extent) and writes them back to the host as argument
 * values. On start it reads the stored RasterInfo, Statistics and OriginalBandCount arguments and
 * builds a datasource-properties view either from those values or from the input raster. A new
 * raster or template raster reloads the info from that raster. An edit to any property item runs
 * UpdateInfo, which copies the view into _rasterInfo, and the view is then rebuilt from
 * _rasterInfo through GetInfoPropertySet. Commit pushes the info, statistics, an overwrite flag
 * and the original band count to the host.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Raster;

using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal class RFxRasterInfoEditor : RFxUniValueEditorBase
  {
    /// <summary>
    /// Default argument names. InitializeAsync replaces the raster, raster-info and statistics
    /// names with the names the host reports. The template raster, overwrite and original band
    /// count names are always used as written here.
    /// </summary>
    private string _rasterArgName = "Raster";
    private string _templateRasterArgName = "TemplateRaster";
    private string _rasterInfoArgumentName = "RasterInfo";
    private string _statisticsArgumentName = "Statistics";
    private string _overwriteArgumentName = "Overwrite";
    private string _originalBandCountName = "OriginalBandCount";

    /// <summary>
    /// Working copy that the view edits. It is null until it is loaded from the stored argument or
    /// from a raster's GetRasterInfo.
    /// </summary>
    private RasterInfo _rasterInfo = null;
    /// <summary>
    /// Per-band statistics, indexed by band position when GetInfoPropertySet builds the statistics
    /// entries.
    /// </summary>
    private RasterStatistics[] _statistics = null;
    /// <summary>
    /// Geodata transform string from the last raster read, passed through unchanged as
    /// GeoDataXform.
    /// </summary>
    private string _geodataXForm = string.Empty;
    /// <summary>
    /// Upper limit for the band count the user may enter. For example, with an original count of 4,
    /// an entry of 6 is stored as 4 and an entry of 2 as 2.
    /// </summary>
    private int _originalBandCount;

    public DatasourcePropertiesViewModel DatasourcePropsVM { get; private set; }

    public RFxArgTypeRasterEditor TemplateRasterVM { get; private set; }

    /// <summary>
    /// Order matters here: the base initialization must run before Host is used, and the argument
    /// names must be resolved before any values are read by name. Any exception is only traced,
    /// which leaves the editor partly initialized.
    /// </summary>
    public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
    {
      try
      {
        await base.InitializeAsync(host, argInfo);

        Host.ArgumentValueChanged += OnArgumentValueChanged;

        _rasterArgName = Host.GetCurrentName(this, _rasterArgName);
        _rasterInfoArgumentName = Host.GetCurrentName(this, _rasterInfoArgumentName);
        _statisticsArgumentName = Host.GetCurrentName(this, _statisticsArgumentName);

        _rasterInfo = Host.GetArgumentValue(_rasterInfoArgumentName) as RasterInfo;
        _statistics = Host.GetArgumentValue(_statisticsArgumentName) as RasterStatistics[];
        // The stored band count is parsed from its string form. A value that does not parse leaves
        // the limit at 0, and an absent value falls back to the band count of the stored info.
        object value = Host.GetArgumentValue(_originalBandCountName);
        if (value != null)
        {
          int.TryParse(value.ToString(), out _originalBandCount);
        }
        else if (_rasterInfo != null)
        {
          _originalBandCount = _rasterInfo.BandCount;
        }

        // The view model must exist before InitializeDatasourcePropertiesVM runs, because that
        // method fills it and subscribes to its items.
        DatasourcePropsVM = new DatasourcePropertiesViewModel();
        DatasourcePropsVM.IsInRasterFunctionMode = true;

        // Passing no raster builds the view from the argument values already loaded, without
        // reading any raster. With no stored info, the view is built from the input raster.
        InitializeDatasourcePropertiesVM(_rasterInfo == null ? Host.GetArgumentValue(_rasterArgName) as IRasterFunctionInputRaster : null);

        // Nested raster picker that starts with no value. Choosing a raster in it reaches
        // OnTemplateRasterValueChanged, which reloads all info from that raster. Its argument info
        // is built here with type "raster".
        RFxArgTypeRasterEditor rasterEditor = new RFxArgTypeRasterEditor();
        rasterEditor.IsNestedChild = true;
        rasterEditor.ArgumentValue = null;
        rasterEditor.SetValueChangedHandler(OnTemplateRasterValueChanged);
        await rasterEditor.InitializeAsync(Host, RasterFunctionsRegistry.CreateArgInfo(_templateRasterArgName, _templateRasterArgName, new RFxArgumentDataType() { TypeID = "raster" }));

        TemplateRasterVM = rasterEditor;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: Initialize");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update Initialize");
      }
    }

    public override void Uninitialize()
    {
      try
      {
        base.Uninitialize();

        // Detaching the handler stops host argument changes from reloading this editor. The
        // template editor's UninitializeAsync is started without being awaited.
        Host.ArgumentValueChanged -= OnArgumentValueChanged;

        if (TemplateRasterVM != null)
        {
          TemplateRasterVM.UninitializeAsync();
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: Uninitialize");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update Uninitialize");
      }
    }

    public override void Commit()
    {
      try
      {
        // Nothing is written unless a load or an edit has marked the editor modified.
        if (!IsModified)
          return;

        // Copies the current view values into _rasterInfo before the info is written to the host.
        UpdateInfo();

        if (_rasterInfo != null)
        {
          Host.SetArgumentValue(_rasterInfoArgumentName, _rasterInfo);
        }

        if (_statistics != null)
        {
          Host.SetArgumentValue(_statisticsArgumentName, _statistics);
        }

        // Overwrite is set to true on every commit. The original band count is stored so that a
        // later InitializeAsync restores the same clamp limit.
        Host.SetArgumentValue(_overwriteArgumentName, true);

        Host.SetArgumentValue(_originalBandCountName, _originalBandCount);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: Commit");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update Commit");
      }
    }

    private void OnArgumentValueChanged(object sender, RFxArgumentValueChangedEventArgs e)
    {
      try
      {
        // Only a change to the raster argument matters. Passing overwrite as true replaces the
        // stored info and statistics with those of the new raster.
        if (e.Name == _rasterArgName)
        {
          InitializeDatasourcePropertiesVM(e.Value as IRasterFunctionInputRaster, true);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: OnArgumentValueChanged");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update OnArgumentValueChanged");
      }
    }

    private void OnTemplateRasterValueChanged(string id, object value)
    {
      try
      {
        // Works like the raster argument handler, but for the nested template raster picker.
        if (id == _templateRasterArgName)
        {
          InitializeDatasourcePropertiesVM(value as IRasterFunctionInputRaster, true);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: OnArgumentValueChanged");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update OnArgumentValueChanged");
      }
    }

    /// <summary>
    /// Runs for any edited property item. It copies the view into _rasterInfo, then rebuilds the
    /// view from that info without reading a raster, which subscribes this handler to the rebuilt
    /// items.
    /// </summary>
    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      UpdateInfo();
      InitializeDatasourcePropertiesVM(null);
    }

    /// <summary>
    /// Looks up each property item by its Name in the view's RasterInfo list. A found item sets the
    /// field and its matching Specified flag, and a missing item leaves the field unchanged.
    /// </summary>
    private async void UpdateInfo()
    {
      try
      {
        var band = DatasourcePropsVM.RasterInfo
          .Where(it => it.Name == "BandCount")
          .FirstOrDefault();
        if (band != null)
        {
          if (band.Value > _originalBandCount)
            _rasterInfo.BandCount = _originalBandCount;
          else
            _rasterInfo.BandCount = band.Value;
          _rasterInfo.BandCountSpecified = true;
        }

        var cellSize = DatasourcePropsVM.RasterInfo
          .Where(it => it.Name == "CellSizeX")
          .FirstOrDefault();
        if (cellSize != null)
        {
          _rasterInfo.PixelSizeX = cellSize.Value;
          _rasterInfo.PixelSizeXSpecified = true;
        }

        cellSize = DatasourcePropsVM.RasterInfo
          .Where(it => it.Name == "CellSizeY")
          .FirstOrDefault();
        if (cellSize != null)
        {
          _rasterInfo.PixelSizeY = cellSize.Value;
          _rasterInfo.PixelSizeYSpecified = true;
        }

        var dataType = DatasourcePropsVM.RasterInfo
          .Where(it => it.Name == "PixelDepth")
          .FirstOrDefault();
        if (dataType != null)
        {
          // The PixelDepth item holds the numeric rstPixelType value, because GetInfoPropertySet
          // writes (int)PixelType under that name.
          _rasterInfo.PixelType = (rstPixelType)dataType.Value;
          _rasterInfo.PixelTypeSpecified = true;
        }

        var noData = DatasourcePropsVM.RasterInfo
          .Where(it => it.Name == "NoDataValues")
          .FirstOrDefault();
        string valueString = noData.Value;
        // NoData is a comma-separated list with one entry per band, and "<>" marks a band with no
        // value. If the list is empty or every entry is "<>", NoData is cleared. With 3 bands,
        // "0,<>,255" gives [0, null, 255] and "5" gives [5, null, null]; entries beyond the band
        // count are ignored.
        if (noData != null && !string.IsNullOrEmpty(valueString) && valueString.Split(',').Any(it => it != "<>"))
        {
          object[] values = new object[band.Value];
          string[] splits = (noData.Value as string).Split(',');
          for (int i = 0; i < band.Value; ++i)
          {
            double result = double.NaN;
            if (i < splits.Length && double.TryParse(splits[i], out result))
            {
              values[i] = result;
            }
            else
            {
              values[i] = null;
            }
          }

          _rasterInfo.NoData = values;
        }
        else
        {
          _rasterInfo.NoData = null;
        }

        // Rebuilds the spatial reference on the QueuedTask thread from the view's property set. A
        // horizontal factory code is preferred over WKT, and a vertical code over vertical WKT. If
        // neither vertical value is set, a horizontal-only reference is built. If there is neither
        // a horizontal code nor WKT, NativeSpatialReference is left unchanged.
        INativePropertySet props = DatasourcePropsVM.Propertyset;
        if (props != null)
        {
          await QueuedTask.Run(() =>
          {
            int code;
            string wkt;

            if (int.TryParse(props.GetValue("SpatialReferenceFactoryCode") as string, out code))
            {
              int vcsCode;
              string vcsWkt;
              if (int.TryParse(props.GetValue("VerticalSpatialReferenceFactoryCode") as string, out vcsCode))
              {
                _rasterInfo.NativeSpatialReference =
                  SpatialReferenceBuilder.CreateSpatialReference(code, vcsCode).ToCIMSpatialReference();
              }
              else if (!string.IsNullOrEmpty(vcsWkt = props.GetValue("VerticalSpatialReferenceWkt") as string))
              {
                _rasterInfo.NativeSpatialReference =
                  SpatialReferenceBuilder.CreateSpatialReference(code, vcsWkt).ToCIMSpatialReference();
              }
              else
              {
                _rasterInfo.NativeSpatialReference = SpatialReferenceBuilder.CreateSpatialReference(code).ToCIMSpatialReference();
              }
            }
            else if (!string.IsNullOrEmpty(wkt = props.GetValue("SpatialReferenceWkt") as string))
            {
              int vcsCode;
              string vcsWkt;
              if (int.TryParse(props.GetValue("VerticalSpatialReferenceFactoryCode") as string, out vcsCode))
              {
                _rasterInfo.NativeSpatialReference =
                  SpatialReferenceBuilder.CreateSpatialReference(wkt, vcsCode).ToCIMSpatialReference();
              }
              else if (!string.IsNullOrEmpty(vcsWkt = props.GetValue("VerticalSpatialReferenceWkt") as string))
              {
                _rasterInfo.NativeSpatialReference =
                  SpatialReferenceBuilder.CreateSpatialReference(wkt, vcsWkt).ToCIMSpatialReference();
              }
              else
              {
                _rasterInfo.NativeSpatialReference = SpatialReferenceBuilder.CreateSpatialReference(wkt).ToCIMSpatialReference();
              }
            }
          });
        }

        // Extent items are read by position as top, bottom, left and right, the same order
        // GetInfoPropertySet writes into ExtentInfo. The extent takes the spatial reference that
        // was just set above.
        var extent = new EnvelopeN();
        extent.YMax = (double)DatasourcePropsVM.Extent[0].Value;
        extent.YMin = (double)DatasourcePropsVM.Extent[1].Value;
        extent.XMin = (double)DatasourcePropsVM.Extent[2].Value;
        extent.XMax = (double)DatasourcePropsVM.Extent[3].Value;
        extent.SpatialReference = _rasterInfo.NativeSpatialReference;
        _rasterInfo.Extent = extent;

        // Marks the editor so that Commit writes the updated info, and flags the host as having
        // unsaved changes.
        IsModified = true;
        Host.SetDirty(true);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: Update value");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update value");
      }
    }

    /// <summary>
    /// Builds a property set in the layout that
    /// DatasourcePropertiesViewModel.InitializeAsyncInternal reads. It returns null when there is
    /// no info, when creating any property set yields null, or on an exception.
    /// </summary>
    private async Task<INativePropertySet> GetInfoPropertySet()
    {
      try
      {
        if (_rasterInfo == null)
        {
          return null;
        }

        INativePropertySet propSet = await DataSourcesRasterModule.CreatePropertySetAsync();
        if (propSet == null)
        {
          return null;
        }

        INativePropertySet rInfo = await DataSourcesRasterModule.CreatePropertySetAsync();
        if (rInfo == null)
        {
          return null;
        }

        ArcGIS.Core.Geometry.Envelope extent = await QueuedTask.Run(() => _rasterInfo.Extent.ToCoreGeometry<ArcGIS.Core.Geometry.Envelope>());

        // Rows and columns are derived from the extent and the cell size rather than stored. For
        // example, a width of 1000 with a cell size of 10 gives 100 columns, and the result may be
        // fractional.
        double rows = extent.Height / _rasterInfo.PixelSizeY;
        double columns = extent.Width / _rasterInfo.PixelSizeX;
        rInfo.SetValue("Columns", columns);
        rInfo.SetValue("Rows", rows);
        rInfo.SetValue("BandCount", _rasterInfo.BandCount);
        rInfo.SetValue("CellSizeX", _rasterInfo.PixelSizeX);
        rInfo.SetValue("CellSizeY", _rasterInfo.PixelSizeY);
        string depthString = _rasterInfo.PixelType.GetPixelDepthString();
        // The leading number of the pixel depth string is taken as bits per pixel, and the total
        // number of bits is converted to bytes by adding 7 and dividing by 8. For example, 100 ×
        // 100 pixels with 3 bands at 8 bits is 240000 bits, which gives 30000.875 bytes, shown as
        // "29.30 KB".
        double sizeInBytes = ((columns * rows * _rasterInfo.BandCount * int.Parse(depthString.Split()
          .First())) + 7) / 8;
        string uncompressedSize = string.Empty;
        // Uses the largest unit (GB, MB or KB) in which the size exceeds 1. A size of zero or less
        // shows as "Undefined".
        if (sizeInBytes / (1024.0 * 1024.0 * 1024.0) > 1)
        {
          uncompressedSize = string.Format("{0:0.00} GB", sizeInBytes / (1024.0 * 1024.0 * 1024.0), 1);
        }
        else if (sizeInBytes / (1024.0 * 1024.0) > 1)
        {
          uncompressedSize = string.Format("{0:0.00} MB", sizeInBytes / (1024.0 * 1024.0), 1);
        }
        else if (sizeInBytes / (1024.0) > 1)
        {
          uncompressedSize = string.Format("{0:0.00} KB", sizeInBytes / (1024.0), 1);
        }
        else if (sizeInBytes > 0)
        {
          uncompressedSize = string.Format("{0:0.00} B", sizeInBytes);
        }
        else
        {
          uncompressedSize = "Undefined";
        }

        rInfo.SetValue("UncompressedSize", uncompressedSize);
        rInfo.SetValue("PixelType", _rasterInfo.PixelType.GetPixelTypeString());
        rInfo.SetValue("PixelDepth", (int)_rasterInfo.PixelType);
        string noDataValues = string.Empty;
        // Writes one entry per band, with "<>" for a null value or for a band past the end of the
        // NoData array. This is the format UpdateInfo parses back. If NoData is null, the list
        // stays empty.
        if (_rasterInfo.NoData != null)
        {
          for (int i = 0; i < _rasterInfo.BandCount; ++i)
          {
            if (!string.IsNullOrEmpty(noDataValues))
              noDataValues += ",";

            var noDataValue = (_rasterInfo.NoData as object[]).ElementAtOrDefault(i);
            if (noDataValue != null)
            {
              noDataValues += noDataValue != null ? noDataValue.ToString() : null;
            }
            else
            {
              noDataValues += "<>";
            }
          }
        }
        rInfo.SetValue("NoDataValues", noDataValues);

        propSet.SetValue("RasterInfo", rInfo);
        propSet.SetValue("GeoDataXform", _geodataXForm);

        string bandNames = string.Empty;
        // Band names are generated from the band count only. For example, 3 bands give
        // "Band_1,Band_2,Band_3".
        for (int i = 0; i < _rasterInfo.BandCount; ++i)
        {
          bandNames += ("Band_" + (i + 1).ToString());

          if (i != _rasterInfo.BandCount - 1)
            bandNames += ",";
        }
        propSet.SetValue("BandNames", bandNames);

        INativePropertySet extentInfo = await DataSourcesRasterModule.CreatePropertySetAsync();
        if (extentInfo == null)
        {
          return null;
        }

        extentInfo.SetValue("Top", extent.YMax);
        extentInfo.SetValue("Bottom", extent.YMin);
        extentInfo.SetValue("Left", extent.XMin);
        extentInfo.SetValue("Right", extent.XMax);
        propSet.SetValue("ExtentInfo", extentInfo);

        INativePropertySet spatialRefInfo = null;
        // Queries the spatial reference twice on the QueuedTask thread. The first query uses the
        // WKID and WKT for the projected and geographic details, and the second uses the vertical
        // WKID for the vertical details. The codes and WKT stored here are what UpdateInfo reads
        // back.
        if (_rasterInfo.NativeSpatialReference != null)
        {
          spatialRefInfo = await QueuedTask.Run(() =>
            DataSourcesRasterModule.RasterPropertiesService.QuerySpatialReferenceInfo(
              _rasterInfo.NativeSpatialReference.WKID, _rasterInfo.NativeSpatialReference.WKT));
          propSet.SetValue("SpatialReferenceFactoryCode", _rasterInfo.NativeSpatialReference.WKID);
          propSet.SetValue("SpatialReferenceWkt", _rasterInfo.NativeSpatialReference.WKT);
          if (spatialRefInfo != null)
          {
            propSet.SetValue("ProjectedSpatialReferenceInfo", spatialRefInfo.GetValue("ProjectedSpatialReferenceInfo"));
            propSet.SetValue("GeographicSpatialReferenceInfo", spatialRefInfo.GetValue("GeographicSpatialReferenceInfo"));
          }

          spatialRefInfo = await QueuedTask.Run(() =>
            DataSourcesRasterModule.RasterPropertiesService.QuerySpatialReferenceInfo(
              _rasterInfo.NativeSpatialReference.VCSWKID, string.Empty));
          propSet.SetValue("VerticalSpatialReferenceFactoryCode", _rasterInfo.NativeSpatialReference.VCSWKID);
          if (spatialRefInfo != null)
          {
            propSet.SetValue("VerticalSpatialReferenceInfo", spatialRefInfo.GetValue("VerticalSpatialReferenceInfo"));
          }
        }

        INativePropertySet statistics = await DataSourcesRasterModule.CreatePropertySetAsync();
        if (statistics == null)
        {
          return null;
        }

        // Statistics are added only when they are loaded. They are taken from _statistics by band
        // index and keyed Band_1, Band_2 and so on, matching the band names.
        if (_statistics != null)
        {
          for (int i = 0; i < _rasterInfo.BandCount; ++i)
          {
            INativePropertySet bandStats = await DataSourcesRasterModule.CreatePropertySetAsync();
            if (bandStats == null)
            {
              return null;
            }

            RasterStatistics bandStatistics = _statistics[i];
            bandStats.SetValue("SkipFactorX", bandStatistics.SkipX);
            bandStats.SetValue("SkipFactorY", bandStatistics.SkipY);
            bandStats.SetValue("Minimum", bandStatistics.Min);
            bandStats.SetValue("Maximum", bandStatistics.Max);
            bandStats.SetValue("Mean", bandStatistics.Mean);
            bandStats.SetValue("StandardDeviation", bandStatistics.StandardDeviation);
            bandStats.SetValue("IgnoredValues", bandStatistics.Ignores as double[]);

            statistics.SetValue("Band_" + (i + 1).ToString(), bandStats);
          }

          propSet.SetValue("StatisticsInfo", statistics);
        }

        return propSet;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: GetInfoPropertySet");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: Update GetInfoPropertySet");
        return null;
      }
    }

    /// <summary>
    /// When a raster is given, its info and statistics are loaded only if none are held or if
    /// overwrite is true, while the geodata transform is always re-read from it. With no raster,
    /// the current fields are used as they are. The method then rebuilds the view, subscribes to
    /// each item, and marks the editor modified and the host dirty.
    /// </summary>
    private async void InitializeDatasourcePropertiesVM(IRasterFunctionInputRaster raster, bool overwrite = false)
    {
      try
      {
        if (raster != null)
        {
          if (_rasterInfo == null || overwrite)
          {
            _rasterInfo = raster.GetRasterInfo();
            // If the raster yields no info, the method stops before touching the view or the
            // modified state.
            if (_rasterInfo == null)
              return;
            // Fresh info from a raster resets the band-count limit to that raster's band count.
            _originalBandCount = _rasterInfo.BandCount;
          }

          // The geodata transform and statistics are read on the QueuedTask thread.
          await QueuedTask.Run(() =>
          {
            _geodataXForm = raster.GetRasterGeodataTransform();

            if (_statistics == null || overwrite)
            {
              _statistics = raster.GetRasterStatistics();
            }
          });
        }

        INativePropertySet propSet = await GetInfoPropertySet();
        if (propSet != null)
        {
          await DatasourcePropsVM.InitializeAsyncInternal(propSet);
        }

        // The items are replaced on each rebuild, so the handler is attached to the current items
        // each time.
        foreach (var item in DatasourcePropsVM.RasterInfo)
        {
          ((System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged += OnPropertyChanged;
        }

        IsModified = true;
        Host.SetDirty(true);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Begin: InitializeDatasourcePropertiesVM");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("End: InitializeDatasourcePropertiesVM");
      }
    }
  }
}
