using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>The identify windows' split between their tree and pop-up (docked: Main, floating: Alt).</summary>
  internal sealed partial class Settings
  {
    /// <summary>The docked identify window's share of its height given to the tree when tree and pop-up are stacked.</summary>
    [UserScopedSetting, DefaultSettingValue("0.3")]
    public double PopupMainSplitVerticalRatio
    {
      get => (double)this[nameof(PopupMainSplitVerticalRatio)];
      set => this[nameof(PopupMainSplitVerticalRatio)] = value;
    }

    /// <summary>The docked identify window's share of its width given to the tree when tree and pop-up stand side by side.</summary>
    [UserScopedSetting, DefaultSettingValue("0.3")]
    public double PopupMainSplitHorizontalRatio
    {
      get => (double)this[nameof(PopupMainSplitHorizontalRatio)];
      set => this[nameof(PopupMainSplitHorizontalRatio)] = value;
    }

    /// <summary>Whether the docked identify window stacks its tree over the pop-up (else side by side).</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool PopupMainSplitVertically
    {
      get => (bool)this[nameof(PopupMainSplitVertically)];
      set => this[nameof(PopupMainSplitVertically)] = value;
    }

    /// <summary>The floating identify window's tree share of its height (stacked).</summary>
    [UserScopedSetting, DefaultSettingValue("0.3")]
    public double PopupAltSplitVerticalRatio
    {
      get => (double)this[nameof(PopupAltSplitVerticalRatio)];
      set => this[nameof(PopupAltSplitVerticalRatio)] = value;
    }

    /// <summary>The floating identify window's tree share of its width (side by side).</summary>
    [UserScopedSetting, DefaultSettingValue("0.3")]
    public double PopupAltSplitHorizontalRatio
    {
      get => (double)this[nameof(PopupAltSplitHorizontalRatio)];
      set => this[nameof(PopupAltSplitHorizontalRatio)] = value;
    }

    /// <summary>Whether the floating identify window stacks its tree over the pop-up.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool PopupAltSplitVertically
    {
      get => (bool)this[nameof(PopupAltSplitVertically)];
      set => this[nameof(PopupAltSplitVertically)] = value;
    }
  }
}
