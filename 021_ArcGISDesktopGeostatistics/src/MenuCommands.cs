/*
 * Defines toolbar commands for geostatistical layers. show3DBox copies a layer's 3D box state into
 * its button on update, and on click toggles that state on every selected layer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Geostatistics
{
    internal sealed class RefineOnZoom : command_control
    {
        protected override void update(GALayer gaLayer)
        {

        }
        /// <summary>
        /// Command onclick Event Handle.
        /// </summary>
        protected override void OnClick()
        {
        }
    }

    internal sealed class show3DBox : command_control
    {
        protected override async void update(GALayer gaLayer)
        {
            bool[] show3DBox;
            show3DBox = await gaLayer.getShow3DBoxAsync();
            // Element 0 sets whether the button is enabled, and element 1 sets whether it shows as
            // checked.
            Enabled = show3DBox[0];
            IsChecked = show3DBox[1];
        }
        protected override async void OnClick()
        {
            // This is null when there is no active TOC or selection, and an empty list when no
            // GALayer is selected.
            var layer = GAModule.MappingInternal.ActiveTOC?.SelectedLayers?.OfType<GALayer>().ToList();
            if (layer != null)
            {
                // The new state comes from the button rather than the layers, so all selected
                // layers end up with the same value.
                var enableShow3DBox = !IsChecked.Value;
                IsChecked = enableShow3DBox;
                // All commits run concurrently, and the handler resumes only after every one has
                // finished.
                await Task.WhenAll(layer.Select(it => {
                    it.setShow3DBox(enableShow3DBox, false);
                    return it.CommitAsync();
                }));
            }
        }
    }
}
