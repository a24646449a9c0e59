namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
  /// <summary>How thick a timeline draws its time spans (the resources name Thin, Normal and Thick).</summary>
  public enum TimelineTimespanSymbology_Thickness
  {
    Thin,
    Normal,
    Thick,
    /// <summary>The middle thickness under the name the intelligence part's timeline styles give it.</summary>
    Medium = Normal
  }
}
