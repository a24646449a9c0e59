/*
 * Do, which DoAsync and RedoAsync run on the worker thread, and UndoAsync each make one SetName
 * call on the layout service, addressing the layout by its URI in the project ID passed in.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using Properties = ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Renames a layout through the layout service; undo gives it back the name it had when the operation was made.
  /// </summary>
  internal class RenameLayoutOperation : Operation
  {
    private readonly Layout _layout;
    private readonly string _oldName;
    private readonly string _newName;
    private readonly int _currentProjectId;

    public RenameLayoutOperation(int currentProjectID, Layout layout, string newName)
    {
      _layout = layout;
      // The old name is read at construction, so the layout must not be null, and undo restores
      // this name even if the layout was renamed again before Do ran.
      _oldName = layout.Name;
      _newName = newName;
      _currentProjectId = currentProjectID;
    }

    public override string Name => Properties.Resources.OperationRenameLayout;

    public override string Category => Properties.Resources.Operations_LayoutCategory;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    protected override bool Do()
    {
      // The new name is not checked, and Do always reports success.
      LayoutsModule.LayoutService.SetName(_currentProjectId, _layout.URI, _newName);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() =>
      QueuedTask.Run(() => LayoutsModule.LayoutService.SetName(_currentProjectId, _layout.URI, _oldName));
  }
}
