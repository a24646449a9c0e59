using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for GettingStarted.xaml
    /// </summary>
    internal partial class GettingStarted : UserControl
    {
        public GettingStarted()
        {
            // Loads the XAML markup, which holds only an empty grid.
            InitializeComponent();
        }
    }
}
