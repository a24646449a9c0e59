/*
 * Code-behind for an editor page whose constructor only loads the XAML-defined content, with no
 * further behavior.
 */
using System.Windows;
using System.Windows.Controls;
namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for EntityAttributeOverview.xaml
    /// </summary>
    internal partial class EntityAttributeOverview : EditorPage
    {
        public EntityAttributeOverview()
        {
            InitializeComponent();
        }
    }
}
