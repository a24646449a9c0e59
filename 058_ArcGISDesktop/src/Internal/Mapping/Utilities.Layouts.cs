using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>Writes an information entry to the event log (as LogError writes an error).</summary>
    public static void LogInfo(string message, bool flush = false) => WriteToLog(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Info, message, flush);

    /// <summary>Runs the function on the UI thread (as StartOnUIThread runs an action) and completes when the task it gives completes.</summary>
    public static Task StartOnUIThread(Func<Task> function, System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.Normal)
    {
      Task inner = null;
      return StartOnUIThread(() => { inner = function(); }, priority).ContinueWith(t => inner ?? Task.CompletedTask).Unwrap();
    }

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
