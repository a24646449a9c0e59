using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The stereo cursor part of the display options as one model that the options pages edit: it is
  /// loaded from the user's settings, saved back to them and handed to the engine's display settings.
  /// </summary>
  internal sealed partial class DisplaySettings
  {
    private static readonly object _instanceLock = new object();
    private static DisplaySettings _instance;

    /// <summary>The one model of the display options the pages share.</summary>
    internal static DisplaySettings Instance
    {
      get
      {
        lock (_instanceLock)
          return _instance ??= new DisplaySettings();
      }
    }

    public bool UseDefaultStereoCursorZDelta { get; set; }
    public double StereoCursorZDelta { get; set; }
    public int StereoCursorZDeltaUnitsPECode { get; set; }
    public double StereoCursorZAccelerationFactor { get; set; }
    public double StereoCursorZDecelerationFactor { get; set; }

    /// <summary>
    /// Loads the model from the user's settings: with reload they are read again from the store first
    /// (dropping values set but never saved), with stereo the stereo cursor values are taken.
    /// </summary>
    internal void LoadFromProfile(bool reload, bool stereo)
    {
      if (reload)
        Settings.Default.Reload();
      if (!stereo)
        return;
      UseDefaultStereoCursorZDelta = Settings.Default.UseDefaultStereoCursorZDelta;
      StereoCursorZDelta = Settings.Default.StereoCursorZDelta;
      StereoCursorZDeltaUnitsPECode = Settings.Default.StereoCursorZDeltaUnitsPECode;
      StereoCursorZAccelerationFactor = Settings.Default.StereoCursorZAccelerationFactor;
      StereoCursorZDecelerationFactor = Settings.Default.StereoCursorZDecelerationFactor;
    }

    /// <summary>Writes the model to the user's settings and saves them.</summary>
    internal void SaveToProfile()
    {
      Settings.Default.UseDefaultStereoCursorZDelta = UseDefaultStereoCursorZDelta;
      Settings.Default.StereoCursorZDelta = StereoCursorZDelta;
      Settings.Default.StereoCursorZDeltaUnitsPECode = StereoCursorZDeltaUnitsPECode;
      Settings.Default.StereoCursorZAccelerationFactor = StereoCursorZAccelerationFactor;
      Settings.Default.StereoCursorZDecelerationFactor = StereoCursorZDecelerationFactor;
      Settings.Default.Save();
    }

    /// <summary>Hands the stereo cursor values to the engine's display settings (nothing when the engine has none).</summary>
    internal Task SaveToGraphicsSystemAsync(Progressor progressor) => QueuedTask.Run(() =>
    {
      var service = ServiceManager.Find<IDisplaySettingsService>();
      if (service == null)
        return;
      service.UseDefaultStereoCursorZDelta = UseDefaultStereoCursorZDelta;
      service.StereoCursorZDelta = StereoCursorZDelta;
      service.StereoCursorZAccelerationFactor = StereoCursorZAccelerationFactor;
      service.StereoCursorZDecelerationFactor = StereoCursorZDecelerationFactor;
    }, progressor);
  }

  /// <summary>The display options' values as they were when a page opened.</summary>
  internal sealed class DisplaySettingsProperties
  {
    public bool UseDefaultStereoCursorZDelta { get; private set; }
    public double StereoCursorZDelta { get; private set; }
    public int StereoCursorZDeltaUnitsPECode { get; private set; }
    public double StereoCursorZAccelerationFactor { get; private set; }
    public double StereoCursorZDecelerationFactor { get; private set; }

    internal void InitSettings(DisplaySettings settings)
    {
      UseDefaultStereoCursorZDelta = settings.UseDefaultStereoCursorZDelta;
      StereoCursorZDelta = settings.StereoCursorZDelta;
      StereoCursorZDeltaUnitsPECode = settings.StereoCursorZDeltaUnitsPECode;
      StereoCursorZAccelerationFactor = settings.StereoCursorZAccelerationFactor;
      StereoCursorZDecelerationFactor = settings.StereoCursorZDecelerationFactor;
    }
  }
}
