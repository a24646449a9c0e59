using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The engine's color mixers (the color editor's two-dimensional spectrum and its channel sliders), each known by the id that
  /// CreateColorMixerAsync gives: every call goes to the color service on the queued task thread.
  /// </summary>
  internal static class ColorManager
  {
    private static IColorService ColorService() => ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IColorService>();

    /// <summary>A new mixer of the given size and kind under the active view's color settings; its id.</summary>
    public static Task<int> CreateColorMixerAsync(int width, int height, int type, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().CreateColorMixer(width, height, type, Internal.Mapping.Utilities.CreateColorSettingsArgsFromActiveView(false)), progressor);

    /// <summary>The handle of the mixer's preview bitmap.</summary>
    public static Task<int> GetMixerPreviewAsync(int mixerId, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().GetColorMixerPreview(mixerId), progressor);

    /// <summary>Sets the mixer's color (its XML).</summary>
    public static Task SetColorMixerColorAsync(int mixerId, string colorXml, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().SetMixerColor(mixerId, colorXml), progressor);

    /// <summary>The XML of the mixer's color.</summary>
    public static Task<string> GetColorMixerColorAsync(int mixerId, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().GetMixerColor(mixerId), progressor);

    /// <summary>Sets the color component that the mixer spreads out.</summary>
    public static Task SetMixerComponentAsync(int mixerId, int component, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().SetMixerComponent(mixerId, component), progressor);

    /// <summary>Moves the mixer's position (0 to 1 across and down), which sets its color.</summary>
    public static Task SetColorMixerPositionAsync(int mixerId, float x, float y, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().SetColorMixerPosition(mixerId, x, y), progressor);

    /// <summary>Frees the mixer.</summary>
    public static Task ReleaseColorMixerAsync(int mixerId, Progressor progressor) =>
      QueuedTask.Run(() => ColorService().ReleaseColorMixer(mixerId), progressor);
  }
}
