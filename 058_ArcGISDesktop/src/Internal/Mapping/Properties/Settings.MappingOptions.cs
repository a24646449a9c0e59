using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>
  /// The mapping part's user settings that the application's options read and write through the
  /// mapping settings: navigation, new layers, the checks on deleting and renaming, the selection
  /// options and the line of sight and elevation profile options (their colors as the XML of a CIM
  /// color; empty means the default color).
  /// </summary>
  internal sealed partial class Settings
  {
    /// <summary>The on screen navigator mode of 2D views.</summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public uint Default2DNavigation
    {
      get => (uint)this[nameof(Default2DNavigation)];
      set => this[nameof(Default2DNavigation)] = value;
    }

    /// <summary>The on screen navigator mode of 3D views.</summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public uint Default3DNavigation
    {
      get => (uint)this[nameof(Default3DNavigation)];
      set => this[nameof(Default3DNavigation)] = value;
    }

    /// <summary>The scale of the on screen navigator (0 to 1).</summary>
    [UserScopedSetting, DefaultSettingValue("1")]
    public double DefaultNavigationControlScale
    {
      get => (double)this[nameof(DefaultNavigationControlScale)];
      set => this[nameof(DefaultNavigationControlScale)] = value;
    }

    /// <summary>Whether the display cache is cleared when the application closes.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ClearCacheWhenAppClosing
    {
      get => (bool)this[nameof(ClearCacheWhenAppClosing)];
      set => this[nameof(ClearCacheWhenAppClosing)] = value;
    }

    /// <summary>Which maps are checked for a layer's use when it is deleted (None, Open or All).</summary>
    [UserScopedSetting, DefaultSettingValue("Open")]
    public string DefaultCheckMapsWhenDeleting
    {
      get => (string)this[nameof(DefaultCheckMapsWhenDeleting)];
      set => this[nameof(DefaultCheckMapsWhenDeleting)] = value;
    }

    /// <summary>Which maps are checked for a layer's use when it is renamed (None, Open or All).</summary>
    [UserScopedSetting, DefaultSettingValue("Open")]
    public string DefaultCheckMapsWhenRenaming
    {
      get => (string)this[nameof(DefaultCheckMapsWhenRenaming)];
      set => this[nameof(DefaultCheckMapsWhenRenaming)] = value;
    }

    /// <summary>Whether the user is told when data added to a map brings a transformation, or lacks one.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ConfirmTransformation
    {
      get => (bool)this[nameof(ConfirmTransformation)];
      set => this[nameof(ConfirmTransformation)] = value;
    }

    /// <summary>Whether layers added to a map are visible.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool LayerVisibleByDefault
    {
      get => (bool)this[nameof(LayerVisibleByDefault)];
      set => this[nameof(LayerVisibleByDefault)] = value;
    }

    /// <summary>Whether a map's selection is saved with the map.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SaveSelection
    {
      get => (bool)this[nameof(SaveSelection)];
      set => this[nameof(SaveSelection)] = value;
    }

    /// <summary>Whether selected features are drawn with the selection graphic.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowSelectionGraphic
    {
      get => (bool)this[nameof(ShowSelectionGraphic)];
      set => this[nameof(ShowSelectionGraphic)] = value;
    }

    /// <summary>Whether the count of selected features is shown.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowSelectionChip
    {
      get => (bool)this[nameof(ShowSelectionChip)];
      set => this[nameof(ShowSelectionChip)] = value;
    }

    /// <summary>Whether features stay selected when their layer is hidden or out of its scale range.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool KeepInvisibleFeaturesSelected
    {
      get => (bool)this[nameof(KeepInvisibleFeaturesSelected)];
      set => this[nameof(KeepInvisibleFeaturesSelected)] = value;
    }

    /// <summary>Whether an interactive selection uses the click tolerance.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableClickTolerance
    {
      get => (bool)this[nameof(EnableClickTolerance)];
      set => this[nameof(EnableClickTolerance)] = value;
    }

    /// <summary>The click tolerance of an interactive selection, in pixels.</summary>
    [UserScopedSetting, DefaultSettingValue("3")]
    public int SelectionTolerance
    {
      get => (int)this[nameof(SelectionTolerance)];
      set => this[nameof(SelectionTolerance)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string ProfileChartBackgroundColor
    {
      get => (string)this[nameof(ProfileChartBackgroundColor)];
      set => this[nameof(ProfileChartBackgroundColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string ProfileChartLineColor
    {
      get => (string)this[nameof(ProfileChartLineColor)];
      set => this[nameof(ProfileChartLineColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string ProfileChartGraphColor
    {
      get => (string)this[nameof(ProfileChartGraphColor)];
      set => this[nameof(ProfileChartGraphColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string ProfileChartHighlightColor
    {
      get => (string)this[nameof(ProfileChartHighlightColor)];
      set => this[nameof(ProfileChartHighlightColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowMinElevation
    {
      get => (bool)this[nameof(ProfileChartShowMinElevation)];
      set => this[nameof(ProfileChartShowMinElevation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowMaxElevation
    {
      get => (bool)this[nameof(ProfileChartShowMaxElevation)];
      set => this[nameof(ProfileChartShowMaxElevation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowAverageElevation
    {
      get => (bool)this[nameof(ProfileChartShowAverageElevation)];
      set => this[nameof(ProfileChartShowAverageElevation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowElevationChange
    {
      get => (bool)this[nameof(ProfileChartShowElevationChange)];
      set => this[nameof(ProfileChartShowElevationChange)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowMaxSlope
    {
      get => (bool)this[nameof(ProfileChartShowMaxSlope)];
      set => this[nameof(ProfileChartShowMaxSlope)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ProfileChartShowAverageSlope
    {
      get => (bool)this[nameof(ProfileChartShowAverageSlope)];
      set => this[nameof(ProfileChartShowAverageSlope)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LineOfSightVisibleColor
    {
      get => (string)this[nameof(LineOfSightVisibleColor)];
      set => this[nameof(LineOfSightVisibleColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LineOfSightNotVisibleColor
    {
      get => (string)this[nameof(LineOfSightNotVisibleColor)];
      set => this[nameof(LineOfSightNotVisibleColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LineOfSightOutOfRangeColor
    {
      get => (string)this[nameof(LineOfSightOutOfRangeColor)];
      set => this[nameof(LineOfSightOutOfRangeColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LineOfSightWireframeColor
    {
      get => (string)this[nameof(LineOfSightWireframeColor)];
      set => this[nameof(LineOfSightWireframeColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("2")]
    public double LineOfSightLineWidth
    {
      get => (double)this[nameof(LineOfSightLineWidth)];
      set => this[nameof(LineOfSightLineWidth)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool LineOfSightExtendLines
    {
      get => (bool)this[nameof(LineOfSightExtendLines)];
      set => this[nameof(LineOfSightExtendLines)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool LineOfSightShowEditOverlay
    {
      get => (bool)this[nameof(LineOfSightShowEditOverlay)];
      set => this[nameof(LineOfSightShowEditOverlay)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool LineOfSightShowIntersectionDistance
    {
      get => (bool)this[nameof(LineOfSightShowIntersectionDistance)];
      set => this[nameof(LineOfSightShowIntersectionDistance)] = value;
    }
  }
}
