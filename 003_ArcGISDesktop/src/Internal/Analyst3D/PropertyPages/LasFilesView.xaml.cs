/*
 * Code-behind for the LAS files view, whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal partial class LasFilesView : UserControl
    {
        public LasFilesView()
        {
            InitializeComponent();
        }
    }
}
