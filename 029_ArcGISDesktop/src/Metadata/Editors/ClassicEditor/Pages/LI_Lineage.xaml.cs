/*
 * Code-behind for the lineage editor page: the constructor loads its XAML layout, and the sidebar
 * label comes from LI_LineageSidebarLabel.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for LI_Lineage.xaml
    /// </summary>
    internal partial class LI_Lineage : EditorPage
    {
        public LI_Lineage()
        {
            InitializeComponent();
        }

        public override string SidebarLabel
        {
            get { return LI_LineageSidebarLabel.SidebarLabel; }
        }
    }
}
