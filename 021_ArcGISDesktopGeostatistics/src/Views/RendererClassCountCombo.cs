/*
 * Combo box that lets the user pick how many classes the selected layer's renderer uses, from 2 to
 * 32, and shows the layer's current count.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Geostatistics.Views
{
    class RendererClassCountCombo : combobox_base
    {
        public RendererClassCountCombo()
        {
            // i runs from 2 to 32, so index 0 holds "2" and index 30 holds "32".
            for (int i = 2; i < 33; i++)
                this.Add(new ComboBoxItem(i.ToString()));
            _asText = true;
            base.update();
        }

        protected override async void update_cursel()
        {
            if (_gaLayer.TryGetTarget(out var gaLayer))
            {
                var n = (await gaLayer.getBreaksCountAsync()).ToString();
                var it = this.ItemCollection.SingleOrDefault((_it) => (_it as ComboBoxItem)?.Text == n);

                if (it != null)
                {
                    _cursel = this.ItemCollection.IndexOf(it);
                    this.SelectedIndex = _cursel;
                }
                else
                {
                    // A count outside the list, such as 40, is shown as text with no item
                    // selected, and _cursel is left as it was.
                    this.Text = n;
                }
            }
        }

        protected override async System.Threading.Tasks.Task set_selected_item(int new_val, GALayer gaLayer)
        {
            try
            {
                int breaks = Convert.ToInt32((this.ItemCollection[new_val] as ComboBoxItem).Text);
                gaLayer.setBreaksCount(breaks, false);
            }
            catch
            {
                // An item whose text is not a number leaves the layer uncommitted.
                return;
            }
            await gaLayer.CommitAsync();
        }

        protected override void OnTextChange(string text)
        {
        }
    }
}
