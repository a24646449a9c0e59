using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Cad.Common
{
	/// <summary>A warning shown to the user as an application notification.</summary>
	internal class WarningToastMessage : Notification
	{
		public WarningToastMessage() : base(NotificationLevel.Application, NotificationType.Warning)
		{
		}
	}

	/// <summary>An error shown to the user as an application notification.</summary>
	internal class ErrorToastMessage : Notification
	{
		public ErrorToastMessage() : base(NotificationLevel.Application, NotificationType.Error)
		{
		}
	}
}
