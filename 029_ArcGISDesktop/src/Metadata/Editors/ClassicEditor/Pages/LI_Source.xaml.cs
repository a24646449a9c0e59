using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for LI_Source.xaml
    /// </summary>
    internal partial class LI_Source : EditorPage
    {
        /// <summary>
        /// Loads the XAML layout; keeps the base EditorPage sidebar label.
        /// </summary>
        public LI_Source()
        {
            InitializeComponent();
        }
    }
}
