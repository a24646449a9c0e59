/*
 * Code-behind for the keywords editor page: the constructor loads its XAML layout, and the sidebar
 * label comes from KeywordsSidebarLabel.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for KeyWords.xaml
    /// </summary>
    internal partial class Keywords : EditorPage
    {
        public Keywords()
        {
            InitializeComponent();
        }

        public override string SidebarLabel
        {
            get { return KeywordsSidebarLabel.SidebarLabel; }
        }
    }
}
