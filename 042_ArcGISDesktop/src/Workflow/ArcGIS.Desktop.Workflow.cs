/*
 * A WPF user control whose constructor only loads its XAML-defined content.
 */
namespace ArcGIS.Desktop.Workflow
{
    /// <summary>
    /// AttachmentsDockPane
    /// </summary>
    internal partial class AttachmentsDockPane : global::System.Windows.Controls.UserControl
    {
        public AttachmentsDockPane()
        {
            // Builds the XAML-declared elements; they don't exist before this call.
            InitializeComponent();
        }
    }
}
