using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts.Ribbon
{
  ///<summary>
  ///Group header or properties gallery item.
  ///</summary>
  public class ChartFormatGalleryItem<T> : ViewModelBase, IGalleryItem
  {
    #region Overrides

    ///<summary>
    ///Group (header row) or item has been toggled visible or not visible. This allows us to create Image only as needed to conserve memory
    ///On set visible if Image is null and ImageUri is not null create the Image
    ///</summary>
    public Visibility Visible
    {
      // Not raised through SetProperty, so bindings get no change notification for Visible.
      get { return _visible; }
      set
      {
        _visible = value;
        // Becoming visible loads the image from ImageUri only while Image is null; hiding never
        // releases it. With the main constructor Image is already set, so ImageUri is loaded here
        // only for items whose Image is still null.
        if (Visible == Visibility.Visible)
        {
          // create the image
          if (Image == null && !string.IsNullOrEmpty(ImageUri))
          {
            Image = new BitmapImage(new System.Uri(ImageUri));
          }
        }
      }
    }
    
    ///<summary>
    ///Item thumbnail.
    ///</summary>
    public ImageSource Thumbnail { get; set; }

    ///<summary>
    ///Group Visibility in a gallery drop-down.
    ///</summary>
    public bool? IsGroupVisible { get; set; }

    /// <summary>
    /// Item caption or header name.
    /// </summary>
    public string Caption { get { return Name; } }

    ///<summary>
    ///Group name matches with header row. Also used to group items in the properties gallery.
    ///</summary>
    public string Group { get; set; }

    ///<summary>
    ///Horizontally flips the image when RTL-flow is on such as for Arabic or Hebrew.
    ///</summary>
    public bool FlipImageRTL { get; set; }

    ///<summary>
    ///Item image URI.
    ///</summary>
    public string ImageUri { get; set; }

    ///<summary>
    ///Item image.
    ///</summary>
    public ImageSource Image { get; set; }

    #endregion Overrides

    /// <summary>
    /// Format type of the item.
    /// </summary>
    public T FormatType { get; set; }
    /// <summary>
    /// If the item is currently selected
    /// </summary>
    public bool IsSelected { get; set; }
    /// <summary>
    /// If the item is enabled
    /// </summary>
    public bool IsEnabled { get { return true; } }

    /// <summary>
    /// Name of the Chart format item.
    /// </summary>

    private string _name;
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }
    /// <summary>
    /// Items start hidden until a constructor sets visibility.
    /// </summary>
    private Visibility _visible = Visibility.Hidden;
    
    /// <summary>
    /// ChartFormat Gallery item.
    /// </summary>
    /// <param name="heading"></param>
    /// <param name="type"></param>
    /// <param name="imagePath"></param>
    /// <param name="image"></param>
    /// <param name="category"></param>
    internal ChartFormatGalleryItem(string heading, T type, string imagePath, ImageSource image = null, string category = "")
    {
      // Placeholder is a 2x2 one-bit indexed bitmap: 2 pixels x 1 bit fit in a 1-byte stride, and
      // zero bytes pick palette entry 0, Transparent.
      if (image == null)  //transparent image
        Image = BitmapSource.Create(2, 2, 96, 96, PixelFormats.Indexed1,
                    new BitmapPalette(new System.Collections.Generic.List<System.Windows.Media.Color> { System.Windows.Media.Colors.Transparent }),
                    new byte[] { 0, 0, 0, 0 }, 1);
      else
        Image = image;

      ImageUri = imagePath;
      Name = heading;
      FormatType = type;
      Group = category;
      // Set last so ImageUri and Image are already assigned when the visibility logic runs.
      Visible = Visibility.Visible;
    }

    /// <summary>
    /// Create a ChartFormatGallery copy item.
    /// </summary>
    /// <param name="item"></param>
    internal ChartFormatGalleryItem(ChartFormatGalleryItem<T> item)
    {
      // Copies only Name, ImageUri, FormatType, Image and Visible; Group, Thumbnail and IsSelected
      // keep their defaults.
      Name = item.Name;
      ImageUri = item.ImageUri;
      FormatType = item.FormatType;
      Image = item.Image;
      Visible = item.Visible;
    }

    /// <summary>
    /// Blank Constructor
    /// </summary>
    public ChartFormatGalleryItem()
    {

    }

    /// <summary>
    /// Copy the item
    /// </summary>
    internal virtual void CopyItem(ChartFormatGalleryItem<T> item)
    {
      Name = item.Name;
      ImageUri = item.ImageUri;
      FormatType = item.FormatType;
      Image = item.Image;
      Visible = item.Visible;
    }

    /// <summary>
    /// destructor
    /// </summary>
    ~ChartFormatGalleryItem()
    {
      // Hiding only stores the value; the Visible setter acts only when an item becomes visible.
      Visible = Visibility.Hidden;
    }
  }
}
