/*
 * Code-behind for a WPF user control whose layout and content come from its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Interaction logic for OpenProjectBackstage.xaml
    /// </summary>
    public partial class OpenProjectBackstage : UserControl
    {
        #region Constructor

        public OpenProjectBackstage()
        {
            // Loads the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }

        #endregion
    }
}
