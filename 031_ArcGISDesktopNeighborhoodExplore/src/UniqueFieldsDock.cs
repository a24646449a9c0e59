/*
 * A second combo box that registers with the dock pane view model as UniqueFieldsCombDock.
 * Choosing an item calls Update on the current layer with the field name and the layer's shape
 * type. UpdateContent rebuilds the list from NEUtilities.GetFields and selects the item that
 * matches the layer's stored FieldName, not the previous selection. It then applies that stored
 * field through Update again.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal class UniqueFieldsDock : ComboBox
    {
        private UniqueFieldsDock()
        {
            NeighborhoodDockPaneViewModel details = NEUtilities.GetMainDockPanel();
            if (details != null) { details.UniqueFieldsCombDock = this; } 
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            if (item != null)
            {
                NeighborhoodDockPaneViewModel mainDockPanel = NEUtilities.GetMainDockPanel();
                var current = mainDockPanel?.CurrentLayerWithNeighborhoodInfo;
                if (mainDockPanel != null && current != null)
                {
                    // Reads current.Layer.ShapeType, so the current layer info must hold a
                    // non-null Layer.
                    mainDockPanel.CurrentLayerWithNeighborhoodInfo.Update(item.ToString(), current.Layer.ShapeType);
                }
            }
        }

        protected override async void OnDropDownOpened()
            {
            await UpdateContent();
        }

        public async Task<bool> UpdateContent()
        {
            NeighborhoodDockPaneViewModel mainDockPanel = NEUtilities.GetMainDockPanel();


            if (mainDockPanel?.CurrentLayerWithNeighborhoodInfo != null)
                {
                var par = mainDockPanel?.CurrentLayerWithNeighborhoodInfo;
                List<string> itemList = await NEUtilities.GetFields(mainDockPanel?.CurrentLayerWithNeighborhoodInfo);
                // Clearing happens after the await, so the old items stay visible while the fields
                // load.
                Clear();
                foreach (var item in itemList)
                {
                    var comboItem = new ComboBoxItem(item);
                    Add(comboItem);
                    // If no field matches par.FieldName, no item is selected after the rebuild.
                    if (item == par.FieldName) { SelectedItem = comboItem; }
                }
                // Update runs after every rebuild, even when the stored field name was not found
                // in the list.
                mainDockPanel.CurrentLayerWithNeighborhoodInfo.Update(par.FieldName, par.Layer.ShapeType);

            }

            return true;
        }
    }
}
