namespace ArcGIS.Desktop.Internal.Indoors
{
  using System.Threading.Tasks;
  using ArcGIS.Desktop.Framework.Contracts;
  using ArcGIS.Desktop.Framework.Threading.Tasks;
  /// <summary>
  /// Base class for opeartions used in Application Launch Action
  /// </summary>
  internal abstract class AppLaunchActionOperation : Operation
  {
    /// <summary>
    /// To avoid several Dispose calls
    /// </summary>
    protected bool _disposed = false;

    /// <summary>
    /// The source app launch action
    /// </summary>
    protected AppLaunchActionItem _appLaunchActionItem;

    /// <summary>
    /// The map path
    /// </summary>
    protected string _mapPath;

    /// <summary>
    /// The progressor
    /// </summary>
    protected Progressor _progressor;

    /// <summary>
    /// Parameterless construction is blocked so every operation has a map path and a non-null
    /// progressor.
    /// </summary>
    private AppLaunchActionOperation()
    {
    }

    /// <summary>
    /// Constructs a new instance of <see cref="AppLaunchActionOperation"/>.
    /// </summary>
    /// <param name="mapPath">the map path</param>
    /// <param name="progressor">Progressor for this operation or null</param>
    public AppLaunchActionOperation(string mapPath, Progressor progressor)
    {
      _mapPath = mapPath;
      // A null progressor becomes Progressor.None, so the async calls always receive a usable
      // progressor.
      _progressor = progressor == null ? Progressor.None : progressor;
    }

    /// <summary>
    /// Disposes the operation.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (!_disposed)
      {
        _disposed = true;
        // The manager's record of this operation is released only on the first Dispose; later
        // calls skip this after base.Dispose runs.
        AppLaunchActionManager.GetAppLaunchActionManager().RemoveOperation(_id);
      }
    }

    /// <summary>
    /// Whether the operation can be undone.
    /// </summary>
    public override bool CanUndo
    {
      get
      {
        // ID stays -1 when the native add or remove failed, so a failed operation offers no undo.
        return ID > -1;
      }
    }

    /// <summary>
    /// Whether the operation can be Redone.
    /// </summary>
    public override bool CanRedo
    {
      get
      {
        return ID > -1;
      }
    }

    /// <summary>
    /// The catory for the operation.
    /// </summary>
    public override string Category
    {
      get { return LaunchActionRes.AppLauchAction; }
    }

    /// <summary>
    /// Redo and undo are handed to the shared manager by ID; this class keeps no state to replay
    /// itself.
    /// </summary>
    protected override Task RedoAsync()
    {
      return AppLaunchActionManager.GetAppLaunchActionManager().RedoOperation(_id);
    }

    protected override Task UndoAsync()
    {
      return AppLaunchActionManager.GetAppLaunchActionManager().UndoOperation(_id);
    }
  }

  /// <summary>
  /// Operation to add an app launch action item to a map
  /// </summary>
  internal class AddLaunchActionItemOperation : AppLaunchActionOperation
  {
    #region constructors

    /// <summary>
    /// Constructs a new instance of <see cref="AddLaunchActionItemOperation"/>.
    /// </summary>
    /// <param name="mapPath">The mapPath to modify</param>
    /// <param name="actionItem">the application launch action item</param>
    /// <param name="progressor">Progressor for this operation or null</param>
    public AddLaunchActionItemOperation(string mapPath, AppLaunchActionItem actionItem, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // A deep copy is stored so later edits to the caller's item do not change what this
      // operation adds or redoes.
      _appLaunchActionItem = AppLaunchActionItem.DeepCopy(ref actionItem);
    }

    #endregion constructors

    public override string Name
    {
      get { return LaunchActionRes.AddAppLaunchActionOperation; }
    }

    #region overriden methods

    protected override async Task DoAsync()
    {
      // The manager returns -1 when the add fails, which disables undo and redo.
      ID = await AppLaunchActionManager.GetAppLaunchActionManager().AddAppLauncActionNativeAsync(
                              _mapPath, _appLaunchActionItem, _progressor);
      // The progressor is dropped after the first run, so it serves only that run.
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = AppLaunchActionManager.GetAppLaunchActionManager().AddAppLauncActionNative(_mapPath, _appLaunchActionItem);
      _progressor = null;
      // Do reports success only when the manager returned an ID other than -1.
      return (ID != -1);
    }

    #endregion  overriden methods
  }

  /// <summary>
  /// Operation to add a removing application launch action item from a map
  /// </summary>
  internal class RemoveLaunchActionItemOperation : AppLaunchActionOperation
  {
    #region constructors

    /// <summary>
    /// Constructs a new instance of <see cref="RemoveLaunchActionItemOperation"/>.
    /// </summary>
    /// <param name="mapPath">The mapPath to modify</param>
    /// <param name="actionItemId">The action item ID</param>
    /// <param name="progressor">Progressor for this operation or null</param>
    public RemoveLaunchActionItemOperation(string mapPath, string actionItemId, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _actionItemId = actionItemId;
    }

    #endregion constructors

    public override string Name
    {
      get { return LaunchActionRes.RemoveAppLaunchActionOperation; }
    }

    #region Variables

    private string _actionItemId = string.Empty;

    #endregion Variables

    #region overriden methods

    protected override async Task DoAsync()
    {
      // As with the add, the returned ID is kept so the manager can find this removal for undo and
      // redo.
      ID = await AppLaunchActionManager.GetAppLaunchActionManager().RemoveAppLauncActionNativeAsync(
                    _mapPath, _actionItemId, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = AppLaunchActionManager.GetAppLaunchActionManager().RemoveAppLauncActionNative(_mapPath, _actionItemId);
      _progressor = null;
      // A result of -1 marks the removal as failed and leaves the operation unable to undo.
      return (ID != -1);
    }

    #endregion overriden methods
  }
}
