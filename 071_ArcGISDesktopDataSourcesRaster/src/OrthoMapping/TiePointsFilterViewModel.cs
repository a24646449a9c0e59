/*
 * Builds a tie-point attribute filter string from dynamic settings and records whether tie-point
 * and overlap selections exist.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class TiePointsFilterViewModel : ViewModelBase
  {

    public dynamic Settings { get; }

    public string GetResFilter()
    {
      string filter = null;

      dynamic sliderSettings = Settings.ResidualMinMaxSliderVM.Settings;

      // Null is returned unless residual filtering is on; for example, Min 0.5 and Max 2 give
      // "RESIDUAL >= 0.5 AND RESIDUAL <= 2".
      if (Settings.IsUseResidual)
      {
        filter = string.Format("RESIDUAL >= {0} AND RESIDUAL <= {1}", sliderSettings.MinValue, sliderSettings.MaxValue);

        // A SelectedType of -1 adds no STATUS clause.
        if (Settings.IsUseType && Settings.SelectedType != -1)
        {
          filter = string.Format("STATUS = {0} AND {1}", Settings.SelectedType, filter);
        }
      }

      return filter;
    }

    /// <summary>
    /// Passing only one argument also clears the overlap flag.
    /// </summary>
    public void SetSelection(bool bHasTPSelection, bool hHasOverlapSelection = false)
    {
      Settings.HasTPSelection = bHasTPSelection;
      Settings.HasOverlapSelection = hHasOverlapSelection;
    }
  }
}
