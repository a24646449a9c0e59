/*
 * Puts a symbol on one legend class of a surface layer as an undoable operation. The constructor
 * keeps both symbol XML strings and the class's group and class indices. Do and redo send the new
 * XML, and undo sends the old, each through the Analyst3D module with the current project's ID. A
 * null layer disables both directions, and a null or empty XML disables its own.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>
  /// Undoable step that puts a symbol on one legend class of a surface layer (the new symbol to do and redo it,
  /// the one it replaced to undo it).
  /// </summary>
  internal class SurfaceLayerSymbolizerUpdateTOCSymbolOperation : Operation
  {
    private readonly SurfaceLayer _layer;
    private readonly string _newSymbolXml;
    private readonly string _oldSymbolXml;
    /// <summary>
    /// Together with _classIndex, this picks the legend class the symbol goes on; both pass to the
    /// module unchanged.
    /// </summary>
    private readonly int _groupIndex;
    private readonly int _classIndex;

    public SurfaceLayerSymbolizerUpdateTOCSymbolOperation(SurfaceLayer layer, string newSymbolXml, string oldSymbolXml, int groupIndex, int classIndex)
    {
      _layer = layer;
      _newSymbolXml = newSymbolXml;
      _oldSymbolXml = oldSymbolXml;
      _groupIndex = groupIndex;
      _classIndex = classIndex;
    }

    public override string Category => OperationsRes.CategoryAnalyst3D;

    public override string Name => _layer == null ? string.Empty : string.Format(OperationsRes.UndoRedoUpdateSurfaceLayerRenderer, _layer.Name);

    public override bool CanRedo => _layer != null && !string.IsNullOrEmpty(_newSymbolXml);

    public override bool CanUndo => _layer != null && !string.IsNullOrEmpty(_oldSymbolXml);

    /// <summary>
    /// Because CanRedo is checked here, an empty new symbol makes doing the step a no-op as well.
    /// </summary>
    protected override Task DoAsync() => CanRedo ? Apply(_newSymbolXml) : Task.CompletedTask;

    protected override Task UndoAsync() => CanUndo ? Apply(_oldSymbolXml) : Task.CompletedTask;

    /// <summary>
    /// Only reached with a non-null layer, since both callers check CanRedo or CanUndo; a layer
    /// without a map passes a null map URI.
    /// </summary>
    private Task Apply(string symbolXml) =>
      Analyst3DModule.InternalUpdateSurfaceLayerSymbol(Project.Current.GetID(), _layer.Map?.URI, _layer.URI, _groupIndex, _classIndex, symbolXml, Progressor.None);
  }
}
