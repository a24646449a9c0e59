using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// A style item as a style gallery lists it: the style it comes from, its key and category, its
/// XML and its preview, which it tells of when it is drawn.
/// </summary>
public partial class StyleItemInternal : INotifyPropertyChanged
{
  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>The path of the style the item comes from.</summary>
  public string Container { get; set; }

  /// <summary>The item's key in its style.</summary>
  public string ID { get; set; }

  /// <summary>The category the gallery groups the item under.</summary>
  public string Group { get; set; }

  /// <summary>The item's content as XML: the XML it was made with, else its CIM object's.</summary>
  public string ItemXml => _xml ?? _item?.ToXml();

  public Task<string> GetItemXmlAsync() => QueuedTask.Run(() => ItemXml);

  /// <summary>The preview drawn so far (none until BuildImage has drawn it).</summary>
  public ImageSource GetImage() => PreviewImage;

  /// <summary>Draws the preview in a 32 pixel patch on the queued thread, then tells of it.</summary>
  public async void BuildImage()
  {
    var image = await QueuedTask.Run(() =>
    {
      var buffer = GeneratePreviewBuffer(new PatchShapeArgs { patchWidth = 32, patchHeight = 32 }, false, null);
      if (buffer == null || buffer.GetSize() == 0)
        return null;
      var bitmap = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
      bitmap?.Freeze();
      return bitmap;
    });
    PreviewImage = image;
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PreviewImage)));
  }
}
