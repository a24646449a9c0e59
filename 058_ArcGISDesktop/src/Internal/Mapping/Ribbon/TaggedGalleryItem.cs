using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// A Gallery item that contains a Tag and an enabled bool for 
  /// special processing such as a toggle.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  internal class TaggedGalleryItem<T> : GalleryItem
  {
    #region Disabled Properties
    /// <summary>
    /// Defaults to true. Only the constructor that takes an enabled flag can clear it, and
    /// AddDataGallery.Click ignores items whose Enabled is false.
    /// </summary>
    public bool Enabled { get; private set; } = true;

    /// <summary>
    /// Stays empty unless the constructor that takes the disabled texts is used.
    /// </summary>
    public string DisabledTooltip { get; private set; } = string.Empty;

    public string DisabledTooltipHeader { get; private set; } = string.Empty;

    #endregion Disabled Properties

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedGalleryItem{T}"/> class.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="text">The text.</param>
    /// <param name="imagePath">The image path.</param>
    /// <param name="tooltip">The tooltip.</param>
    /// <param name="group">The group.</param>
    public TaggedGalleryItem(T tag, string text, string imagePath = "", string tooltip = "", string group = "")
      : base(text, imagePath, tooltip, group)
    {
      this.Tag = tag;
    }

#pragma warning disable CS1591
    /// <summary>
    /// Takes an already-loaded image instead of an image path. The item is always enabled.
    /// </summary>
    public TaggedGalleryItem(T tag, string text, System.Windows.Media.ImageSource image = null, string tooltip = "", string group = "")
      : base(text, image, tooltip, group)
    {
      this.Tag = tag;
    }

    /// <summary>
    /// This is the only constructor that can create a disabled item and give it its own tooltip and
    /// header.
    /// </summary>
    public TaggedGalleryItem(bool enabled, string disabledTooltip, string disabledTooltipHeader,
                             T tag, string text, string imagePath = "", string tooltip = "", string group = "")
      : base(text, imagePath, tooltip, group)
    {
      this.Tag = tag;
      this.Enabled = enabled;
      this.DisabledTooltip = disabledTooltip;
      this.DisabledTooltipHeader = disabledTooltipHeader;
    }
#pragma warning restore CS1591
    #endregion Constructors

    #region Public properties and methods

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    /// <value>
    /// The tag.
    /// </value>
    public T Tag { get; private set; }

    #endregion Public properties and methods
  }
}
