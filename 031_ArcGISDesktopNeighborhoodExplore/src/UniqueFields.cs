/*
 * A combo box that registers itself with the main dock pane view model when it is built. Each time
 * its drop-down opens, it lists the field names of the current neighborhood layer. The chosen name
 * is written back to that layer's FieldName. UpdateContent awaits NEUtilities.GetFields, rebuilds
 * the items and re-selects the previous choice if the new list still contains it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal class UniqueFields : ComboBox
    {
        private UniqueFields()
        {
             // If no dock pane view model is found, the box stays unregistered, and the view model
             // cannot reach it through UniqueFieldsComb.
             NeighborhoodDockPaneViewModel details = NEUtilities.GetMainDockPanel();
             if (details != null) { details.UniqueFieldsComb = this; }
        }
        
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            if (item != null)
            {
                NeighborhoodDockPaneViewModel mainDockPanel = NEUtilities.GetMainDockPanel();
                if (mainDockPanel != null && mainDockPanel.CurrentLayerWithNeighborhoodInfo != null)
                {
                    mainDockPanel.CurrentLayerWithNeighborhoodInfo.FieldName = item.ToString();
                }
            }
        }

        /// <summary>
        /// The list is refreshed on every opening, so it reflects whichever layer is current at
        /// that moment.
        /// </summary>
        protected override async void OnDropDownOpened()
        {
            await UpdateContent();
        }
        
        public async Task<bool> UpdateContent()
        {
            NeighborhoodDockPaneViewModel mainDockPanel = NEUtilities.GetMainDockPanel();


            if (mainDockPanel?.CurrentLayerWithNeighborhoodInfo != null)
            {
                // An empty string marks "nothing was selected", so an item whose text is empty is
                // handled the same way.
                string selected = "";
                if (SelectedItem == null) { Clear(); }
                else { selected = SelectedItem.ToString(); }                
                if (mainDockPanel?.CurrentLayerWithNeighborhoodInfo != null)
                {
                    // The old items are cleared only after this await returns, so they stay in the
                    // box while the fields are fetched.
                    List<string> itemList = await NEUtilities.GetFields(mainDockPanel.CurrentLayerWithNeighborhoodInfo);
                    if (selected == "")
                    {
                        SelectedItem = null;
                        Clear();;
                    }
                    else
                    {
                        Clear();
                    }
                    foreach (var item in itemList)
                    {
                        var comboItem = new ComboBoxItem(item);
                        Add(comboItem);
                        // For example, if "NAME" was selected and the new list has "NAME", that
                        // item is selected again; otherwise nothing is selected.
                        if (selected != "" && item == selected) { SelectedItem = comboItem; }
                    }                    
                }
                else { return false; }

            }
            // Also returns true when there is no current layer and nothing was rebuilt.
            return true;
        }
    }
}
