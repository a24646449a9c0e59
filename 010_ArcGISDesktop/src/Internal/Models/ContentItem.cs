using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Models
{
  /// <summary>
  /// Represents a content item of a content search's results (ContentSearchResult.Items), read from the
  /// portal's JSON like <see cref="Group"/>.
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
    /// Gets or sets the item thumbnail image; unset, it is made once from the item's thumbnail path
    /// under ArcGISOnline.Url, as the group's is (null for an empty path). A search sets it again
    /// with the token added to its address.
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
