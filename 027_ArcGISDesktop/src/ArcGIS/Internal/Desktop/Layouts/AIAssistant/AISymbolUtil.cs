/*
 * Turns a free-text symbol request into one parsed Ask and sets its parts on each given symbol.
 * Both entry points parse once, then loop over the symbols, and report whether any property was
 * set. The result comes back as an already completed task, so no work runs asynchronously. A null
 * request or a null symbol array sets nothing and gives false.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>
  /// Applies a symbol ask in words (GetElementSymbolInstructions: "18pt bold red font", "blue background and a red border") to an
  /// element's symbols: a size in points, bold, italic and underline, a font name in quotes, and colors by name; a color followed by
  /// background or fill colors the fill, one followed by border, outline, stroke or line the outline, any other the symbol itself.
  /// </summary>
  internal static class AISymbolUtil
  {
    /// <summary>
    /// Only the first size is used: "18pt" gives 18, "12.5 points" gives 12.5.
    /// </summary>
    private static readonly Regex _size = new Regex(@"(\d+(?:\.\d+)?)\s*(?:pt|points?)\b", RegexOptions.IgnoreCase);
    private static readonly Regex _quoted = new Regex("['\"]([^'\"]+)['\"]");
    private static readonly string[] _fillWords = { "background", "fill" };
    private static readonly string[] _outlineWords = { "border", "outline", "stroke", "line" };

    internal static Task<bool> ParseAndApplyFontProperties(string symbolAsk, CIMTextSymbol[] symbols)
    {
      var ask = Parse(symbolAsk);
      bool changed = false;
      foreach (var symbol in symbols ?? new CIMTextSymbol[0])
      {
        if (ask.Size is double size) { symbol.Height = size; changed = true; }
        if (ask.Font != null) { symbol.FontFamilyName = ask.Font; changed = true; }
        // When both are asked for, the style becomes "Bold Italic".
        if (ask.Bold || ask.Italic) { symbol.FontStyleName = ask.Bold && ask.Italic ? "Bold Italic" : ask.Bold ? "Bold" : "Italic"; changed = true; }
        if (ask.Underline) { symbol.Underline = true; changed = true; }
        if (ask.Color != null) { symbol.SetColor(ask.Color); changed = true; }
      }
      return Task.FromResult(changed);
    }

    internal static Task<bool> ParseAndApplyGraphicProperties(string symbolAsk, CIMSymbol[] symbols)
    {
      var ask = Parse(symbolAsk);
      bool changed = false;
      foreach (var symbol in symbols ?? new CIMSymbol[0])
      {
        // A polygon takes the fill color, then the plain color. Other symbols take the plain
        // color, then the outline color. For example, "red border" colors a line symbol red.
        var color = symbol is CIMPolygonSymbol ? ask.Fill ?? ask.Color : ask.Color ?? ask.Outline;
        if (color != null) { symbol.SetColor(color); changed = true; }
        if (symbol is CIMPolygonSymbol polygon && ask.Outline != null) { polygon.SetOutlineColor(ask.Outline); changed = true; }
        if (ask.Size is double size) { symbol.SetSize(size); changed = true; }
      }
      return Task.FromResult(changed);
    }

    private sealed class Ask
    {
      public double? Size;
      public string Font;
      public bool Bold, Italic, Underline;
      public CIMColor Color, Fill, Outline;
    }

    private static Ask Parse(string symbolAsk)
    {
      var ask = new Ask();
      if (string.IsNullOrWhiteSpace(symbolAsk))
        return ask;
      var size = _size.Match(symbolAsk);
      if (size.Success)
        ask.Size = double.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture);
      var quoted = _quoted.Match(symbolAsk);
      if (quoted.Success)
        ask.Font = quoted.Groups[1].Value;
      // Quoted text is blanked before the word scan, so a font such as 'Arial Black' is not also
      // read as the color black. Only letter runs count as words, so "18pt" contributes "pt".
      var words = Regex.Matches(_quoted.Replace(symbolAsk, " ").ToLowerInvariant(), "[a-z]+").Select(m => m.Value).ToList();
      ask.Bold = words.Contains("bold");
      ask.Italic = words.Contains("italic");
      ask.Underline = words.Contains("underline") || words.Contains("underlined");
      for (int i = 0; i < words.Count; i++)
      {
        var color = ToColor(words[i]);
        if (color == null)
          continue;
        // A color followed by "shadow" is skipped, and because each slot uses ??=, the first
        // matching color is the one kept.
        var next = i + 1 < words.Count ? words[i + 1] : null;
        if (_fillWords.Contains(next)) ask.Fill ??= color;
        else if (_outlineWords.Contains(next)) ask.Outline ??= color;
        else if (next != "shadow") ask.Color ??= color;
      }
      return ask;
    }

    private static CIMColor ToColor(string word)
    {
      var color = System.Drawing.Color.FromName(word);
      // Unknown words and system colors such as "window" give no color.
      if (!color.IsKnownColor || color.IsSystemColor)
        return null;
      // The 0–255 alpha is scaled to 0–100, so an opaque color gives 100 and "transparent" gives
      // 0.
      return CIMColor.CreateRGBColor(color.R, color.G, color.B, color.A * 100.0 / 255.0);
    }
  }
}
