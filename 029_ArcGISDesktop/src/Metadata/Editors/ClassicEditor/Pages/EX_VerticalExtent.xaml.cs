/*
 * Code-behind for an editor page whose constructor only loads the XAML-defined content, adding no
 * behavior of its own.
 */
using System.Windows.Controls;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for EX_VerticalExtent.xaml
    /// </summary>
    internal partial class EX_VerticalExtent : EditorPage
    {
        public EX_VerticalExtent()
        {
            InitializeComponent();
        }
    }
}
