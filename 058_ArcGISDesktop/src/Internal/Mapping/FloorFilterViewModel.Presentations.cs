namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class FloorFilterViewModel
  {
    /// <summary>Whether the floor filter filters the view (its settings are on).</summary>
    public bool IsEnabled => FloorFilterSettings?.Enabled == true;

    /// <summary>The site chosen in the floor filter (its id; null: none).</summary>
    public string SelectedSite => string.IsNullOrEmpty(FloorFilterSettings?.SelectedSiteID) ? null : FloorFilterSettings.SelectedSiteID;

    /// <summary>The facility chosen in the floor filter (its id; null: none).</summary>
    public string SelectedFacility => string.IsNullOrEmpty(FloorFilterSettings?.SelectedFacilityID) ? null : FloorFilterSettings.SelectedFacilityID;
  }
}
