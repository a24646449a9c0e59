/*
 * Gallery item that carries a typed tag along with an enabled flag and disabled tooltip text.
 * AddDataGallery switches on the tag and ignores items whose Enabled is false.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class TaggedGalleryItem<T> : GalleryItem
  {
    public bool Enabled { get; private set; } = true;
    public string DisabledTooltip { get; private set; } = string.Empty;
    public string DisabledTooltipHeader { get; private set; } = string.Empty;

    /// <summary>
    /// This overload leaves Enabled true and both disabled tooltips empty.
    /// </summary>
    public TaggedGalleryItem(T tag, string text, string imagePath = "", string tooltip = "", string group = "")
    : base(text, imagePath, tooltip, group)
    {
      Tag = tag;
    }

    /// <summary>
    /// Only this overload can create a disabled item.
    /// </summary>
    public TaggedGalleryItem(bool enabled, string disabledTooltip, string disabledTooltipHeader, T tag, string text, string imagePath = "", string tooltip = "", string group = "")
      : base(text, imagePath, tooltip, group)
    {
      Tag = tag;
      Enabled = enabled;
      DisabledTooltip = disabledTooltip;
      DisabledTooltipHeader = disabledTooltipHeader;
    }

    /// <summary>
    /// Read-only outside the constructors, so an item's action cannot change after it is added.
    /// </summary>
    public T Tag { get; private set; }
  }
}
