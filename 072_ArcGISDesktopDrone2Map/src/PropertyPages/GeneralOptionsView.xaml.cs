/*
 * Code-behind for the options view, whose constructor only builds the control from its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
    /// <summary>
    /// Interaction logic for GeneralOptionsView.xaml
    /// </summary>
    internal partial class GeneralOptionsView : UserControl
    {
        public GeneralOptionsView()
        {
            InitializeComponent();
        }
    }
}
