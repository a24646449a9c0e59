/*
 * Picks a DataTemplate by the item's runtime type: Geometry gets GeometryTemplate, ImageSource and
 * Uri get ImageSourceTemplate, and strings go to ResolveStringDataTemplate. A string counts as an
 * image path if it starts with "/" or "pack:", otherwise as geometry if Geometry.Parse accepts it.
 * The per-instance Allow flags turn either test off, and they copy the static defaults only when
 * the selector is constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#nullable disable

namespace QuaneniaSoftware.Windows.Controls
{
  public class ImageTemplateSelector : DataTemplateSelector
  {
    public static bool DefaultAllowStringGeometry { get; set; } = true;

    public static bool DefaultAllowStringUri { get; set; } = true;

    public DataTemplate DefaultTemplate { get; set; }

    public DataTemplate GeometryTemplate { get; set; }

    public DataTemplate ImageSourceTemplate { get; set; }

    public bool AllowStringGeometry { get; set; } = DefaultAllowStringGeometry;

    public bool AllowStringUri { get; set; } = DefaultAllowStringUri;

    protected virtual DataTemplate ResolveStringDataTemplate(
      string data,
      DependencyObject container)
    {
      if (data != null)
      {
        // The path test runs first, so a string starting with "/" gets the image template without
        // any parse attempt.
        if (AllowStringUri && (data.StartsWith("/") || data.StartsWith("pack:", StringComparison.OrdinalIgnoreCase)))
          return ImageSourceTemplate;
        if (AllowStringGeometry)
        {
          try
          {
            // The parsed result is discarded, since this only tests validity; a FormatException
            // falls through to null.
            Geometry.Parse(data);
            return GeometryTemplate;
          }
          catch (FormatException)
          {
          }
        }
      }
      return null;
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      DataTemplate dataTemplate;
      if (!(item is Geometry))
      {
        switch (item)
        {
          case ImageSource _:
            dataTemplate = ImageSourceTemplate;
            break;
          case string data:
            dataTemplate = ResolveStringDataTemplate(data, container);
            break;
          case Uri _:
            dataTemplate = ImageSourceTemplate;
            break;
          default:
            dataTemplate = null;
            break;
        }
      }
      else
        dataTemplate = GeometryTemplate;
      DataTemplate template = dataTemplate;
      // A null item matches no case above, so it is the only item that gets DefaultTemplate; any
      // other unmatched item gets null.
      return item == null ? DefaultTemplate : template;
    }
  }
}
