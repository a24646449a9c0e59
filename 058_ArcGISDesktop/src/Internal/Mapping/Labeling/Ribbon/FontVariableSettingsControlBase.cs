using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// The variable font settings on the ribbon: it shows the variation settings of the selected
  /// fonts and hands settings changed, with the fonts, to ApplyAsync.
  /// </summary>
  public abstract class FontVariableSettingsControlBase : CustomControl
  {
    private FontInfos _selectedFonts;

    /// <summary>The fonts of what is selected, as RefreshAsync last read them.</summary>
    public FontInfos SelectedFonts
    {
      get => _selectedFonts;
      private set => SetProperty(ref _selectedFonts, value, nameof(SelectedFonts));
    }

    protected abstract Task<FontInfos> QuerySelectedFontsAsync();

    /// <summary>Applies the fonts; index i of each list describes the same font.</summary>
    public abstract Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations);

    public virtual bool IsEnabled() => true;

    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      SelectedFonts = await QuerySelectedFontsAsync();
    }

    protected override void OnUpdate() => Enabled = IsEnabled();
  }
}
