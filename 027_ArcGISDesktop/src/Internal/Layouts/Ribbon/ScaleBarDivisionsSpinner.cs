/*
 * Drives a ribbon spinner that shows and sets the division count of the selected layout scale
 * bars. Query reads the selection and shows the shared count, or a blank (null) value when the
 * scale bars disagree. When the first scale bar's fitting strategy adjusts divisions itself, the
 * spinner is disabled and just mirrors the current count. ApplyAsync writes the new count into
 * each selected CIM scale bar whose count differs, and hands off to the base ApplyAsync only if at
 * least one bar changed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class ScaleBarDivisionsSpinner : ScaleBarSpinner
    {
        #region Constructor

        internal ScaleBarDivisionsSpinner()
        { }
        #endregion

        #region Overrides
        protected override void Query()
        {
            // Enabled is reset on every query because only the fitting-strategy branch below
            // disables it.
            Enabled = true;
            var selectedScalebars = ElementUtil.SelectedElements?.OfType<ScaleBar>();
            if (selectedScalebars?.Any() != true)
                return;

            var firstScaleBar = selectedScalebars.FirstOrDefault()?.CIMElement as CIMScaleBar;
            if (firstScaleBar == null)
                return;
            // Any selected scale bar without a CIM scale bar definition, or with a different
            // count, blanks the spinner.
            if (selectedScalebars.Any(item => (item.CIMElement as CIMScaleBar) == null) ||
                selectedScalebars.Any(item => (item.CIMElement as CIMScaleBar).Divisions != firstScaleBar.Divisions))
            {
                Value = null;
                return;
            }
            if (firstScaleBar.FittingStrategy == ScaleBarFittingStrategy.AdjustDivisions ||
                firstScaleBar.FittingStrategy == ScaleBarFittingStrategy.AdjustDivisionsAndValues)
            {
                Value = firstScaleBar.Divisions;
                Enabled = false;
            }
            else
            {
                // Skipping the assignment when the value is already about equal leaves Value
                // untouched on repeated queries.
                if (Value != null && Util.IsAboutEqual(Value.Value, firstScaleBar.Divisions))
                    return;
                Value = firstScaleBar.Divisions;
            }
        }

        internal override System.Threading.Tasks.Task ApplyAsync(double? value)
        {
            // With no active layout view this returns null rather than a completed task.
            if (LayoutsModule.ActiveLayoutView == null)
                return null;
            if (value == null)
                return QueuedTask.FromResult<int>(default(int));

            // A zero that matches the current Value is treated as no change.
            if (value.Equals(Value) && value.Equals(0.0))
                return QueuedTask.FromResult<int>(default(int));

            var modified = false;
            var selectedScalebars = ElementUtil.SelectedElements?.OfType<ScaleBar>().Select(sb => sb.CIMElement as CIMScaleBar);
            if (selectedScalebars?.Any() != true)
                return QueuedTask.FromResult<int>(default(int));

            foreach (var selectedScalebar in selectedScalebars)
            {
                if (!Util.IsAboutEqual(value.Value, selectedScalebar.Divisions))
                {
                    modified = true;
                    // The cast truncates, so 3.7 is stored as 3; IsAboutEqual compares the raw
                    // double, so 3.7 against a stored 3 still counts as a change.
                    selectedScalebar.Divisions = (int)value.Value;
                }
            }

            // The base apply runs only when a CIM definition was actually edited.
            if (modified)
                return base.ApplyAsync(value);

            return QueuedTask.FromResult<int>(default(int));
        }

        #endregion Overrides
    }
}
