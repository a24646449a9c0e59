/*
 * Combo box that switches the selected layer's renderer between contour lines at index 0 and
 * filled contours at index 1, and shows which one the layer uses.
 */
using System;
using ArcGIS.Core.CIM;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Geostatistics.Symbology;

namespace ArcGIS.Desktop.Geostatistics.Views
{
    class RendererTypeCombo : combobox_base
    {
        static readonly string[] icons = new string[] { "GraduatedColorsLine16", "GraduatedColorsPoly16", };

        public RendererTypeCombo()
        {
            // The icons come from the application's resources; a missing key gives a null image
            // through the as cast.
            base.Add(new ComboBoxItem("Contours",   Application.Current.Resources[icons[0]] as ImageSource, "text 1"));
            base.Add(new ComboBoxItem("Filled Contours",Application.Current.Resources[icons[1]] as ImageSource, "text 2"));
            base.update();
        }

        protected override async void update_cursel()
        {
            if (_gaLayer.TryGetTarget(out GALayer gaLayer))
            {
                bool isContours = await gaLayer.getIsContoursAsync();
                // The index follows the flag directly: true selects item 0 and false selects item
                // 1.
                _cursel = isContours ? 0 : 1;
                this.SelectedIndex = _cursel;
            }
        }

        protected override async System.Threading.Tasks.Task set_selected_item(int new_val, GALayer gaLayer)
        {
            gaLayer.setIsContours(new_val == 0, false);
            await gaLayer.CommitAsync();
        }
    }
}
