using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// While an ortho mapping image is opened in a viewer, the user's custom raster rendering defaults are switched off
  /// (DoAsync), so the image draws with the product's own; disposing restores the user's choice.
  /// </summary>
  internal sealed class OMRasterRenderingDefaultsOverrider : IDisposable
  {
    private bool? _enableCustomRenderingDefaults;

    private static IRasterSettingsInternal Settings => DataSourcesRasterModule.Current;

    public Task DoAsync() => QueuedTask.Run(() =>
    {
      var settings = Settings;
      if (settings == null || _enableCustomRenderingDefaults.HasValue)
        return;
      _enableCustomRenderingDefaults = settings.EnableCustomRenderingDefaults;
      settings.EnableCustomRenderingDefaults = false;
    });

    public void Dispose()
    {
      if (_enableCustomRenderingDefaults.HasValue && Settings != null)
        Settings.EnableCustomRenderingDefaults = _enableCustomRenderingDefaults.Value;
      _enableCustomRenderingDefaults = null;
    }
  }
}
