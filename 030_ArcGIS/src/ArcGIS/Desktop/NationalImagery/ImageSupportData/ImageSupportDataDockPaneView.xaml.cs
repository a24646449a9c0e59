/*
 * WPF code-behind for a user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    /// <summary>
    /// Interaction logic for ImageSupportDataDockPaneView.xaml
    /// </summary>
    internal partial class ImageSupportDataDockPaneView : UserControl
    {
        public ImageSupportDataDockPaneView()
        {
            // Builds the XAML-declared elements; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
