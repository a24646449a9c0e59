/*
 * With an active map, awaits creation of an empty timeline and then of its map pane. When the pane
 * is created, it raises a change notification for Caption.
 */
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineMapPaneView_OpenButton : Button
	{
		protected override async void OnClick()
		{
			if (MapView.Active?.Map is Map map)
			{
				// An empty member list is passed, so the timeline starts with no map members.
				Timeline timeline = await TimelineModule.CreateTimelineInternalAsync(map, new List<MapMember>(), true, true);
				if (timeline != null)
				{
					TimelineMapPaneViewModel timelineMapPaneViewModel = await TimelineMapPaneViewModel.CreatePane(map, timeline);
					if (timelineMapPaneViewModel != null)
					{
						// Reached only when both the timeline and the pane were created. A null at
						// either step stops the click quietly.
						NotifyPropertyChanged("Caption");
					}
				}
			}
		}
	}
}
