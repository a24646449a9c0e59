/*
 * Base for source settings sub-pages that gives typed access to the parent property page and its
 * schema properties, and lets only active data source items through the filter.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal abstract class SourceSettingsSubPageBase : GenericSubPageBase<SourceSettingsItemType>
  {
    #region Constructor
    protected SourceSettingsSubPageBase(SourceSettingsItemType itemType, SourceSettingsPropertyPage parentPage, string caption) : base(itemType, parentPage, caption)
    {
    }
    #endregion

    #region Properties and Public Members

    /// <summary>
    /// Null when the generic parent is not a SourceSettingsPropertyPage.
    /// </summary>
    public SourceSettingsPropertyPage ParentPage { get { return GenericParentPage as SourceSettingsPropertyPage; } }

    /// <summary>
    /// Null whenever ParentPage is null.
    /// </summary>
    internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get { return this.ParentPage?.NetworkDatasetSchemaProps; } }
    #endregion

    #region Overridables / Event Triggers
    internal override void InitializeSubPage()
    {
      // The base needs no setup or teardown; derived pages override both.
      return;
    }

    internal override void UninitializeSubPage()
    {
      return;
    }

    internal override bool Item_Filter(object item)
    {
      if (!base.Item_Filter(item))
        return false;

      if (!(item is DataSourceViewModelBase itemViewModel))
        return false;

      // Exclude inactive sources
      if (!itemViewModel.IsActive)
        return false;

      return true;
    }
    #endregion
  }
}
