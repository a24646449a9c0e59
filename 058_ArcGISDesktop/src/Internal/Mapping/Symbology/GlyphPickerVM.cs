/*
 * View model for a glyph picker: it turns a font's Unicode range descriptions into selectable
 * ranges, turns the selected range into glyph items, and keeps the selected range, glyph and
 * character index in step. Initialize sets the font, rebuilds the ranges, picks the range holding
 * the current index and then sets the requested index, which selects the matching glyph. Selecting
 * a range rebuilds Glyphs, and selecting a glyph writes its code back to CharacterIndex, which
 * reselects range and glyph. Font changes arrive through the callback handed to FontViewModel; a
 * new family, style or type rebuilds the ranges, while a new variation alone rebuilds only the
 * glyphs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class GlyphPickerVM : ViewModelBase
  {
    /// <summary>
    /// Named set of character codes, built either from one inclusive span or from individual codes;
    /// Contains and RemoveIndexes scan the list linearly.
    /// </summary>
    public class GlyphUnicodeRange
    {
      public string Name;
      public List<int> CharIndexes = new List<int>();

      public GlyphUnicodeRange(string name)
      {
        Name = name;
      }

      public override string ToString()
      {
        return Name;
      }

      /// <summary>
      /// Adds every code from low to high inclusive, so AddRange(65, 67) adds 65, 66 and 67, and
      /// low greater than high adds nothing; duplicates are kept.
      /// </summary>
      public void AddRange(int low, int high)
      {
        for (int i = low; i <= high; i++)
          CharIndexes.Add(i);
      }

      /// <summary>
      /// List.Remove drops only the first occurrence of each code, so a code added twice remains
      /// once; codes not present are ignored.
      /// </summary>
      public void RemoveIndexes(List<int> idxs)
      {
        foreach (var idx in idxs)
          CharIndexes.Remove(idx);
      }

      public bool Contains(int charIndex)
      {
        return CharIndexes.Contains(charIndex);
      }
    }

    #region Glyph
    /// <summary>
    /// One selectable character of a given font, whose preview bitmap is rendered lazily on a
    /// background task.
    /// </summary>
    public class Glyph : PropertyChangedBase
    {
      private ImageSource _Preview;
      public Glyph(string fontFamilyName, string fontStyleName, FontType fontType, CIMFontVariation[] fontVariationSettings, int charIndex)
      {
        Font = fontFamilyName;
        FontStyle = fontStyleName;
        FontType = fontType;
        FontVariationSettings = fontVariationSettings;
        CharacterIndex = charIndex;
      }

      public string Font { get; set; }
      public string FontStyle { get; set; }
      public FontType FontType { get; set; }
      public CIMFontVariation[] FontVariationSettings { get; set; }
      /// <summary>
      /// Convert.ToChar throws OverflowException for codes outside 0 to 65535, so Text works only
      /// for single UTF-16 code units.
      /// </summary>
      public string Text { get { return new string(Convert.ToChar(this.CharacterIndex), 1); } }

      public int CharacterIndex { get; set; }

      /// <summary>
      /// The first read returns null and starts a render; when the render completes, the change
      /// notification makes bindings read again and receive the cached image.
      /// </summary>
      public ImageSource Preview
      {
        get
        {
          if (_Preview != null)
            return _Preview;

          // async generate an image
          BuildImage();
          return null;
        }
      }

      /// <summary>
      /// Renders a 36 by 36 preview buffer off the UI thread; if bitmap creation throws, the
      /// exception is swallowed and the preview stays null.
      /// </summary>
      private async void BuildImage()
      {
        await BackgroundTask.Run(
           () =>
          {
            var buffer = SymbolUtil.GenerateGlyphPreviewBuffer(Font, FontStyle, FontType, FontVariationSettings, CharacterIndex, 36, 36, 0);
            if (buffer != null)
            {
              try
              {
                _Preview = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), 36, 36);
                NotifyPropertyChanged(() => Preview);
              }
              catch { }
            }
          }
  , BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);

      }
    }
    #endregion

    #region Private Fields

    FontViewModel _fontVM;
    bool _InitializingFonts;

    GlyphUnicodeRange _selectedUnicodeRange;
    int _characterIndex;
    Glyph _selectedGlyph;

    #endregion

    public GlyphPickerVM()
      : base()
    {
      _InitializingFonts = false;
      // The font view model reports the user's font choices back through SelectedFontsChanged.
      _fontVM = new FontViewModel(SelectedFontsChanged);
    }

    #region Public API
    /// <summary>
    /// An empty family name falls back to the last font chosen in settings, then to a fixed default
    /// marker font. Ranges are built and one is selected, which builds the glyphs, before
    /// CharacterIndex is set, so the index setter finds glyphs to select.
    /// </summary>
    public void Initialize(string fontFamilyName, string fontStyleName, FontType fontType, CIMFontVariation[] fontVariationSettings, int characterIndex)
    {
      // preview displays
      if (string.IsNullOrEmpty(fontFamilyName))
      {
        var set = Settings.Default;
        if (set != null)
          fontFamilyName = set.LastChosenFontName;
        if (string.IsNullOrEmpty(fontFamilyName))
          fontFamilyName = "ESRI Default Marker";
      }

      _fontVM.Initialize(fontFamilyName, fontStyleName, fontType, fontVariationSettings);
      FontFamilyName = fontFamilyName;
      FontStyleName = fontStyleName;
      FontType = fontType;
      FontVariationSettings = fontVariationSettings;
      // Cleared so that OK stays disabled until the index or the user selects a glyph in the
      // rebuilt list.
      SelectedGlyph = null;

      // build unicode ranges for current font
      BuildUnicodeRanges();
      // Matches against the index still held from before; the range setter then builds glyphs and
      // selects the one for that index.
      UpdateUnicodeRange();

      // character index - glyphs built when symbol unicode range is selected
      CharacterIndex = characterIndex;
    }

    public FontViewModel FontVM { get { return _fontVM; } }

    public bool InitializingFonts
    {
      get
      {
        return _InitializingFonts;
      }
      set
      {
        _InitializingFonts = value;
        NotifyPropertyChanged(() => InitializingFonts);
      }
    }

    /// <summary>
    /// Only element 0 of each array is applied; empty arrays or arrays of differing lengths leave
    /// the state unchanged.
    /// </summary>
    private void SelectedFontsChanged(string[] fontNames, string[] fontStyles, FontType[] fontTypes, CIMFontVariation[][] fontVariations)
    {
      if ((fontNames == null) || (fontStyles == null) || (fontNames.Length < 1) || (fontNames.Length != fontStyles.Length) ||
          (fontNames.Length != fontTypes.Length) || fontNames.Length != fontVariations.Length)
        return;

      // A change of family, style or type needs new ranges, whereas a variation change keeps the
      // ranges and only rebuilds glyphs so their previews use the new variation.
      bool isDiffFont = (FontFamilyName != fontNames[0]) || (FontStyleName != fontStyles[0]) || (FontType != fontTypes[0]);
      bool isDiffVariation = !TextSymbolUtils.AreFontVariationsEqual(FontVariationSettings, fontVariations[0]);
      FontFamilyName = fontNames[0];
      FontStyleName = fontStyles[0];
      FontType = fontTypes[0];
      FontVariationSettings = fontVariations[0];
      if (isDiffFont)
      {
        BuildUnicodeRanges();
        UpdateUnicodeRange();
      }
      if (!isDiffFont && isDiffVariation)
      {
        BuildGlyphs();
        UpdateGlyph();
      }
      // The family name is recorded only when settings are available, and Initialize reads it back
      // when it is given no font.
      var set = Settings.Default;
      if (set != null)
      {
        set.LastChosenFontName = FontFamilyName;
        set.Save();
      }
      // pass the selected fonts updates back to the fontVM 
      _fontVM.Initialize(FontFamilyName, FontStyleName, FontType, FontVariationSettings);
    }

    #endregion

    #region Public Properties

    public ObservableCollection<GlyphUnicodeRange> UnicodeRanges { get; set; }

    /// <summary>
    /// Assigning the range already selected does nothing, because SetProperty reports no change; a
    /// new range rebuilds Glyphs and reselects the glyph for the current index, while null empties
    /// the list.
    /// </summary>
    public GlyphUnicodeRange SelectedUnicodeRange
    {
      get
      {
        return _selectedUnicodeRange;
      }
      set
      {
        if (SetProperty(ref _selectedUnicodeRange, value, () => SelectedUnicodeRange))
        {
          // when this changes generate the glyphs
          if (_selectedUnicodeRange != null)
          {
            BuildGlyphs();
            UpdateGlyph();
          }
          else
          {
            Glyphs.Clear();
          }
        }
      }
    }

    /// <summary>
    /// Changes cascade only when the value differs. The range is updated first so that glyphs for
    /// the new index exist before UpdateGlyph searches them.
    /// </summary>
    public int CharacterIndex
    {
      get
      {
        return _characterIndex;
      }
      set
      {
        if (SetProperty(ref _characterIndex, value, () => CharacterIndex))
        {
          UpdateUnicodeRange();
          UpdateGlyph();
        }
      }
    }

    public ObservableCollection<Glyph> Glyphs { get; private set; }
    public Glyph SelectedGlyph
    {
      get
      {
        return _selectedGlyph;
      }
      // Picking a glyph sets CharacterIndex, whose setter selects this same glyph again, and
      // SetProperty then ignores that repeat. IsOkEnabled is notified on every assignment, whether
      // or not the value changed.
      set
      {
        if (SetProperty(ref _selectedGlyph, value, () => SelectedGlyph))
        {
          if (_selectedGlyph != null)
          {
            CharacterIndex = _selectedGlyph.CharacterIndex;
          }
        }

        NotifyPropertyChanged(() => IsOkEnabled);
      }
    }

    public bool IsOkEnabled
    {
      get { return SelectedGlyph != null; }
    }

    public string FontFamilyName { get; set; }
    public string FontStyleName { get; set; }
    public FontType FontType { get; set; }
    public CIMFontVariation[] FontVariationSettings { get; set; }
    #endregion

    #region Private methods

    /// <summary>
    /// Picks the first range whose codes include the current index, otherwise the first range, or
    /// null when the font reported none. For example, index 9731 with ranges 0 to 127 and 9728 to
    /// 9983 selects the second range.
    /// </summary>
    private void UpdateUnicodeRange()
    {
      foreach (var cm in this.UnicodeRanges)
      {
        if (cm.Contains(_characterIndex))
        {
          SelectedUnicodeRange = cm;
          return;
        }
      }

      if (UnicodeRanges.Count > 0)
        SelectedUnicodeRange = UnicodeRanges[0];
      else
        SelectedUnicodeRange = null;
    }

    /// <summary>
    /// Selects the glyph whose code equals the current index; if none matches, the previous
    /// selection is left unchanged.
    /// </summary>
    private void UpdateGlyph()
    {
      if ((Glyphs == null) || (Glyphs.Count == 0))
      {
        SelectedGlyph = null;
        return;
      }

      foreach (var cm in this.Glyphs)
      {
        if (cm.CharacterIndex == _characterIndex)
        {
          SelectedGlyph = cm;
          return;
        }
      }
    }

    /// <summary>
    /// Replaces the collection instead of clearing it, so bindings receive the new instance through
    /// the notification at the end. int.Parse with default settings reads each number as decimal
    /// and throws on malformed text.
    /// </summary>
    private void BuildUnicodeRanges()
    {
      UnicodeRanges = new ObservableCollection<GlyphUnicodeRange>();
      var unicodeRanges = ServiceManager.Find<IStyleService>().GetFontUnicodeRanges(FontFamilyName, FontStyleName, FontType);
      if (unicodeRanges != null)
      {
        foreach (var range in unicodeRanges)
        {
          // first one is range name: eg. U2600 - Miscellaneous Symbols
          // next are range indices
          // looks either like <name>;from;hh;to;gg or <name>;i1;i2;...
          var indices = range.Split(';');
          var count = indices.Count();
          var map = new GlyphUnicodeRange(indices[0]);
          UnicodeRanges.Add(map);
          // For example, "Name;from;32;to;126" yields codes 32 through 126, "Name;65;66" yields 65
          // and 66, and a name alone yields an empty range.
          if ((count == 5) && (indices[1] == "from") && (indices[3] == "to"))
          {
            int low = int.Parse(indices[2]);
            int high = int.Parse(indices[4]);
            map.AddRange(low, high);
          }
          else
          {
            for (int i = 1; i < count; i++)
            {
              int val = int.Parse(indices[i]);
              map.AddRange(val, val);
            }
          }
        }
      }
      NotifyPropertyChanged(() => UnicodeRanges);
    }

    /// <summary>
    /// Requires a non-null SelectedUnicodeRange. It creates one Glyph per code using the current
    /// font settings, and previews render only when a view reads them.
    /// </summary>
    private void BuildGlyphs()
    {
      var list = new List<Glyph>();
      foreach (var i in this.SelectedUnicodeRange.CharIndexes)
      {
        Glyph glyph = new Glyph(FontFamilyName, FontStyleName, FontType, FontVariationSettings, i);
        list.Add(glyph);
      }
      Glyphs = new ObservableCollection<Glyph>(list);
      NotifyPropertyChanged(() => Glyphs);
    }
    #endregion
  }
}
