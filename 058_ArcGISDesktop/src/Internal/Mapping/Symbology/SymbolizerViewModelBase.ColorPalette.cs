using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public abstract partial class SymbolizerViewModelBase
  {
    private bool _colorPaletteLoaded;

    /// <summary>True while the page has a color menu whose palette has not been loaded since it was readied.</summary>
    protected bool ReloadColorPalette() => ColorPaletteCallback != null && !_colorPaletteLoaded;

    /// <summary>Loads the color menu's palette again: the menu bound to the page's callback is read anew.</summary>
    protected Task RefreshColorPalette()
    {
      _colorPaletteLoaded = ColorPaletteCallback != null;
      NotifyPropertyChanged(nameof(ColorPaletteCallback));
      return Task.CompletedTask;
    }

    /// <summary>The page's color menu no longer reports to the callback.</summary>
    protected void DisposeColorPalette(ISymbologyUpdateColorCallback colorCallback)
    {
      if (ColorPaletteCallback != colorCallback)
        return;
      ColorPaletteCallback = null;
      _colorPaletteLoaded = false;
    }
  }
}
