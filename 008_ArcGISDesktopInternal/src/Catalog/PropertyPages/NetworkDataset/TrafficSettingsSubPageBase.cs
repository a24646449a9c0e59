/*
 * Base for traffic settings sub-pages: exposes the parent page and its schema props and records
 * modifications. Each modification updates the parent's missing flags and this page's status, then
 * is forwarded to the parent page.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

internal abstract class TrafficSettingsSubPageBase : GenericSubPageBase<TrafficSettingsItemType>
{
	protected TrafficSettingsSubPageBase(TrafficSettingsItemType itemType, TrafficSettingsPropertyPage parentPage, string caption)
		: base(itemType,parentPage,caption)
	{
	}

	public bool CanEditItems
	{
		get;
		set => SetProperty(ref field, value);
	}

	public TrafficSettingsPropertyPage? ParentPage => GenericParentPage as TrafficSettingsPropertyPage;

	internal NetworkDatasetSchemaProps? NetworkDatasetSchemaProps => ParentPage?.NetworkDatasetSchemaProps;

	protected internal bool IsModified { get; set; }

	/// <summary>
	/// Setting true suppresses SetModified; setting false runs it once, so a batch of edits reports
	/// a single modification.
	/// </summary>
	internal bool IsDelaySetModified
	{
		private get => field;
        set
		{
			field = value;
			if (value is false) SetModified();
		}
	}

	internal override void InitializeSubPage() { }
	internal override void UninitializeSubPage() { }

	internal void SetModified()
	{
        if (IsDelaySetModified) return;
		// Make sure the page is initialized before setting modified flags.
		if (ParentPage.IsInitialized is false) return;
		// Modifications are ignored unless the schema explicitly uses traffic; null schema props
		// count as not using it.
		if (NetworkDatasetSchemaProps?.UsesTraffic is not true) return;
		IsModified = true;
        ParentPage.UpdateMissingFlags();
        UpdateStatus();
        ParentPage.SetModified(ItemType);
	}
}
