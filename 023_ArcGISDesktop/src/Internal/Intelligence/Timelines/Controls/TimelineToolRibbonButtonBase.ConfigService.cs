namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  internal partial class TimelineToolRibbonButtonBase
  {
    /// <summary>The common part's config service, called as this class calls it (its check flag named state).</summary>
    private static class ConfigService
    {
      internal static void SetCheckStateByDamlId(string damlId, bool state) =>
        ArcGIS.Desktop.Intelligence.Common.Services.ConfigService.SetCheckStateByDamlId(damlId, state);
    }
  }
}
