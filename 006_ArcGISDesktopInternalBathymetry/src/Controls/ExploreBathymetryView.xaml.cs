/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * UI declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    /// <summary>
    /// Interaction logic for ExploreBathymetryView.xaml
    /// </summary>
    public partial class ExploreBathymetryView : UserControl
    {
        public ExploreBathymetryView()
        {
            InitializeComponent();
        }
    }
}
