using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>What a style gallery shows: the kind of style item, the template of its cells and the kind's small image.</summary>
  internal class StyleGalleryControlVM : PropertyChangedBase
  {
    private StyleItemType _styleItemType = StyleItemType.Unknown;
    private DataTemplate _styleItemTemplate;
    private ImageSource _styleImage;

    public StyleItemType StyleItemType
    {
      get => _styleItemType;
      set => SetProperty(ref _styleItemType, value, () => StyleItemType);
    }

    public DataTemplate StyleItemTemplate
    {
      get => _styleItemTemplate;
      set => SetProperty(ref _styleItemTemplate, value, () => StyleItemTemplate);
    }

    public ImageSource StyleImage
    {
      get => _styleImage;
      set => SetProperty(ref _styleImage, value, () => StyleImage);
    }
  }
}
