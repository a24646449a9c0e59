using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Mapping.Symbology.Editing.Templates
{
  /// <summary>The view of an edited ramp: the preview of its template's ramp.</summary>
  public class ColorRampGalleryView : UserControl
  {
    public ColorRampGalleryView()
    {
      var preview = new Image { Stretch = System.Windows.Media.Stretch.Fill, Margin = new System.Windows.Thickness(5) };
      preview.SetBinding(Image.SourceProperty, new Binding("Ramp.PreviewImage"));
      Content = preview;
    }
  }

  /// <summary>The view of an edited multipart ramp.</summary>
  public class ColorRampMultipartGalleryView : ColorRampGalleryView
  {
  }

  /// <summary>The view of an edited preset ramp.</summary>
  public class NamedColorRampGalleryView : ColorRampGalleryView
  {
  }

  /// <summary>The view of an edited continuous (multicolor) ramp.</summary>
  public class PolarColorRampGalleryView : ColorRampGalleryView
  {
  }

  /// <summary>The view of an edited random ramp.</summary>
  public class RandomColorRampGalleryView : ColorRampGalleryView
  {
  }
}
