/*
 * Code-behind for the LAS dataset spatial reference view, whose layout is defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal partial class LasDatasetSpatialReferenceView : UserControl
    {
        public LasDatasetSpatialReferenceView()
        {
            // Builds the XAML-declared controls for this instance.
            InitializeComponent();
        }
    }
}
