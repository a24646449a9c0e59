/*
 * Common base for the travel attribute sub-pages, giving typed access to the parent property page
 * and its network dataset schema properties; initialize and uninitialize do nothing here.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Base class for network dataset property page sub-pages.
	/// </summary>
	internal abstract class TravelAttributesSubPageBase : GenericSubPageBase<TravelAttributeItemType>
	{
		#region Constructors

		protected TravelAttributesSubPageBase(TravelAttributeItemType itemType, TravelAttributesPropertyPage parentPage,
											  string caption)
			: base(itemType, parentPage, caption)
		{
		}

		#endregion

		#region INetworkDatasetSubPageSupport Members

		/// <summary>
		/// Null when the generic parent is not a TravelAttributesPropertyPage, which also makes
		/// NetworkDatasetSchemaProps null.
		/// </summary>
		public TravelAttributesPropertyPage ParentPage => GenericParentPage as TravelAttributesPropertyPage;

		internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps => ParentPage?.NetworkDatasetSchemaProps;

		internal override void InitializeSubPage()
		{
		}

		internal override void UninitializeSubPage()
		{
		}

		#endregion
	}
}
