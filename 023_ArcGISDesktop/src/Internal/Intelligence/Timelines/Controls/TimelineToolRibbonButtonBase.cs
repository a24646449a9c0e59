/*
 * Base for the ribbon tool buttons. A click first unchecks the ribbon button of whichever tool the
 * pane reports as enabled, then runs the set-tool command with this button's parameter, then
 * refreshes its own check state. Unchecking has to come before the command, because once the
 * command has run the pane's flags already show the new tool.
 */
using ArcGIS.Desktop.Intelligence.Common.Services;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal partial class TimelineToolRibbonButtonBase : TimelineRibbonCommandButtonBase
	{
		internal virtual string ToolName => "esri_intel_timeline_selectToolButton";

		/// <summary>
		/// With no current pane the click does nothing, and the check states are left as they are.
		/// </summary>
		protected override void OnClick()
		{
			OnSetTool();
		}

		private void OnSetTool()
		{
			if (base.CurrentTimelinePane != null)
			{
				UnCheckCheckedTool();
				ExecuteButtonCommand(ButtonCommand, ButtonCommandParameter);
				OnUpdate();
			}
		}

		/// <summary>
		/// Only "Pan" and "Zoom" are special-cased. Any other ToolName, including the default id
		/// here, is checked from SelectToolEnabled.
		/// </summary>
		protected override void OnUpdate()
		{
			if (base.CurrentTimelinePane != null)
			{
				string toolName = ToolName;
				if (!(toolName == "Pan"))
				{
					if (toolName == "Zoom")
					{
						base.IsChecked = base.CurrentTimelinePane.ZoomToolEnabled;
						return;
					}
					base.IsChecked = base.CurrentTimelinePane.SelectToolEnabled;
				}
				else
				{
					base.IsChecked = base.CurrentTimelinePane.PanToolEnabled;
				}
			}
		}

		private void UnCheckCheckedTool()
		{
			// The flags are tested in order: Pan, then Zoom, then Select. Only the first tool
			// found enabled is unchecked, and when none is enabled no call is made.
			string checkedToolId = "";
			if (base.CurrentTimelinePane == null)
			{
				return;
			}
			if (base.CurrentTimelinePane.PanToolEnabled)
			{
				checkedToolId = "esri_intel_timeline_panButton";
			}
			else if (base.CurrentTimelinePane.ZoomToolEnabled)
			{
				checkedToolId = "esri_intel_timeline_zoomToolButton";
			}
			else if (base.CurrentTimelinePane.SelectToolEnabled)
			{
				checkedToolId = "esri_intel_timeline_selectToolButton";
			}
			if (!string.IsNullOrWhiteSpace(checkedToolId))
			{
				ConfigService.SetCheckStateByDamlId(checkedToolId, state: false);
			}
		}
	}
}
