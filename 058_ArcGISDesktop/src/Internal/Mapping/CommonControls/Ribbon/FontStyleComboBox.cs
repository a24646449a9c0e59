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
  /// The font style box: it lists the styles of the selected fonts' family, shows their style (none
  /// when they differ) and hands a style typed or chosen, with the fonts, to ApplyAsync.
  /// </summary>
  public abstract class FontStyleComboBox : ComboBox
  {
    private FontInfos _fonts;
    private bool _initializing;
    private bool _initialized;

    protected FontStyleComboBox()
    {
      IsEditable = true;
    }

    /// <summary>The fonts of what is selected.</summary>
    protected abstract Task<FontInfos> QuerySelectedFontsAsync();

    /// <summary>Applies the fonts; index i of each list describes the same font.</summary>
    public abstract Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations);

    public virtual bool IsEnabled() => true;

    /// <summary>Reads the fonts anew, lists their family's styles and shows their style.</summary>
    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      var fonts = await QuerySelectedFontsAsync();
      _fonts = fonts;
      var family = fonts?.fontNames?.FirstOrDefault(name => !string.IsNullOrEmpty(name));
      var info = family == null ? null : await QueuedTask.Run(() => ((IMappingSettingsInternal)MappingModule.Current).QueryFontInfo(family));
      var styles = fonts?.fontStyles?.Distinct().ToList();
      _initializing = true;
      try
      {
        CopyFrom(info?.FontStyles?.Select(style => (object)new ComboBoxItem(style)) ?? Enumerable.Empty<object>());
        Text = styles?.Count == 1 ? styles[0] ?? string.Empty : string.Empty;
      }
      finally
      {
        _initializing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    /// <summary>A style typed or chosen is applied to each of the fonts.</summary>
    protected override async void OnTextChange(string text)
    {
      var fonts = _fonts;
      if (_initializing || string.IsNullOrWhiteSpace(text) || fonts?.fontNames == null)
        return;
      await ApplyAsync(fonts.fontNames, Enumerable.Repeat(text, fonts.fontNames.Length).ToList(), fonts.fontTypes, fonts.fontVariations);
    }
  }
}
