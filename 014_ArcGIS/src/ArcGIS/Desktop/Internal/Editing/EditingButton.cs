using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The editing commands' button: a click runs OnClickAsync; one made with requiresEditing is
  /// disabled while editing is not enabled; on each update it shows checked as Checked says.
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

    /// <summary>Whether the button shows checked (its tool is current, its option is on...).</summary>
    protected virtual bool Checked() => false;

    protected override void OnUpdate()
    {
      IsChecked = Checked();
      if (_requiresEditing && Model.FindModule(EditingModule.ModuleID) is EditingModule module && !module.IsEditingEnabled)
        Enabled = false;
    }
  }
}
