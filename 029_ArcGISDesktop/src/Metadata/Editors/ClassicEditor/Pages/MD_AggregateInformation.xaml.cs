/*
 * Code-behind for an aggregate information page that only loads its XAML layout and keeps the
 * inherited sidebar label.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for MD_AggregateInformation.xaml
    /// </summary>
    internal partial class MD_AggregateInformation : EditorPage
    {
        public MD_AggregateInformation()
        {
            InitializeComponent();
        }
    }
}
