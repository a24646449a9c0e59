using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>An item of a symbology picker's gallery: its picture, group, heading and description, and whether it shows.</summary>
  public partial class RendererGalleryItem : PropertyChangedBase
  {
    private Visibility _visible;

    public RendererGalleryItem(string description, ImageSource image, string group, string heading)
    {
      Description = description;
      Image = image;
      Group = group;
      Heading = heading;
    }

    public string Description { get; }
    public ImageSource Image { get; }
    public string Group { get; }
    public string Heading { get; }

    public Visibility Visible { get => _visible; set => SetProperty(ref _visible, value); }
  }
}
