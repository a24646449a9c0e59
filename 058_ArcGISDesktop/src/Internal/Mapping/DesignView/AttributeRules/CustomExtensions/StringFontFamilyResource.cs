using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions
{
  /// <summary>A text (<see cref="ResourceString"/>) in the font family that the application's resources hold under <see cref="Key"/>.</summary>
  internal class StringFontFamilyResource : MarkupExtension
  {
    public string Key { get; set; }

    public string ResourceString { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      var text = new TextBlock { Text = ResourceString };
      if (Application.Current?.TryFindResource(Key) is FontFamily fontFamily)
        text.FontFamily = fontFamily;
      return text;
    }
  }

  /// <summary>The icon font's glyphs the reviewer rule views show.</summary>
  internal static class OtherUnicodeIcons
  {
    public const string HelpCircled = "\uf059";
    public const string CirclePlus = "\uf055";
    public const string CircleMinus = "\uf056";
  }
}
