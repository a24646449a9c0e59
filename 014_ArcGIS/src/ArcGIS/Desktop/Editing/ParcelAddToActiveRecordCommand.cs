/*
 * Adds selected features to the active parcel record from a button: on click it finds the map's
 * parcel layer, builds a paste-special view model for it and shows that model in a modal dialog.
 * If the user confirms, the view model's selection, source layer, attribute overrides and optional
 * subtype value feed a single edit operation, which is then awaited. A missing template shows a
 * message, and every other unmet condition ends the click without one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// Command to add a features in a non-cadastral class layer to the active ParcelRecord.
    /// </summary>
    internal class ParcelAddToActiveRecordCommand : EditingButton
    {
        public ParcelAddToActiveRecordCommand() : base(true)
        {
        }

        protected override Task OnClickAsync()
        {
            return this.Execute();
        }

        protected async Task Execute()
        {
            // for now, only support one parcel layer in the map
            var map = EditingModule.TheMap;
            // Without a standard license or an open map, the click does nothing.
            if (EditUtil.HasStandardLicense() && map != null)
            {
                var layer = map.Layers.Safe().HighlanderOrDefault(l => l is ParcelLayer);
                // The pattern match also binds parcelLayer, which later becomes the target of the
                // operation.
                if (layer == null || !(layer is ParcelLayer parcelLayer))
                    return;
                PasteSpecialViewModel pasteSpecialViewModel =
                      await PasteSpecialViewModel.CreatePasteSpecialViewModel(layer as ParcelLayer);

                if (!pasteSpecialViewModel.HasFeatureTypes)
                {
                    await EditUtil.ShowMessageBox(PasteFeaturesRes.PasteSpecialNoTemplate,
                        ParcelFabricRes.AddToActiveRecordOperation);
                    return;
                }

                await UserControlDialogViewModel.ShowModal(ParcelFabricRes.AddToActiveRecordOperation,
                            pasteSpecialViewModel, false);

                // Any dialog result other than true ends the click here.
                if (pasteSpecialViewModel.DialogResult != true)
                    return;

                EditOperation operation = new EditOperation()
                {
                    Name = ParcelFabricRes.AddToActiveRecordOperation,
                    ProgressMessage = ParcelFabricRes.AddToActiveRecordMessage,
                    ShowModalMessageAfterFailure = true
                };

                var layerToSelection = pasteSpecialViewModel.AllSelectedFeatures?.GetLayerSelection();
                // If the selection is missing or has no first entry, the method returns before the
                // operation it has just built is ever run.
                if (layerToSelection?.FirstOrDefault() == null)
                    return;

                ArcGIS.Desktop.Editing.Attributes.Attribute subtypeAttribute = null;
                Layer sourceMapMember;
                // The inspector's subtype attribute is read only when no layer is chosen in the
                // dialog; otherwise null is passed as the subtype value.
                if (pasteSpecialViewModel.SelectedLayer == null)
                {
                    sourceMapMember = pasteSpecialViewModel.Inspector.MapMember as Layer;
                    subtypeAttribute = pasteSpecialViewModel.Inspector.FindInspectorAttribute(ParcelService.ParcelSubtype);
                }
                else
                    sourceMapMember = pasteSpecialViewModel.SelectedLayer;

                bool isSelectionSet = true;

                operation.AddToActiveParcelRecord(
                    parcelLayer,
                    layerToSelection,
                    sourceMapMember,
                    isSelectionSet,
                    pasteSpecialViewModel.OverrideAttributes,
                    subtypeAttribute?.CurrentValue);
                await operation;
            }
        }
    }
}
