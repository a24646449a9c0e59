/*
 * Gallery item that carries a typed tag object, enabled and selected flags, and a disabled text,
 * alongside the text, image, tooltip and group passed to GalleryItem. All four extra values are
 * fixed at construction and exposed read-only, so changing them means building a new item.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal class TaggedGalleryItem<T> : GalleryItem where T : class
  {
    T _tag;
    bool _isEnabled;
    bool _isSelected;
    string _disabledText = string.Empty;

    public TaggedGalleryItem(T tag, string text, string imagePath = "", string tooltip = "", string group = "",
      bool isEnabled = true, bool isSelected = false, string disabledText = "") : base(text, imagePath, tooltip, group)
    {
      _tag = tag;
      _isEnabled = isEnabled;
      _isSelected = isSelected;
      _disabledText = disabledText;
    }

    public T Tag
    {
      get { return _tag; }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
    }

    public string DisabledText
    {
      get { return _disabledText; }
    }

  }
}
