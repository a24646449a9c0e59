/*
 * Base of the directions page's tabs: each is keyed by its item type and reads the schema
 * properties through its parent page, overriding the empty setup hooks.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal abstract class DirectionsSettingsSubPageBase : GenericSubPageBase<DirectionsSettingsItemType>
  {
    protected DirectionsSettingsSubPageBase(DirectionsSettingsItemType itemType, DirectionsSettingsPropertyPage parentPage, string caption)
      : base(itemType, parentPage, caption)
    {
    }

    /// <summary>
    /// Null when the generic parent is not a directions settings page.
    /// </summary>
    public DirectionsSettingsPropertyPage ParentPage => GenericParentPage as DirectionsSettingsPropertyPage;

    /// <summary>
    /// Null when the parent is not a directions page, so derived tabs read it with null checks.
    /// </summary>
    internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps => ParentPage?.NetworkDatasetSchemaProps;

    /// <summary>
    /// Empty, so derived tabs can call it before their own setup.
    /// </summary>
    internal override void InitializeSubPage()
    {
    }

    internal override void UninitializeSubPage()
    {
    }
  }
}
