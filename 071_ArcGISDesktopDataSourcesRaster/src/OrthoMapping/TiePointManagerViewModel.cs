/*
 * Handles two tie-point actions: toggling the selected point between two type codes, updating its
 * display fields and sending the new code to the georeferencing support object, and recording a
 * new selection, which clears the viewers when no point or several points are selected and a
 * current point ID is set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class TiePointManagerViewModel : ViewModelBase
    {
        public async Task OnToggleTypeAsync()
        {
            const int tiePointType = 1;
            const int multiTiePointType = 4;
            dynamic selPoint = SelectedTiePoint;
            // Only type 1 becomes 4, and any other value becomes 1, so 1 goes to 4, 4 goes to 1
            // and 2 goes to 1.
            int ptType = (selPoint.Type == tiePointType) ? multiTiePointType : tiePointType;
            selPoint.TypeStr = ptType == tiePointType ? "TP" : "MTP";
            selPoint.IsMTP = ptType == multiTiePointType;
            selPoint.Type = ptType;
            // Only the selected point's OID is sent, with the new code as its Type property.
            await _blkGeorefSupport.UpdateGCPPropertyAsync(new int[] { selPoint.OID }, 
                ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.Type, ptType);
        }

        public async void OnTiepointSelectionChanged(List<object> selectedTiePoints)
        {
            _selectedTiePoints = selectedTiePoints;
            // A single selection returns here, leaving HasPointselection and the viewers as they
            // were.
            if (selectedTiePoints?.Count == 1)
                return;

            // A null list counts as zero, so HasPointselection becomes false.
            int selectedCount = selectedTiePoints?.Count ?? 0;
            HasPointselection = selectedCount > 0;
            if (_curPointID > 0)
            {
                await ClearViewers();
            }
        }

    }

}
