using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The image shown for an item that has no image or thumbnail of its own: the application's
  /// image resource named after the item type (typeID16 or typeID32) when there is one, else a
  /// tile generated with the type's caption. Images are kept per type and size until Dispose.
  /// </summary>
  internal static class ProjectImage
  {
    private static readonly Dictionary<string, ImageSource> _images = new Dictionary<string, ImageSource>();
    private static readonly object _lock = new object();
    private static readonly Brush DefaultBackground = CreateFrozenBrush(Color.FromRgb(0xE5, 0xE5, 0xE5));
    private static readonly Brush Foreground = CreateFrozenBrush(Color.FromRgb(0x4C, 0x4C, 0x4C));

    public static ImageSource GetImage(string typeID) => GetImage(typeID, string.Empty, false, null);

    public static ImageSource GetImage(ItemBaseVM item, bool large) =>
      item == null ? null : GetImage(item.ItemTypeID, item.DisplayType, large, null);

    public static ImageSource GetImage(string typeID, string caption, bool large, Brush background)
    {
      typeID ??= string.Empty;
      string key = $"{typeID}|{caption}|{(large ? 32 : 16)}";
      lock (_lock)
      {
        if (_images.TryGetValue(key, out var cached))
          return cached;
      }
      var image = Application.Current?.TryFindResource(typeID + (large ? "32" : "16")) as ImageSource
        ?? CreateTile(string.IsNullOrEmpty(caption) ? typeID : caption, large, background ?? DefaultBackground);
      lock (_lock)
        _images[key] = image;
      return image;
    }

    /// <summary>Drops the kept images.</summary>
    public static void Dispose()
    {
      lock (_lock)
        _images.Clear();
    }

    /// <summary>A square tile with the caption's first letters (e.g. "map_mapx" gives "MA").</summary>
    private static ImageSource CreateTile(string caption, bool large, Brush background)
    {
      double size = large ? 32 : 16;
      string letters = string.Empty;
      foreach (char c in caption ?? string.Empty)
      {
        if (char.IsLetterOrDigit(c))
          letters += char.ToUpperInvariant(c);
        if (letters.Length == (large ? 2 : 1))
          break;
      }
      var text = new FormattedText(letters, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
        new Typeface("Segoe UI"), size / 2, Foreground, 1.0);
      var group = new DrawingGroup();
      using (var context = group.Open())
      {
        context.DrawRectangle(background, null, new Rect(0, 0, size, size));
        context.DrawText(text, new Point((size - text.Width) / 2, (size - text.Height) / 2));
      }
      var image = new DrawingImage(group);
      image.Freeze();
      return image;
    }

    private static Brush CreateFrozenBrush(Color color)
    {
      var brush = new SolidColorBrush(color);
      brush.Freeze();
      return brush;
    }
  }
}
