using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The view of an effect's settings (its DataContext an EffectSettingsViewModel); the effect color editor
  /// finds its effect manager through it.
  /// </summary>
  internal class EffectSettingsView : UserControl
  {
  }
}
