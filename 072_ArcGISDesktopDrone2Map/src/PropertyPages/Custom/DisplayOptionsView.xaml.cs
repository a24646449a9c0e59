/*
 * WPF user control whose constructor just builds the layout declared in its paired XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages.Custom
{
    /// <summary>
    /// Interaction logic for DisplayOptionsView.xaml
    /// </summary>
    public partial class DisplayOptionsView : UserControl
    {
        public DisplayOptionsView()
        {
            // Without this call the XAML-defined child controls are never created and the control
            // stays empty.
            InitializeComponent();
        }
    }
}
