using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// Shared base for dock pane plug-in view models; each subclass supplies its caption and its
  /// reaction to being shown or hidden.
  /// </summary>
  internal abstract class DockPanePlugInVMBase : ViewModelBase
  {
    #region Fields
    protected bool _isEmbeddedSymbol = false;

    #endregion Fields

    #region System Methods
    /// <summary>
    /// Called with true when the pane is shown and false when it is hidden.
    /// </summary>
    internal abstract void OnShow(bool show);

    #endregion System Methods

    #region Properties
    /// <summary>
    /// This property shouldn't be used. Its usage is flooding the appOnIdle event with unwanted events.
    /// Difference between IsBusy and ShowLoadingMessage. IsBusy is for notification specific scenarios
    /// where time demanding opeartions take place (ex. Apply element style.) ShowLoadingMessage is for quick loading in dockpanes.
    /// </summary>
    [System.Obsolete("This shouldn't be used going forward. There are better ways to announce time demanding operations.")]
    internal virtual bool IsBusy { get { return false; } }
    internal virtual bool IsFocused { get; set; }
    internal bool IsStyle { get; set; } = false;
    /// <summary>
    /// Raises a change notification only when the value actually changes.
    /// </summary>
    public bool IsEmbeddedSymbol
    {
      get { return _isEmbeddedSymbol; }
      set { SetProperty(ref _isEmbeddedSymbol, value, () => IsEmbeddedSymbol); }
    }

    abstract internal string Caption { get; }
    /// <summary>
    /// This always returns false here and cannot be overridden.
    /// </summary>
    public bool? ShowLoadingMessage => false;
    #endregion Properties
  }
}
