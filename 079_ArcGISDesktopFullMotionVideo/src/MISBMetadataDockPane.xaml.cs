/*
 * Code-behind for the metadata dock pane's view, which only builds its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal partial class MISBMetadataDockPane : UserControl
    {
        public MISBMetadataDockPane()
        {
            InitializeComponent();
        }
    }
}
