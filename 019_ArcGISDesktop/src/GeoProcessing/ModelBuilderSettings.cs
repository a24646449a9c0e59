/*
 * Two Model Builder ribbon check boxes, each mapping its checked state onto one flag of the pane
 * view model that MBCheckBoxBase passes in: one flag on the pane's settings, the other on the pane
 * itself.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class MBUseGridRouter : MBCheckBoxBase
    {
        public MBUseGridRouter()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.UseGridRouter;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            // The write happens only on a real change, so setting the same value again never
            // reassigns the settings flag.
            if (vm.Settings.UseGridRouter != val)
            {
                vm.Settings.UseGridRouter = val;
            }
        }
    }

    internal class MBShowGrid : MBCheckBoxBase
    {
        public MBShowGrid()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.ShowGrid;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            if (vm.ShowGrid != val)
            {
                vm.ShowGrid = val;
            }
        }
    }
}
