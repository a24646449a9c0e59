using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon combo box of the styles (Regular, Bold, ...) of the selected text's font: RefreshAsync lists
  /// the styles of the font that QuerySelectedFontsAsync reads and shows the selection's style (empty when
  /// the selection holds several); a style chosen goes to ApplyAsync with the selection's fonts.
  /// </summary>
  public abstract class FontStyleComboBox : ComboBox, IDisposable
  {
    private bool _initialized;
    private bool _showing;
    private FontInfos _fonts;

    protected abstract Task<FontInfos> QuerySelectedFontsAsync();

    public abstract Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations);

    public virtual bool IsEnabled() => true;

    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      _fonts = await QuerySelectedFontsAsync();
      string name = _fonts?.fontNames?.FirstOrDefault();
      var info = name == null ? null : await QueuedTask.Run(() => ((IMappingSettingsInternal)MappingModule.Current).QueryFontInfo(name));
      _showing = true;
      try
      {
        Clear();
        foreach (var style in info?.FontStyles ?? new List<string>())
          Add(new ComboBoxItem(style));
        var styles = _fonts?.fontStyles?.Distinct().ToArray();
        Text = styles?.Length == 1 ? styles[0] : string.Empty;
      }
      finally
      {
        _showing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    protected override async void OnSelectionChange(ComboBoxItem item)
    {
      if (_showing || item == null || _fonts?.fontNames == null)
        return;
      int count = _fonts.fontNames.Length;
      await ApplyAsync(_fonts.fontNames, Enumerable.Repeat(item.Text, count).ToList(), _fonts.fontTypes ?? new FontType[count], _fonts.fontVariations ?? new CIMFontVariation[count][]);
    }

    public virtual void Dispose() { }
  }
}
