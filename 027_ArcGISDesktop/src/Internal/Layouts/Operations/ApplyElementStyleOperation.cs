/*
 * DoAsync runs Do on the worker thread, and RedoAsync runs it again, so every run reads the
 * elements' current styles afresh before the engine applies the new ones. UndoAsync passes those
 * read styles to the same engine call with the same container, sub-element, sub-style and map
 * scale, so it has something to restore only after Do has succeeded.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ServiceContracts;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Undoable styling of elements: the engine gives the part (sub-element) of each element of the
  /// container the style at its index, all of it or only the sub-style named. The styles they had
  /// are read first, so undo gives them back.
  /// </summary>
  internal class ApplyElementStyleOperation : Operation
  {
    private readonly int _projectID;
    private readonly string _containerURI;
    private readonly string[] _elementNames;
    private readonly string[] _styleXmls;
    private readonly string _subElement;
    private readonly SubStyle _subStyle;
    private readonly double _mapScale;
    private string[] _oldStyleXmls;

    public ApplyElementStyleOperation(int projectID, string containerURI, string[] elementNames, string[] styleXmls, string subElement, SubStyle subStyle)
    {
      _projectID = projectID;
      _containerURI = containerURI;
      // Null arrays become empty ones, which makes Do return false and apply nothing.
      _elementNames = elementNames ?? new string[0];
      _styleXmls = styleXmls ?? new string[0];
      _subElement = subElement ?? "";
      _subStyle = subStyle;
      // The scale is read once, here, so do, undo and redo all apply at the scale that was active
      // when the operation was built.
      _mapScale = LayoutsModule.GetActiveMapScale();
    }

    public override string Name => _elementNames.Length == 1 ? Resources.OperationApplyElementStyle : Resources.OperationApplyElementStyles;

    public override string Category => Resources.Operations_ElementCategory;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    protected override bool Do()
    {
      if (_elementNames.Length == 0 || _styleXmls.Length == 0)
        return false;
      // The styles are read before the apply below, or undo would get the new styles back; only
      // the first style the query returns is kept, and null when it returns none.
      _oldStyleXmls = _elementNames.Select(name => LayoutsModule.ElementService.QueryElementStyle(_projectID, _containerURI, name, _subElement, _subStyle)?.FirstOrDefault()).ToArray();
      LayoutsModule.ElementService.ApplyElementStyle(_projectID, _containerURI, _elementNames, _styleXmls, _subElement, _subStyle, _mapScale);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      // If any element had no style read, nothing is restored, not even for the other elements.
      if (_oldStyleXmls == null || _oldStyleXmls.Any(xml => xml == null))
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
        LayoutsModule.ElementService.ApplyElementStyle(_projectID, _containerURI, _elementNames, _oldStyleXmls, _subElement, _subStyle, _mapScale));
    }
  }
}
