/*
 * Carries a list of job pane names and two flags, both false by default.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow
{
    class ClosedPanes
    {
        public IList<string> JobPanes { get; set; }
        public bool WorkflowPaneClosed = false;
        public bool HadError = false;
    }
}
