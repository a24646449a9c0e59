/*
 * Small types for the image info control: a callback for a checkbox field's parent, a lock status
 * and view modes.
 */
namespace ArcGIS.Desktop.NationalImagery.ImageInfo
{
	internal interface ICheckboxFieldParent
	{
		void CheckIfAllSelected();
	}

	public enum LockedStatus
	{
		Unlocked,
		Locked
	}

	internal enum ViewMode
	{
		Main,
		Configuration,
		LocationDetails
	}
}
