/*
 * Project lock states, with Unknown as zero, the default value.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum InfoPageProjectLockState
	{
		Unknown = 0,
		Locked = 1,
		Unlocked =2

	}
}
