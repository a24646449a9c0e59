/*
 * Opens the defense.GenerateGRGFromPoint geoprocessing tool dialog with an empty value array,
 * leaving every input to the user.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Buttons;

internal class GridFromPointButtonShowButton : Button
{
    protected override void OnClick()
    {
        var parameters = Geoprocessing.MakeValueArray();
        Geoprocessing.OpenToolDialog("defense.GenerateGRGFromPoint", parameters);            
    }
}
