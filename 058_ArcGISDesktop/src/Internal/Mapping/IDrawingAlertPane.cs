/*
 * Contract for a pane that holds drawing alerts: it fires, refreshes and clears notifications and
 * reports whether any exist, along with a pair of counts.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IDrawingAlertPane
	{
		void FireDrawingAlertNotify();

		bool CanShowNotifications
		{
			get;
		}

		bool AnyNotifications
		{
			get;
		}

		void RefreshNotifications();

		void ClearNotifications();

		bool HasDrawingAlerts
		{
			get;
		}

		Tuple<int, int> DrawingAlertCounts
		{
			get;
		}

	}
}
