using System.Windows.Markup;
namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for GenericName.xaml
    /// </summary>
    internal partial class GenericName : EditorPage
    {
        public GenericName()
        {
            // Loads the markup, which declares only an empty grid.
            InitializeComponent();
        }
    }
}
