/*
 * Code-behind for the CoordinateSystemContol control; its constructor only loads the
 * markup-defined content by calling InitializeComponent.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset;
using ArcGIS.Desktop.Mapping;
using System.Windows.Automation;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    public partial class CoordinateSystemContol
    {
        public CoordinateSystemContol()
        {
            InitializeComponent();            
         }
    }
}
