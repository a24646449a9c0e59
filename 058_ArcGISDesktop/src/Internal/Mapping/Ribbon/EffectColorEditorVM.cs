using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The color editor's view model for an effect's color: each color edit is also handed to
  /// OnColorChangePreview, so the effect can show the color while it is edited.
  /// </summary>
  internal class EffectColorEditorVM : ColorEditorVM
  {
    public EffectColorEditorVM(CIMColor color, Action onColorChanged)
      : base(color, onColorChanged)
    {
    }

    public Action<CIMColor> OnColorChangePreview { get; set; }

    /// <summary>The effect settings' manager of the effect being edited.</summary>
    public object EffectManager { get; set; }

    public override async Task UpdateColor(string colorXml, ColorSlider slider)
    {
      await base.UpdateColor(colorXml, slider);
      OnColorChangePreview?.Invoke(Color);
    }

    public override async Task UpdateColor(CIMColor color)
    {
      await base.UpdateColor(color);
      OnColorChangePreview?.Invoke(Color);
    }
  }
}
