/*
 * Exposes a settable flag telling whether change notifications are suspended.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
	public interface ISuspendableObservableCollection
	{
		bool IsNotificationSuspended { get; set; }
	}
}
