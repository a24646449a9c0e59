/*
 * Popup entries for the current Z split button. The base class declares the bound name, enabled,
 * selected and icon properties plus an Execute action, and Refresh re-raises IsEnabled and
 * IsSelected. StateSplitButtonItem ties an entry to one CurrentZState: its name and small icon
 * come from the view model's static helpers, it is selected when CurrentZ.State equals that state,
 * and Execute switches CurrentZ to it. The two concrete items fix their state in their
 * constructors and differ only in which CurrentZ flag enables them.
 */
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  internal abstract class SplitButtonItem : PropertyChangedBase
  {
    public abstract string Name { get; }

    public abstract bool IsEnabled { get; }

    public abstract bool IsSelected { get; }

    public abstract ImageSource Icon { get; }

    internal abstract Task Execute();

    internal void Refresh()
    {
      // Name and Icon are not raised here because they depend only on State, which each item fixes
      // once.
      NotifyPropertyChanged(nameof(IsEnabled));
      NotifyPropertyChanged(nameof(IsSelected));
    }

    internal static CurrentZ CurrentZ => EditingModule.Editor.CurrentZ;
  }

  internal abstract class StateSplitButtonItem : SplitButtonItem
  {
    public override string Name => CurrentZSplitViewModel.GetSplitItemText(State);

    public override bool IsSelected => CurrentZ.State == State;

    public override ImageSource Icon => CurrentZSplitViewModel.GetSmallButtonIcon(State);

    internal CurrentZState State { get; set; }

    internal override Task Execute()
    {
      return CurrentZ.SetState(State);
    }
  }

  internal sealed class ConstantZItem : StateSplitButtonItem
  {
    internal ConstantZItem()
    {
      State = CurrentZState.Constant;
    }

    public override bool IsEnabled => CurrentZ.IsEnabledEnvironment;
  }

  internal sealed class SurfaceZItem : StateSplitButtonItem
  {
    internal SurfaceZItem()
    {
      State = CurrentZState.Surface;
    }

    public override bool IsEnabled => CurrentZ.IsSurfaceZAllowable;
  }
}
