/*
 * Code-behind for the swatch window; the constructor only loads the window's XAML layout through
 * InitializeComponent.
 */
namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// Interaction logic for ControlPointSwatchWindowView.xaml
    /// </summary>
    internal partial class ControlPointSwatchWindowView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ControlPointSwatchWindowView()
        {
            InitializeComponent();
        }
    }
}
