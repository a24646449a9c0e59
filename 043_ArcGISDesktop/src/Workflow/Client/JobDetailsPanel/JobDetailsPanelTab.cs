/*
 * Header tab for the job details panel: it keeps its JobPropertiesTabType, shows that type's name
 * as its text, starts unselected, and is visible only when canViewTab is true.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Workflow.Client.JobDetailsPanel
{
    internal class JobDetailsPanelTab : PanelHeader
    {
        public bool IsSelected { get; set; }

        public JobPropertiesTabType TabType { get; set; }

        public JobDetailsPanelTab(JobPropertiesTabType type, bool canViewTab)
        {
            TabType = type;
            this.Text = type.ToString();
            IsVisible = canViewTab;
            IsSelected = false;
        }

        
    }
}
