/*
 * Shared cancel-and-go-back behavior for pane-flip view models: the constructor stores a back
 * action, and CancelBackCmd invokes it only when the derived class's confirmCancel approves. The
 * command is built on first access and stays enabled.
 */
using ArcGIS.Desktop.Framework; // RelayCommand
using ArcGIS.Desktop.Framework.Contracts; // base main pane and utility pane
using System;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  #region Pane Flip
  /// <summary>
  /// Base class for pane flip view models
  /// </summary>
  internal abstract class PaneFlip_BaseVM : ViewModelBase
  {
    private RelayCommand _cancelBackCmd = null;

    public PaneFlip_BaseVM(System.Action back)
    {
      BackAction = back;
    }

    protected System.Action BackAction { get; private set; }

    /// <summary>
    /// Returning false keeps the user on the current pane, because the back action is then skipped.
    /// </summary>
    protected abstract bool confirmCancel();

    public System.Windows.Input.ICommand CancelBackCmd
    {
      get
      {
        if (null == _cancelBackCmd)
          _cancelBackCmd = new RelayCommand(() =>
          {
            if (confirmCancel())
              BackAction?.Invoke();
          }, () =>
          {
            return true;
          });
        return _cancelBackCmd;
      }
    }
  }
  #endregion Pane Flip
}
