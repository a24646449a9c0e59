/*
 * Holds a raster type choice as bindable properties, each setter going through SetProperty for
 * change notification, and carries a string callback from the constructor plus a close action the
 * owner can attach.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  public sealed class RasterTypeInfo : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
  {
    private ArcGIS.Core.CIM.CIMDataConnection _mosaicDatasetDataConnection;
    /// <summary>
    /// All three strings start empty rather than null, so bindings read an empty value before any
    /// set.
    /// </summary>
    private string _selectedRasterType = string.Empty, _paths = string.Empty, _paramName = string.Empty;

    public RasterTypeInfo(System.Action<string> rtChangedCallback)
    {
      // The callback is stored as given; null is not rejected here.
      this.RasterTypeChangedCallback = rtChangedCallback;
    }

    public string SelectedRasterType
    {
      get { return _selectedRasterType; }
      set { SetProperty(ref _selectedRasterType, value, () => SelectedRasterType); }
    }

    public string DataSourcePaths
    {
      get { return _paths; }
      set { SetProperty(ref _paths, value, () => DataSourcePaths); }
    }

    public ArcGIS.Core.CIM.CIMDataConnection MosaicDatasetDataConnection
    {
      get { return _mosaicDatasetDataConnection; }
      set { SetProperty(ref _mosaicDatasetDataConnection, value, () => MosaicDatasetDataConnection); }
    }

    public string ParamName
    {
      get { return _paramName; }
      set { SetProperty(ref _paramName, value, () => ParamName); }
    }

    public System.Action<string> RasterTypeChangedCallback { get; private set; }

    /// <summary>
    /// Only code in the same assembly can assign this handler.
    /// </summary>
    public System.Action OnCloseHandler { get; internal set; }
  }  
}
