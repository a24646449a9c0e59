/*
 * DoAsync runs Do on the worker thread and RedoAsync repeats it; each run reads every element's
 * current placement with the simple options at the operation's map scale before the engine applies
 * the new ones. UndoAsync then applies those read placements with every change flag set and no
 * interactive token, so it can restore only after Do has succeeded.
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
  /// Undoable placing of elements: the engine gives each element of the container the new placement
  /// at its index; the placements they had are read first, so undo places them back.
  /// </summary>
  internal class ApplyPlacementOperation : Operation
  {
    private readonly int _projectID;
    private readonly string _containerURI;
    private readonly string[] _elementNames;
    private readonly Placement[] _placements;
    /// <summary>
    /// This is -1 when no interactive token is given, and undo always passes -1.
    /// </summary>
    private readonly int _interactiveToken;
    private readonly double _mapScale;
    private Placement[] _oldPlacements;

    public ApplyPlacementOperation(int projectID, string containerURI, string[] elementNames, Placement[] placements, int interactiveToken = -1, double mapScale = 0)
    {
      _projectID = projectID;
      _containerURI = containerURI;
      _elementNames = elementNames ?? new string[0];
      _placements = placements ?? new Placement[0];
      _interactiveToken = interactiveToken;
      // The default is 0, and the same scale is used to read the old placements and to apply both
      // the old and the new ones.
      _mapScale = mapScale;
    }

    public override string Name
    {
      get
      {
        // Size outranks rotation: if any placement changed size, the name says scale even when
        // rotation changed too, and with neither change it says move.
        bool rotated = _placements.Any(p => p.rotationChanged);
        bool sized = _placements.Any(p => p.sizeChanged);
        if (_elementNames.Length == 1)
        {
          if (sized)
            return string.Format(Resources.OperationScaleElementName, _elementNames[0]);
          return rotated ? string.Format(Resources.OperationMoveAndRotateElementName, _elementNames[0]) : string.Format(Resources.OperationMoveElements, _elementNames[0]);
        }
        if (sized)
          return Resources.OperationScaleElementsName;
        // For several elements, the move name is the single-element format filled with the
        // multiple-elements text; an empty name list also takes this branch.
        return rotated ? Resources.OperationMoveAndRotateElementsName : string.Format(Resources.OperationMoveElements, Resources.MultipleElements);
      }
    }

    public override string Category => Resources.Operations_ElementCategory;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    /// <summary>Reads the placements the elements have, then has the engine apply the new ones.</summary>
    protected override bool Do()
    {
      // Names and placements pair by index, so a count mismatch or an empty list makes Do apply
      // nothing and return false.
      if (_elementNames.Length == 0 || _elementNames.Length != _placements.Length)
        return false;
      _oldPlacements = _elementNames.Select(name => LayoutsModule.ElementService.QueryElementPlacement(_projectID, _containerURI, name,
        ElementPlacementOptions.Simple, _mapScale, false)).ToArray();
      LayoutsModule.ElementService.ApplyElementPlacement(_projectID, _containerURI, _elementNames, _placements, _interactiveToken, _mapScale);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      // _oldPlacements stays null until Do gets past its check, so an undo before a successful Do
      // does nothing.
      if (_oldPlacements == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        // Every value of the old placement is applied again, so each is marked changed.
        var placements = _oldPlacements.Select(p =>
        {
          p.anchorChanged = p.lockedAspectChanged = p.rotationChanged = p.sizeChanged = true;
          return p;
        }).ToArray();
        LayoutsModule.ElementService.ApplyElementPlacement(_projectID, _containerURI, _elementNames, placements, -1, _mapScale);
      });
    }
  }
}
