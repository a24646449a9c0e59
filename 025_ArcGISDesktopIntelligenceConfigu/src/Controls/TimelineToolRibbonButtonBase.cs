/*
 * Base for timeline tool buttons. A click unchecks the button of the currently enabled tool by its
 * DAML ID, runs the tool command, and then reloads this button's checked state from the pane's
 * tool flags.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineToolRibbonButtonBase : TimelineRibbonCommandButtonBase
    {
        /// <summary>
        /// This default matches no case in OnUpdate, so a subclass that keeps it takes its checked
        /// state from the select tool.
        /// </summary>
        internal virtual string ToolName => "esri_intel_timeline_selectToolButton";

        protected override void OnClick()
        {
            OnSetTool();
        }

        private void OnSetTool()
        {
            if (CurrentTimelinePane == null) return;

            UnCheckCheckedTool();

            ExecuteButtonCommand(ButtonCommand, ButtonCommandParameter);

            // Calling OnUpdate right away makes the checked state show the command's effect
            // without waiting for the next update cycle.
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            if (CurrentTimelinePane == null) return;

            switch (ToolName)
            {
                case "Pan":
                    IsChecked = CurrentTimelinePane.PanToolEnabled;
                    break;

                case "Zoom":
                    IsChecked = CurrentTimelinePane.ZoomToolEnabled;
                    break;

                case "Select":
                default:
                    IsChecked = CurrentTimelinePane.SelectToolEnabled;
                    break;
            }
        }

        private void UnCheckCheckedTool()
        {
            string damlId = "";

            if (CurrentTimelinePane == null) return;

            // If several flags are true, only the first in Pan, Zoom, Select order is unchecked;
            // with none true, nothing is changed.
            if (CurrentTimelinePane.PanToolEnabled)
                damlId = "esri_intel_timeline_panButton";
            else if (CurrentTimelinePane.ZoomToolEnabled)
                damlId = "esri_intel_timeline_zoomToolButton";
            else if (CurrentTimelinePane.SelectToolEnabled)
                damlId = "esri_intel_timeline_selectToolButton";

            if (string.IsNullOrWhiteSpace(damlId)) return;

            ConfigService.SetCheckStateByDamlId(damlId, false);
        }
    }
}
