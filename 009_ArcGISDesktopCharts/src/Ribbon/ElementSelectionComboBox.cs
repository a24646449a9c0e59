/*
 * Drop-down that picks which chart element the ribbon formatting controls act on. It matches the
 * chosen item's caption against ChartUtils.GetAvailableFormatElements and stores the match in the
 * shared ChartUtils.CurrentFormatElement. A user pick sets that element and publishes a
 * selection-changed event marked as coming from the UI, and the style boxes and color pickers
 * refresh on that event. Events not from the UI flow the other way: they make the box re-select
 * the item for the current element, or fall back to the chart title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.Properties;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    internal class ElementSelectionComboBox : ComboBox, IDisposable
    {
        public ElementSelectionComboBox()
        {
            InitElementList();
            ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged);
        }

        public void Dispose()
        {
            ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
        }

        private void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
        {
            // UI-originated events are the ones this box publishes itself, so skipping them keeps
            // it from reacting to its own change.
            if (args.ChangedFromUI)
                return;
            object selectedItem = null;
            if (ChartUtils.GetActiveChart() != null && ChartUtils.CurrentFormatElement != null)
            {
                // First throws unless some item's text equals the current element's caption.
                selectedItem = ItemCollection.First(x => (x as ArcGIS.Desktop.Framework.Contracts.ComboBoxItem).Text == ChartUtils.CurrentFormatElement.Caption);
            }
            else
            {
                selectedItem = ItemCollection.First(x => (x as ArcGIS.Desktop.Framework.Contracts.ComboBoxItem).Text == LocalResources.ChartPaneRes.ElementChartTitle);
                // With no chart or no element, the shared element is reset to the element
                // captioned as the chart title, or to null if none has that caption.
                ChartUtils.CurrentFormatElement = ChartUtils.GetAvailableFormatElements().FirstOrDefault(fe => fe.Caption == LocalResources.ChartPaneRes.ElementChartTitle);
            }
            
            // When the item is already selected, OnSelectionChange is called directly so the
            // element lookup and the publish still run.
            if (selectedItem != SelectedItem)
            {
                SelectedItem = selectedItem;
            }
            else
                OnSelectionChange(selectedItem as ArcGIS.Desktop.Framework.Contracts.ComboBoxItem);
        }

        public bool IsEnabled()
        {
            return ChartUtils.GetActiveChart() != null;
        }

        private void InitElementList()
        {
            // Fixed resource captions. Matching an element relies on them equalling
            // FormatElement.Caption.
            List<string> availables = new List<string>();
            availables.Add(LocalResources.ChartPaneRes.ElementAllLines);
            availables.Add(LocalResources.ChartPaneRes.ElementAllText);
            availables.Add(LocalResources.ChartPaneRes.ElementAxisLabels);
            availables.Add(LocalResources.ChartPaneRes.ElementAxisLines);
            availables.Add(LocalResources.ChartPaneRes.ElementAxisTitles);
            availables.Add(LocalResources.ChartPaneRes.ElementBackground);
            availables.Add(LocalResources.ChartPaneRes.ElementChartTitle);
            availables.Add(LocalResources.ChartPaneRes.DataLabel);
            availables.Add(LocalResources.ChartPaneRes.ElementDescriptionText);
            availables.Add(LocalResources.ChartPaneRes.ElementGridLines);
            availables.Add(LocalResources.ChartPaneRes.ElementVerticalGridLines);
            availables.Add(LocalResources.ChartPaneRes.ElementGuideLabel);
            availables.Add(LocalResources.ChartPaneRes.ElementLegendText);
            availables.Add(LocalResources.ChartPaneRes.ElementLegendTitle);

            this.Clear();
            foreach (string available in availables)
            { this.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(available)); }

            // The box starts on the chart title item, and First throws if that caption is missing
            // from the list.
            this.SelectedItem = this.ItemCollection.First(x => (x as ArcGIS.Desktop.Framework.Contracts.ComboBoxItem).Text == LocalResources.ChartPaneRes.ElementChartTitle);
        }

        protected override void OnSelectionChange(ArcGIS.Desktop.Framework.Contracts.ComboBoxItem item)
        {
            // Nothing happens without an item, an element list or an active chart. An unknown
            // caption sets the shared element to null and publishes nothing.
            if (item == null  || ChartUtils.GetAvailableFormatElements() == null)
                return;
            if (ChartUtils.GetActiveChart() != null)
            {
                ChartUtils.CurrentFormatElement = ChartUtils.GetAvailableFormatElements().FirstOrDefault(fe => fe.Caption == item.Text);
                if (ChartUtils.CurrentFormatElement != null)
                    ChartElementSelectionChangedEvent.Publish(new ChartElementSelectionChangedEventArgs(true));
            }
        }

        protected override void OnUpdate()
        {
            // The box is enabled only while a chart is active.
            this.Enabled = IsEnabled();
        }
    }
}
