using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public abstract partial class SymbolizerViewModelBase
  {
    /// <summary>The page the color scheme picker reports its picks to (set, reset, changed).</summary>
    public ISymbologyUpdateColorCallback ColorPaletteCallback { get; private set; }

    /// <summary>Readies the page's color scheme picker: its picks go to the callback.</summary>
    protected Task InitColorPalette(ISymbologyUpdateColorCallback colorCallback)
    {
      ColorPaletteCallback = colorCallback;
      NotifyPropertyChanged(nameof(ColorPaletteCallback));
      return Task.CompletedTask;
    }
  }
}
