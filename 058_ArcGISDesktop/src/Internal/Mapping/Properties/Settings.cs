using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>
  /// The mapping part's user settings. This piece holds those of the map view: the first person
  /// navigation speed, the frame rate simulations start with, whether identify shows crosshairs,
  /// the user's custom zoom scales and scene heights, snapping, automatic navigation speed,
  /// whether automatic inference is on and how the stereo cursor moves in Z.
  /// </summary>
  internal sealed partial class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>Where the style item picker dialog was last closed (its window placement text).</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string StyleItemPickerPlacement
    {
      get => (string)this[nameof(StyleItemPickerPlacement)];
      set => this[nameof(StyleItemPickerPlacement)] = value;
    }

    /// <summary>The speed of first person navigation (the scroll speed is a fifth of it).</summary>
    [UserScopedSetting, DefaultSettingValue("5")]
    public int FirstPersonNavSpeed
    {
      get => (int)this[nameof(FirstPersonNavSpeed)];
      set => this[nameof(FirstPersonNavSpeed)] = value;
    }

    /// <summary>The frames a second a simulation plays at when its layer becomes active.</summary>
    [UserScopedSetting, DefaultSettingValue("10")]
    public int SimulationFrameRate
    {
      get => (int)this[nameof(SimulationFrameRate)];
      set => this[nameof(SimulationFrameRate)] = value;
    }

    /// <summary>Whether identifying a feature in a map view shows crosshairs at the point.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool PopupShowCrosshairs
    {
      get => (bool)this[nameof(PopupShowCrosshairs)];
      set => this[nameof(PopupShowCrosshairs)] = value;
    }

    /// <summary>What the map views snap to (the engine's snap type flags; all when unset).</summary>
    [UserScopedSetting, DefaultSettingValue("4294967295")]
    public uint SnapType
    {
      get => (uint)this[nameof(SnapType)];
      set => this[nameof(SnapType)] = value;
    }

    /// <summary>Whether the views snap at all.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool SnappingOn
    {
      get => (bool)this[nameof(SnappingOn)];
      set => this[nameof(SnappingOn)] = value;
    }

    /// <summary>Whether the map views show what the pointer snapped to.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool SnapChipEnabled
    {
      get => (bool)this[nameof(SnapChipEnabled)];
      set => this[nameof(SnapChipEnabled)] = value;
    }

    /// <summary>How long automatic navigation takes, in seconds.</summary>
    [UserScopedSetting, DefaultSettingValue("1")]
    public double AutopilotSpeed
    {
      get => (double)this[nameof(AutopilotSpeed)];
      set => this[nameof(AutopilotSpeed)] = value;
    }

    /// <summary>Whether automatic inference is on.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool InferenceIsOn
    {
      get => (bool)this[nameof(InferenceIsOn)];
      set => this[nameof(InferenceIsOn)] = value;
    }

    /// <summary>The user's custom map scales: "value" or "value|alias" items separated by ';'.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomMapScales
    {
      get => (string)this[nameof(CustomMapScales)];
      set => this[nameof(CustomMapScales)] = value;
    }

    /// <summary>The user's custom scene heights in meters, kept as <see cref="CustomMapScales"/>.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomSceneHeights
    {
      get => (string)this[nameof(CustomSceneHeights)];
      set => this[nameof(CustomSceneHeights)] = value;
    }

    /// <summary>Whether the stereo cursor moves in Z by the engine's default step (else by <see cref="StereoCursorZDelta"/>).</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool UseDefaultStereoCursorZDelta
    {
      get => (bool)this[nameof(UseDefaultStereoCursorZDelta)];
      set => this[nameof(UseDefaultStereoCursorZDelta)] = value;
    }

    /// <summary>The step the stereo cursor moves in Z.</summary>
    [UserScopedSetting, DefaultSettingValue("10")]
    public double StereoCursorZDelta
    {
      get => (double)this[nameof(StereoCursorZDelta)];
      set => this[nameof(StereoCursorZDelta)] = value;
    }

    /// <summary>The linear unit code of <see cref="StereoCursorZDelta"/> (-1: the map's unit).</summary>
    [UserScopedSetting, DefaultSettingValue("-1")]
    public int StereoCursorZDeltaUnitsPECode
    {
      get => (int)this[nameof(StereoCursorZDeltaUnitsPECode)];
      set => this[nameof(StereoCursorZDeltaUnitsPECode)] = value;
    }

    /// <summary>How much faster the stereo cursor moves in Z when accelerated.</summary>
    [UserScopedSetting, DefaultSettingValue("15")]
    public double StereoCursorZAccelerationFactor
    {
      get => (double)this[nameof(StereoCursorZAccelerationFactor)];
      set => this[nameof(StereoCursorZAccelerationFactor)] = value;
    }

    /// <summary>How much slower the stereo cursor moves in Z when decelerated.</summary>
    [UserScopedSetting, DefaultSettingValue("0.2")]
    public double StereoCursorZDecelerationFactor
    {
      get => (double)this[nameof(StereoCursorZDecelerationFactor)];
      set => this[nameof(StereoCursorZDecelerationFactor)] = value;
    }

    /// <summary>Whether the stereo cursor's Z step follows the map scale.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StereoCursorZScaleSync
    {
      get => (bool)this[nameof(StereoCursorZScaleSync)];
      set => this[nameof(StereoCursorZScaleSync)] = value;
    }
  }
}
