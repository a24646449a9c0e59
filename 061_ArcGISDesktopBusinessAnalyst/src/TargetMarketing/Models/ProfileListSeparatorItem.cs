/*
 * A profile list entry with an empty title whose IsEnabled is always false.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class ProfileListSeparatorItem : ProfileListItem
	{
		public bool IsEnabled => false;

		public ProfileListSeparatorItem()
			: base(string.Empty)
		{
		}
	}
}
