namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The labels of the view's visual effects that other parts show (the color vision simulator's banner).</summary>
    public static class EffectsUtils
    {
      public static string ProtanopiaBannerLabel => LocalResources.Effects.ProtanopiaBannerLabel;

      public static string DeuteranopiaBannerLabel => LocalResources.Effects.DeuteranopiaBannerLabel;

      public static string TritanopiaBannerLabel => LocalResources.Effects.TritanopiaBannerLabel;

      public static string AchromatopsiaBannerLabel => LocalResources.Effects.AchromatopsiaBannerLabel;

      public static string ExitCVDSTooltip => LocalResources.Effects.ExitCVDSTooltip;
    }
  }
}
