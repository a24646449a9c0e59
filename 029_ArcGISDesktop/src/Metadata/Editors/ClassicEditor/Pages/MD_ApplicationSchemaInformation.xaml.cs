/*
 * Code-behind for the application schema information page; the constructor only loads its XAML
 * layout.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    internal partial class MD_ApplicationSchemaInformation : EditorPage
    {
        public MD_ApplicationSchemaInformation()
        {
            InitializeComponent();
        }
    }
}
