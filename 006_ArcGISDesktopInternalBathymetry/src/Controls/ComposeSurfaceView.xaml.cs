/*
 * WPF code-behind whose only work is building the control from its XAML markup.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;


using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    /// <summary>
    /// View part of ComposeSurfaceView pane
    /// </summary>
    public partial class ComposeSurfaceView : UserControl
    {
        public ComposeSurfaceView()
        {
            // Loads the markup and sets the named element fields, which stay null until this runs.
            InitializeComponent();
        }
    }
}
