using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Base for the sub-pages (tabs) of a tabbed network dataset property page: each sub-page shows
  /// one item type of its parent page and reports its validity to it.
  /// </summary>
  internal abstract class GenericSubPageBase<T> : CoreSubPageBase where T : struct, Enum
  {
    protected GenericSubPageBase(T itemType, NetworkDatasetTabbedProjectItemPropertyPageBase<T> parentPage, string caption)
      : base(caption)
    {
      ItemType = itemType;
      GenericParentPage = parentPage;
    }

    /// <summary>
    /// The item type of the parent page that this sub-page shows.
    /// </summary>
    public T ItemType { get; }

    public NetworkDatasetTabbedProjectItemPropertyPageBase<T> GenericParentPage { get; }

    /// <summary>
    /// The filter of the sub-page's item view; a derived page narrows it. Null items never pass.
    /// </summary>
    internal virtual bool Item_Filter(object item)
    {
      return item != null;
    }

    /// <summary>
    /// The parent page is valid only while all its sub-pages are.
    /// </summary>
    public override void ValidateContainer()
    {
      GenericParentPage?.ValidateSubPages();
    }
  }
}
