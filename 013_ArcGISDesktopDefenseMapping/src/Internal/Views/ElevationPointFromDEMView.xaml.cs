/*
 * Code-behind for the ElevationPointFromDEMView XAML; it only loads the markup, and behavior comes
 * from the XAML and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for ElevationPointFromDEMView.xaml
    /// </summary>
    internal partial class ElevationPointFromDEMView : UserControl
    {
        public ElevationPointFromDEMView()
        {
            InitializeComponent();
        }
    }
}
