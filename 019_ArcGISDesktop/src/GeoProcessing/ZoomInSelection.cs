/*
 * Two ribbon toggle buttons drive a zoom mode held in the active Model Builder pane's nullable
 * ZoomToSelection, where true means zoom-in, false means zoom-out and null means neither. Both
 * buttons read and write that one value, so turning one on turns the other off. Each click also
 * switches the diagram between a custom behavior with the matching zoom cursor and plain
 * selection.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;

using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ZoomInSelection : ToggleButtonBase
    {
        public ZoomInSelection()
        {
        }

        public override Task<bool?> QueryAsync()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            // When the active pane isn't a Model Builder pane, the state is reported as null,
            // which is the indeterminate value of bool?.
            if (pane == null) return Task.FromResult<bool?>(default);
            return Task.FromResult(pane.ZoomToSelection);
        }
        public override Task ApplyAsync(bool isChecked)
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            pane.ZoomToSelection = isChecked;
            return Task.FromResult(0);
        }

        protected internal override void OnUpdate()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (pane == null) return;
            // Comparing to true maps both false and null to unchecked.
            IsChecked = pane.ZoomToSelection == true;
        }

        protected internal override void OnClick()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            // Clicking while already in zoom-in mode clears the mode to null, and clicking from
            // false or null sets it to true.
            pane.ZoomToSelection = pane.ZoomToSelection == true ? null : true;
            if (pane.ZoomToSelection.HasValue)
                pane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Custom, ModelBuilderPaneViewModel.ZoomInCursor);
            else
                pane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Selection, null);
        }

    }


    internal class ZoomOutSelection : ToggleButtonBase
    {
        public ZoomOutSelection()
        {
        }

        public override Task<bool?> QueryAsync()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (pane == null) return Task.FromResult<bool?>(default);
            // Negating the shared value gives checked for false, unchecked for true, and null when
            // no mode is set.
            return Task.FromResult(!pane.ZoomToSelection);
        }
        public override Task ApplyAsync(bool isChecked)
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            pane.ZoomToSelection = !isChecked;
            return Task.FromResult(0);
        }

        protected internal override void OnUpdate()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (pane == null) return;
            IsChecked = pane.ZoomToSelection == false;
        }

        protected internal override void OnClick()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            // This mirrors the zoom-in click: false goes to null, and true or null goes to false,
            // so one click can switch straight from zoom-in to zoom-out.
            pane.ZoomToSelection = pane.ZoomToSelection == false ? null : false;
            if (pane.ZoomToSelection.HasValue)
                pane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Custom, ModelBuilderPaneViewModel.ZoomOutCursor);
            else
                pane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Selection, null);
        }
    }
}
