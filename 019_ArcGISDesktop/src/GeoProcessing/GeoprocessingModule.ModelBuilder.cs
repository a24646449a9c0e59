using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  public sealed partial class GeoprocessingModule
  {
    /// <summary>
    /// The model builder options as the user's profile keeps them (the options page saves them
    /// there); each model pane takes its own copy.
    /// </summary>
    internal static MBOptions GetMBOptions()
    {
      var options = new MBOptions();
      options.LoadFromProfile();
      return options;
    }
  }
}
