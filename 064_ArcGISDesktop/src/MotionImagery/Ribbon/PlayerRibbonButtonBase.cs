using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
  /// <summary>
  /// Ribbon button that acts on the active player; Player is null when the active pane holds no
  /// player of that kind, and the button is then disabled.
  /// </summary>
  internal abstract class PlayerRibbonButtonBase<TPlayer> : Button where TPlayer : PlayerInternal
  {
    protected TPlayer Player => MotionImageryModule.ActivePlayerInternal as TPlayer;

    protected override void OnUpdate() => Enabled = Player != null;
  }

  /// <summary>
  /// Ribbon toggle over a state of the active player (IsCheckedImpl): a click flips it, an update
  /// shows it.
  /// </summary>
  internal abstract class PlayerRibbonToggleButtonBase<TPlayer> : PlayerRibbonButtonBase<TPlayer> where TPlayer : PlayerInternal
  {
    public abstract bool IsCheckedImpl { get; protected set; }

    protected override void OnClick()
    {
      IsCheckedImpl = !IsCheckedImpl;
      IsChecked = IsCheckedImpl;
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      IsChecked = IsCheckedImpl;
    }
  }

  /// <summary>
  /// Ribbon toggle over a plug-in of the active player: enabled and checked as the plug-in is, a
  /// click flips the plug-in's state and runs it.
  /// </summary>
  internal abstract class PlayerPaneToggleButtonBase<TPlugIn> : Button where TPlugIn : class, PlugIns.IPlayerPlugIn
  {
    protected abstract TPlugIn PlugIn { get; }

    protected override void OnClick()
    {
      if (PlugIn is not { } plugIn) { return; }
      plugIn.IsChecked = !plugIn.IsChecked;
      _ = plugIn.ClickAsync();
    }

    protected override void OnUpdate()
    {
      Enabled = PlugIn?.IsEnabled ?? false;
      IsChecked = PlugIn?.IsChecked ?? false;
    }
  }
}
