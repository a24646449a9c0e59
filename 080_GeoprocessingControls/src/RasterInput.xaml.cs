/*
 * Holds a raster input whose data source paths depend on a raster type chosen in another control.
 * When a value arrives, setValueRaw finds that rasterType control. If the type name changed or no
 * paths are loaded, it builds and initializes a new RasterTypeDataSourceInfo. Changes to that
 * object's Paths flow back through the PropertyChanged handler, which rewrites Value from the
 * paths.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using ArcGIS.Desktop.Mapping;

namespace Geoprocessing.Controls
{
  [ValueControlBase.gpControl("component/raster/rasterInput.xaml")]
  class rasterInput : ValueControlBase
  {
    private RasterTypeDataSourceInfo _rasterTypeDataSourceInfo = new RasterTypeDataSourceInfo();

    public rasterInput()
    {
      // This subscription lets path changes on the initial info update Value; the finalizer
      // removes it.
      _rasterTypeDataSourceInfo.PropertyChanged += _rasterTypeDataSourceInfo_PropertyChanged;
    }

    ~rasterInput()
    {
      _rasterTypeDataSourceInfo.PropertyChanged -= _rasterTypeDataSourceInfo_PropertyChanged;
    }

    protected override void assignType(System.Xml.Linq.XElement typeXml)
    {
      base.assignType(typeXml);
    }

    /// <summary>
    /// Because this is async void, no caller can observe its exceptions, so they are caught and
    /// traced below.
    /// </summary>
    public override async void setValueRaw(string val)
    {
      try
      {
        base.setValueRaw(val);

        // The first dependency must be a rasterType with a non-empty Value; otherwise nothing is
        // computed.
        var ctls = _host.GetDependency(this);
        // only compute data source paths if a raster type is present
        if (ctls == null || ctls.Length < 1) return;
        var parentRasterType = ctls[0] as rasterType;
        if (parentRasterType == null) return;
        string rasterTypeName = parentRasterType.Value;
        if (string.IsNullOrEmpty(rasterTypeName)) return;

        // The name comparison ignores case. The old info stays current until InitializeAsync
        // completes, and then the new one is swapped in, subscribed and announced.
        if (string.Compare(_rasterTypeDataSourceInfo.RasterTypeName, rasterTypeName, true) != 0 || _rasterTypeDataSourceInfo.Paths == null)
        {
          var ds = new RasterTypeDataSourceInfo();
          await ds.InitializeAsync(rasterTypeName, val);
          _rasterTypeDataSourceInfo = ds;
          _rasterTypeDataSourceInfo.PropertyChanged += _rasterTypeDataSourceInfo_PropertyChanged;
          notify(() => RasterTypeDataSourceInfo);
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
      }
    }

    public RasterTypeDataSourceInfo RasterTypeDataSourceInfo
    {
      get { return _rasterTypeDataSourceInfo; }
      set { _rasterTypeDataSourceInfo = value; }
    }

    private void _rasterTypeDataSourceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is RasterTypeDataSourceInfo && e.PropertyName == nameof(RasterTypeDataSourceInfo.Paths))
      {
        if (_rasterTypeDataSourceInfo != null)
        {
          var value = _rasterTypeDataSourceInfo.GetPathsAsValue();
          // Value is assigned only on a change, so an unchanged path list does not reassign it.
          if (Value != value)
          {
            Value = value;
          }
        }
      }
    }
  }
}
