/*
 * Drives a ribbon spinner that shows and sets the subdivision count of the selected layout scale
 * bars. Query runs only when a layout view is active and has a selection. It shows the shared
 * subdivision count, or a blank (null) value when any selected bar lacks a CIM scale bar
 * definition or the counts differ. Unlike the divisions spinner it never changes Enabled and does
 * not look at the fitting strategy. ApplyAsync writes the truncated value into each differing CIM
 * scale bar and calls the base ApplyAsync only when something changed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class ScaleBarSubdivisionsSpinner : ScaleBarSpinner
    {
        #region Constructor

        public ScaleBarSubdivisionsSpinner()
            : base()
        { }

        #endregion Constructor

        #region Overrides

        protected override void Query()
        {
            // With no active layout view there is nothing to query, as in the divisions spinner
            // which checks for null.
            if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.ElementSelectionCount <= 0)
                return;

            var selectedScalebars = ElementUtil.SelectedElements?.OfType<ScaleBar>();
            var firstScaleBar = selectedScalebars?.FirstOrDefault()?.CIMElement as CIMScaleBar;
            if (firstScaleBar == null)
                return;
            // The first element's cast already succeeded, so this blanks the spinner when a later
            // element lacks a CIM scale bar or disagrees.
            if (selectedScalebars.Any(item => (item.CIMElement as CIMScaleBar) == null) ||
                selectedScalebars.Any(item => (item.CIMElement as CIMScaleBar).Subdivisions != firstScaleBar.Subdivisions))
            {
                Value = null;
                return;
            }

            // Leaves Value as is when it already matches, so repeated queries do not reassign it.
            if (Value != null && Util.IsAboutEqual(Value.Value, firstScaleBar.Subdivisions))
                return;

            Value = firstScaleBar.Subdivisions;
        }

        internal override Task ApplyAsync(double? value)
        {
            // A blank spinner value applies nothing and returns a completed task.
            if (value == null)
                return QueuedTask.FromResult<int>(default(int));

            // A zero equal to the current Value is treated as a no-op.
            if (value.Equals(Value) && value.Equals(0.0))
                return QueuedTask.FromResult<int>(default(int));

            var selectedScalebars = ElementUtil.SelectedElements?.OfType<ScaleBar>()?.Select(sb => sb.CIMElement as CIMScaleBar);
            if (selectedScalebars?.Any() != true)
                return QueuedTask.FromResult<int>(default(int));

            var modified = false;
            foreach (var selectedScalebar in selectedScalebars)
            {
                if (!Util.IsAboutEqual(value.Value, selectedScalebar.Subdivisions))
                {
                    modified = true;
                    // The cast truncates toward zero, so 2.9 is stored as 2.
                    selectedScalebar.Subdivisions = (int)value.Value;
                }
            }

            // Only edited definitions trigger the base apply; otherwise a completed task is
            // returned.
            if (modified)
                return base.ApplyAsync(value);

            return QueuedTask.FromResult<int>(default(int));
        }

        #endregion Overrides
    }
}
