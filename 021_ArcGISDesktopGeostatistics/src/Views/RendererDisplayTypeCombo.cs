/*
 * Combo box listing the output surfaces the selected layer's model can produce, and switching the
 * layer to the chosen one. The items are rebuilt from the model XML whenever the layer is selected
 * or reports a change. A display type is listed when all of its flags fall within the adjusted
 * mask. Picking an item finds the display type by its label and commits its output type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Geostatistics.Symbology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Geostatistics.Views
{
    class RendererDisplayTypeCombo : combobox_base
    {
        private IReadOnlyList<DisplayType> _displayTypes;

        public RendererDisplayTypeCombo()
        {
            _displayTypes = GASymbologyUtil.DisplayTypes.Value;
            _asText = true;
            base.update();
        }

        protected override async void update_cursel()
        {
            // update selected item
            await update_OutputTypes();
        }

        /// <summary>
        /// Returns a completed task when no layer is held. Otherwise the task finishes after the
        /// list is rebuilt, and a failure while reading the CIM or parsing the model faults it.
        /// </summary>
        private Task update_OutputTypes()
        {
            if (_gaLayer.TryGetTarget(out GALayer gaLayer))
            {
                return gaLayer.getCIMAsync().ContinueWith((r) => {
                    base.Clear();
                    this.SelectedIndex = -1;

                    var model_root = System.Xml.Linq.XDocument.Parse(r.Result.Method.Model).Element("model");
                    uint uOutputTypes = GAUtil.getSupportedOutputTypes(model_root);
                    var res_outputType = GAUtil.getOutputType(model_root);
                    var adjusted_outputTypes = GAUtil.AdjustOutputTypes(uOutputTypes, res_outputType);
                    int i = -1;
                    // Reset before the list is refilled, so a selection change raised during the
                    // rebuild is not written back; the base class skips writing while _cursel is
                    // -1.
                    _cursel = -1;
                    foreach (var displayType in _displayTypes)
                    {
                        if ((adjusted_outputTypes & displayType.type) == displayType.type)
                        {
                            this.Add(new ComboBoxItem(displayType.disp_name));
                            i++;
                            // The item matching the layer's current output type becomes the
                            // selection. If none matches, nothing is selected.
                            if (displayType.type == res_outputType)
                                _cursel = i;
                        }
                    }
                    this.SelectedIndex = _cursel;

                    return;
                });
            }
            return Task.CompletedTask;
        }

        protected override async System.Threading.Tasks.Task set_selected_item(int new_val, GALayer gaLayer)
        {
            var disp_name = this.SelectedItem.ToString();
            // A label with no match gives the default struct, whose null name skips the update.
            var dt = _displayTypes.SingleOrDefault((it) => it.disp_name == disp_name);
            if (!string.IsNullOrEmpty(dt.name))
            {
                gaLayer.setOutputType(dt.name, false);
                await gaLayer.CommitAsync();
            }
        }

        protected override System.Threading.Tasks.Task on_galayer_changed(object src, GALayerChangedEventArgs args)
        {
            return update_OutputTypes();
        }
    }
}
