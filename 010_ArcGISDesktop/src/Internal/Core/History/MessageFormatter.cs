using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Core.History
{
  /// <summary>
  /// How the histories write a run's messages into their documents: a paragraph a message, styled by its type
  /// (errors red, warnings yellow, the run's definition and progress gray), the theme's brushes and header style.
  /// </summary>
  public static class MessageFormatter
  {
    private static readonly ConcurrentDictionary<GPMessageType, Style> _styles = new ConcurrentDictionary<GPMessageType, Style>();

    /// <summary>The theme's brush of the key; null where the theme has none.</summary>
    public static Brush system_brush(string key) => Application.Current?.MainWindow?.TryFindResource(key) as Brush;

    /// <summary>The theme's style of third level headers.</summary>
    public static readonly Lazy<Style> h3tbStyle = new Lazy<Style>(() => Application.Current?.MainWindow?.TryFindResource("H3TextBlock") as Style);

    /// <summary>The paragraph style of a message type.</summary>
    public static Style type2style(GPMessageType type)
    {
      return _styles.GetOrAdd(type, t =>
      {
        string key = t >= GPMessageType.Error ? "Esri_Red6"
          : t == GPMessageType.Warning ? "Esri_Yellow6"
          : t == GPMessageType.Informative ? null
          : "Esri_Gray140";
        var style = new Style(typeof(Paragraph));
        var brush = key == null ? null : system_brush(key);
        if (brush != null)
          style.Setters.Add(new Setter(TextElement.ForegroundProperty, brush));
        return style;
      });
    }

    /// <summary>A message's paragraph.</summary>
    public static Paragraph msg_format(GPMessageType type, string text) => new Paragraph(new Run(text)) { Style = type2style(type) };

    /// <summary>The error's or warning's icon set in a line of text.</summary>
    public static Inline make_image(bool error)
    {
      var image = new Image
      {
        Source = Application.Current?.MainWindow?.TryFindResource(error ? "GenericErrorStop16" : "GenericWarning16") as ImageSource,
        Width = 16,
        Height = 16,
        Margin = new Thickness(0, 0, 4, 0)
      };
      return new InlineUIContainer(image) { BaselineAlignment = BaselineAlignment.Center };
    }
  }
}
