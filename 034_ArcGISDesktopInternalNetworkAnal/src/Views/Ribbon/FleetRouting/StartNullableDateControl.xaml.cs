/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content and adds no
 * logic of its own.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon.FleetRouting
{
    /// <summary>
    /// Interaction logic for StartNullableDateControl.xaml
    /// </summary>
    public partial class StartNullableDateControl : UserControl
    {
        public StartNullableDateControl()
        {
            InitializeComponent();
        }
    }
}
