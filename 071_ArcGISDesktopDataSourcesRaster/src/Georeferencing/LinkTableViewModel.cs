/*
 * Pushes edits made in a row of the control-point grid into the current georeferencing edit
 * session, one link property per changed column. Rows are read dynamically by ID and property
 * name. A selection change is skipped when _ignoreSelChange is set. A coordinate edit converts the
 * X and Y pair through CoordsToDoubleAsync and sends only the axis that changed.
 */
using System;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  internal partial class LinkTableViewModel : ViewModelBase
  {
    private async void GeorefControlPointsDataGrid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      dynamic row = sender;
      GeoreferencingEditSession session = DataSourcesRasterModule.GeoreferencingEditor.CurrentEditSession;
      // Without an active session or a sender row there is no link to update.
      if (session == null || row == null)
        return;
      switch (e.PropertyName)
      {
        case "IsEnabled":
          await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.Enabled, RFxEditorUtils.GetValue<bool>(row[e.PropertyName], false));
          break;
        case "IsSelected":
          if (!_ignoreSelChange)
          {
            await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.Selected, RFxEditorUtils.GetValue<bool>(row[e.PropertyName], false));
          }
          // The flag is cleared whether or not the update ran, so it suppresses exactly one
          // selection change.
          _ignoreSelChange = false;
          break;
        case "XSource":
          // Both source values are converted together, but only the resulting X is written as
          // FromX.
          Point ncPointSrc = await CoordsToDoubleAsync(row.XSource, row.YSource);
          await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.FromX, ncPointSrc.X);
          break;
        case "YSource":
          Point ncPointSrcY = await CoordsToDoubleAsync(row.XSource, row.YSource);
          await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.FromY, ncPointSrcY.Y);
          break;
        case "XMap":
          Point ncPointMap = await CoordsToDoubleAsync(row.XMap, row.YMap);
          await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.ToX, ncPointMap.X);
          break;
        case "YMap":
          Point ncPointMapY = await CoordsToDoubleAsync(row.XMap, row.YMap);
          await session.UpdateLinkPropertyAsync(row.ID, esriGeorefLinkProperty.ToY, ncPointMapY.Y);
          break;
      }
      return;
    }
  }
}
