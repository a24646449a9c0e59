/*
 * Combo box that shows and sets the classification method of the selected layer's renderer, with
 * item index i standing for ClassificationMethod value i + 1.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Geostatistics.Views
{
    class RendererClassTypeCombo : combobox_base
    {
        public RendererClassTypeCombo()
        {
            this.Add(new ComboBoxItem("Equal Intervals",    null, "1"));
            this.Add(new ComboBoxItem("Geometrical Intervals", null, "1"));
            this.Add(new ComboBoxItem("Quantile",           null, "1"));
            base.update();
        }

        protected override async void update_cursel()
        {
            if (_gaLayer.TryGetTarget(out var gaLayer))
            {
                var classMethod = await gaLayer.getClassificationMethodAsync();
                if (classMethod == default(ClassificationMethod))
                {
                    // -2 rather than -1 marks that nothing is selected while still letting the
                    // base class write the user's next pick to the layer, because
                    // OnSelectionChange skips writing only when _cursel is -1.
                    _cursel = -2;
                    this.SelectedIndex = -1;
                }
                else
                {
                    _cursel = (int)classMethod - 1;
                    this.SelectedIndex = _cursel;
                }
            }
        }

        protected override async System.Threading.Tasks.Task set_selected_item(int new_val, GALayer gaLayer)
        {
            gaLayer.setClassificationMethod((ClassificationMethod)(new_val+1), false);
            await gaLayer.CommitAsync();
        }
    }
}
