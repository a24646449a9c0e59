using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The editing commands' button: a click runs OnClickAsync; one made with requiresEditing is
  /// disabled while editing is not enabled.
  /// </summary>
  internal abstract class EditingButton : Button
  {
    private readonly bool _requiresEditing;

    protected EditingButton(bool requiresEditing = false)
    {
      _requiresEditing = requiresEditing;
    }

    protected virtual Task OnClickAsync() => Task.CompletedTask;

    protected override void OnClick() => _ = OnClickAsync();

    protected override void OnUpdate()
    {
      if (_requiresEditing && Model.FindModule(EditingModule.ModuleID) is EditingModule module && !module.IsEditingEnabled)
        Enabled = false;
    }
  }
}
