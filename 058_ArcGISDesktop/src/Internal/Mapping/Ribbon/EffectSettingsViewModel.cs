using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The effect settings' view model: it holds the manager of the effect being set, which the effect
  /// color editor's view model is given.
  /// </summary>
  internal class EffectSettingsViewModel : ViewModelBase
  {
    public EffectSettingsViewModel(object effectManager)
    {
      EffectManager = effectManager;
    }

    public object EffectManager { get; }
  }
}
