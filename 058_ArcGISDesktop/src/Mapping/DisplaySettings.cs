using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The display options of the map views, kept in the user's settings: what they snap to and
  /// whether they show the snap chip, and the speed of their automatic navigation.
  /// </summary>
  internal sealed partial class DisplaySettings
  {
    /// <summary>The snapping part of the options.</summary>
    internal static SnappingOptions Snapping { get; } = new SnappingOptions();

    /// <summary>The navigation part of the options.</summary>
    internal static NavigationOptions DisplaySettingsService { get; } = new NavigationOptions();

    /// <summary>Hands the speed of automatic navigation to the engine's display settings.</summary>
    internal static Task SetNativeAutopilotSpeed(double speed) => QueuedTask.Run(() =>
    {
      var service = ServiceManager.Find<IDisplaySettingsService>();
      if (service != null)
        service.AutopilotSpeed = speed;
    });

    internal sealed class SnappingOptions
    {
      /// <summary>Whether the views snap at all.</summary>
      public bool SnappingOn
      {
        get => Settings.Default.SnappingOn;
        set { Settings.Default.SnappingOn = value; Settings.Default.Save(); }
      }

      /// <summary>What the views snap to (the engine's snap type flags).</summary>
      public uint SnapType
      {
        get => Settings.Default.SnapType;
        set { Settings.Default.SnapType = value; Settings.Default.Save(); }
      }

      /// <summary>Whether the views show what the pointer snapped to.</summary>
      public bool SnapChipEnabled
      {
        get => Settings.Default.SnapChipEnabled;
        set { Settings.Default.SnapChipEnabled = value; Settings.Default.Save(); }
      }
    }

    internal sealed class NavigationOptions
    {
      /// <summary>How long automatic navigation (going to a place) takes, in seconds.</summary>
      public double AutopilotSpeed
      {
        get => Settings.Default.AutopilotSpeed;
        set { Settings.Default.AutopilotSpeed = value; Settings.Default.Save(); }
      }
    }
  }
}
