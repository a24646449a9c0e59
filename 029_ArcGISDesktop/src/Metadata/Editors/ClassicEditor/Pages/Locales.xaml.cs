/*
 * Code-behind for the locales editor page: the constructor loads its XAML layout, and the sidebar
 * label comes from LocalesSidebarLabel.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for Locales.xaml
    /// </summary>
    internal partial class Locales : EditorPage
    {
        public Locales()
        {
            InitializeComponent();
        }

        public override string SidebarLabel
        {
            get { return LocalesSidebarLabel.SidebarLabel; }
        }
    }
}
