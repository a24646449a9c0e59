/*
 * A themed dialog window for picking a coordinate system; the code-behind only loads its XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for CoordSysPickerView.xaml
    /// </summary>
    internal partial class CoordSysPickerView : MetroWindow
    {
        public CoordSysPickerView()
        {
            InitializeComponent();
        }
    }
}
