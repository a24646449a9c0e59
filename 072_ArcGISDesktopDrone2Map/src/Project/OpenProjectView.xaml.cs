/*
 * Code-behind for a WPF user control; all of its visual content is declared in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Interaction logic for OpenProjectView.xaml
    /// </summary>
    public partial class OpenProjectView : UserControl
    {
        #region Constructor

        public OpenProjectView()
        {
            // Builds the declared visual tree, so it must run before anything touches child
            // elements.
            InitializeComponent();
        }

        #endregion
    }
}
