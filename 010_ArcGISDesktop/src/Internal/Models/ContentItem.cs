using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Models
{
  /// <summary>
  /// Represents a content item of a content search.
  /// </summary>
  [DataContract]
  public class ContentItem
  {
    ImageSource _thumbnail;

    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    [DataMember(Name = "id")]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the content thumbnail path.
    /// </summary>
    [DataMember(Name = "thumbnail")]
    public string ThumbnailPath { get; set; }

    /// <summary>
    /// Gets or sets the item thumbnail image; first read, it is made from the portal's content
    /// address, the item's id and its thumbnail path (null when the item has none).
    /// </summary>
    public ImageSource Thumbnail
    {
      get
      {
        if (_thumbnail == null && !string.IsNullOrEmpty(ThumbnailPath))
          _thumbnail = new BitmapImage(new Uri(ArcGISOnline.Url + "content/items/" + Id + "/info/" + ThumbnailPath));
        return _thumbnail;
      }
      set { _thumbnail = value; }
    }
  }
}
