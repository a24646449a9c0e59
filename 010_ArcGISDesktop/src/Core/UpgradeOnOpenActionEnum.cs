/*
 * Upgrade-on-open actions numbered explicitly from 0 to 6; Nothing is 0, the enum's default value.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum UpgradeOnOpenActionEnum
	{
		Nothing = 0,
		SaveACopyAsYourNewerVersion = 1,
		UpgradeToYourVersionAndOpen = 2,
		RetryUpgrade = 3,
		UpgradeOtherLocalCopy = 4,
		SaveACopyAsYourOlderVersion = 5,
		GetUpdates = 6
	}
}
