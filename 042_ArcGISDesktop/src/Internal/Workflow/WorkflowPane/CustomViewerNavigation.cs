/*
 * Viewer navigation that uses CustomMapViewerLeftMouseAction for left clicks and hands it the
 * connection path given here, so identify results and opened jobs use that connection.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Windows.Input;
using WinPoint = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class CustomViewerNavigation : ViewerNavigation
    {
        private string path;
        public CustomViewerNavigation(View view, string path, Cursor cursor = null) : base(view, cursor)
        {
            this.path = path;
        }

        protected override ViewerMouseAction CreateLeftMouseAction()
        {
            return new CustomMapViewerLeftMouseAction(_view, this.ViewHwnd, path);
        }
    }
}
