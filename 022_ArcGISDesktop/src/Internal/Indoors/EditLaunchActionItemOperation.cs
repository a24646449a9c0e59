/*
 * Runs an edit of an app launch action item as an undoable-style operation. The constructor keeps
 * the map path and the result of AppLaunchActionItem.DeepCopy. Do and DoAsync pass them to the
 * launch action manager's native edit call and store the returned value in ID. Both then drop the
 * progressor.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  internal class EditLaunchActionItemOperation : AppLaunchActionOperation
	{
		#region Constructor
    public EditLaunchActionItemOperation(string mapPath, AppLaunchActionItem actionItem, Progressor progressor = null) : base(mapPath, progressor)
    {
      _appLaunchActionItem = AppLaunchActionItem.DeepCopy(ref actionItem);
    }
    #endregion

    #region Base Class Overrides

    public override string Name => LaunchActionRes.EditAppLaunchActionOperation;

    protected override async Task DoAsync()
    {
      base.ID = await AppLaunchActionManager.GetAppLaunchActionManager().EditAppLaunchActionNativeAsync(_mapPath, _appLaunchActionItem, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = AppLaunchActionManager.GetAppLaunchActionManager().EditAppLaunchActionNative(_mapPath, _appLaunchActionItem);
      _progressor = null;
      // An ID of -1 from the native edit is reported as failure; any other value counts as
      // success.
      return base.ID != -1;
    }
    #endregion
  }
}
