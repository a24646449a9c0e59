using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>
  /// The one georeferencing editor of the application (DataSourcesRasterModule.GeoreferencingEditor): it holds the
  /// raster's current edit session and asks the engine's georeferencing service about it.
  /// </summary>
  internal sealed class GeoreferencingEditor
  {
    private static GeoreferencingEditor _instance;

    private GeoreferencingEditor()
    {
    }

    internal static GeoreferencingEditor Instance => _instance ??= new GeoreferencingEditor();

    /// <summary>The session being edited; null while none is open.</summary>
    internal GeoreferencingEditSession CurrentEditSession { get; private set; }

    /// <summary>The raster properties of the session's layer (cell size, resampling method, no data value, ...).</summary>
    internal Task<INativePropertySet> GetRasterPropsAsync(GeoreferencingEditSession session)
    {
      return QueuedTask.Run(() => DataSourcesRasterModule.GeoreferencingService.GetRasterProperties(session.SessionId));
    }

    /// <summary>Hands the options page's display settings (residual directions, symbols) to the engine, under their names.</summary>
    internal Task UpdateSettingsAsync(GeoreferencingSettings settings)
    {
      return QueuedTask.Run(() =>
      {
        var props = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
        props.SetValue(nameof(settings.Forward), settings.Forward);
        props.SetValue(nameof(settings.Inverse), settings.Inverse);
        props.SetValue(nameof(settings.ForwardInverse), settings.ForwardInverse);
        props.SetValue(nameof(settings.FromPointSymbol), settings.FromPointSymbol);
        props.SetValue(nameof(settings.FromPointIxMSymbol), settings.FromPointIxMSymbol);
        props.SetValue(nameof(settings.ToPointSymbol), settings.ToPointSymbol);
        props.SetValue(nameof(settings.LinkSymbol), settings.LinkSymbol);
        DataSourcesRasterModule.GeoreferencingService.UpdateSymbolSettings(props);
      });
    }
  }
}
