using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using Properties = ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Duplicates a layout on another page size (the duplicate layout gallery): the layout service copies the layout,
  /// the copy takes the name given and the page size, its elements scaled as the layout settings ask. Undo removes
  /// the copy (its maps stay), redo makes it again.
  /// </summary>
  internal class DuplicateLayoutOperation : LayoutOperationBase
  {
    private readonly int _projectID;
    private readonly Layout _layout;
    private readonly string _name;
    private readonly double _width;
    private readonly double _height;
    private readonly LinearUnit _units;
    private string _copyPath;

    public DuplicateLayoutOperation(int projectID, Layout layout, string name, double width, double height, LinearUnit units)
      : base(false)
    {
      _projectID = projectID;
      _layout = layout;
      _name = name;
      _width = width;
      _height = height;
      _units = units;
    }

    public override string Name => Properties.Resources.OperationDuplicateLayout;

    public override string Category => Properties.Resources.Operations_LayoutCategory;

    protected override Task DoAsync() => QueuedTask.Run(async () =>
    {
      _copyPath = LayoutsModule.LayoutService.CopyLayout(_projectID, _layout.URI);
      if (string.IsNullOrEmpty(_copyPath))
        return;
      LayoutsModule.LayoutService.SetName(_projectID, _copyPath, _name);
      var copy = LayoutsModule.Current.InternalGetLayout(_copyPath, _projectID);
      var page = copy?.GetPage();
      if (page == null)
        return;
      page.Width = _width;
      page.Height = _height;
      if (_units != null)
        page.Units = _units;
      await copy.SetPageAsync(page, ServiceContracts.PageUpdateHint.None, ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements);
    });

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => string.IsNullOrEmpty(_copyPath) ? Task.CompletedTask :
      QueuedTask.Run(() => LayoutsModule.LayoutService.RemoveLayout(_projectID, _copyPath, false));
  }
}
