using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for Locale.xaml
    /// </summary>
    internal partial class Locale : EditorPage
    {
        /// <summary>
        /// Loads the XAML layout; keeps the base EditorPage sidebar label.
        /// </summary>
        public Locale()
        {
            InitializeComponent();
        }
    }
}
