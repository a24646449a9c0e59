using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for LI_ProcessStep.xaml
    /// </summary>
    internal partial class LI_ProcessStep : EditorPage
    {
        /// <summary>
        /// Loads the XAML layout; keeps the base EditorPage sidebar label.
        /// </summary>
        public LI_ProcessStep()
        {
            InitializeComponent();
        }
    }
}
