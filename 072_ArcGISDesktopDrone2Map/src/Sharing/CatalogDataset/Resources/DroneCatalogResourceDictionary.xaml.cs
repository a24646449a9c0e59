/*
 * Handles mouse-up in the dictionary's data grids by toggling the selection flag of the grid's
 * selected row item. Catalog dataset entries flip IsSelected, and catalogable share items flip
 * IsSelectedForShare.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System.Collections.Concurrent;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Resources
{
    using Image = System.Windows.Controls.Image;

    public partial class DroneCatalogResourceDictionary : ResourceDictionary
    {
        private void DataGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only clicks that start on a text block, image or border toggle anything; clicks on
            // other elements are ignored.
            if (e.OriginalSource is TextBlock || e.OriginalSource is Image || e.OriginalSource is Border)
            {
                var grid = sender as DataGrid;
                if (grid != null)
                {
                    var parent = VisualTreeHelper.GetParent(grid);
                    // The toggle acts on the grid's SelectedItem, that is the row the grid has
                    // selected, not on the element under the pointer.
                    var feature = grid.SelectedItem as CatalogDatasetItem;
                    if (feature != null)
                    {
                        feature.IsSelected = !feature.IsSelected;
                    }
                    else
                    {
                        // Every catalogable item type above derives from CatalogableItemBase, so
                        // this cast catches all of them.
                        var item = grid.SelectedItem as CatalogableItemBase;
                        if(item != null)
                        {
                            item.IsSelectedForShare = !item.IsSelectedForShare;
                        }
                        else
                        {
                            var flightItem = grid.SelectedItem as CatalogableFlightDataItem;
                            if (flightItem != null)
                            {
                                flightItem.IsSelectedForShare = !flightItem.IsSelectedForShare;
                            }
                        }

                    }
                }
            }
        }
    }
}
