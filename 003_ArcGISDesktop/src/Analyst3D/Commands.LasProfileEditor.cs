/*
 * Shows the LAS profile editor dock pane, found by the ID exposed on LasProfileEditorViewModel.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Utility;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Analyst3D
{
    internal partial class Commands
    {
        internal static void ShowLasProfileEditor()
        {
            // get the dockpane object
            var dp = FrameworkApplication.DockPaneManager.Find(LasProfileEditorViewModel.DockPaneID);
            // If no pane is registered under that ID, or it is of another type, the command
            // returns without showing anything.
            var wizardPane = dp as LasProfileEditorViewModel;
            if (wizardPane == null)
                return;

            wizardPane.Activate();
        }
    }
}
