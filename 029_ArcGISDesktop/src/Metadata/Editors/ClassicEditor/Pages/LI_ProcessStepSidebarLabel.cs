/*
 * Supplies the process step label from the CFG_LBL_LIPROCESSSTEP resource, through a static
 * property and an explicit ISidebarLabel member that share one value.
 */
namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    internal class LI_ProcessStepSidebarLabel : ISidebarLabel
    {
        string ISidebarLabel.SidebarLabel
        {
            get { return SidebarLabel; }
        }

        public static string SidebarLabel
        {
            get
            {
                return Desktop.Internal.Metadata.Properties.Resources.CFG_LBL_LIPROCESSSTEP;
            }
        }
    }
}
