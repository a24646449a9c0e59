/*
 * Declares a managed interface through which a presentation view handles notification context menu
 * clicks and supplies its drawing alert group.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IPresentationViewDelegate
	{
		bool OnClickNotificationItemContextMenu(MapViewInternal view, IMultiSelectTreeViewModel toc, Action action);
		string GetDrawingAlertGroup(MapViewInternal view);
	}
}
