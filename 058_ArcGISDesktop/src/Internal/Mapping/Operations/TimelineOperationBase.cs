/*
 * Holds the state and helpers shared by the timeline operations. These are the map they act on,
 * arrays of timeline and swimlane paths filled by subclass constructors, the name and category
 * shown on the undo stack, and table-of-contents selection capture and restore. Subclasses set the
 * fields and override Do and UndoAsync. By default, DoAsync runs Do on a QueuedTask and RedoAsync
 * repeats DoAsync.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal abstract class TimelineOperationBase : Operation
  {
    /// <summary>
    /// Read from MappingModule.Current when the operation is constructed; subclasses check it for
    /// null before calling the timeline service.
    /// </summary>
    protected MappingModule _mapping = MappingModule.Current;
    protected Map _map;

    protected Timeline[] _timelines;
    protected TimelineSwimlane[] _swimlanes;
    protected TimelineLayer[] _timelineLayers;

    /// <summary>
    /// Subclasses fill these paths once; their Do and Undo read element 0.
    /// </summary>
    protected string[] _swimlanePaths;
    protected string[] _timelinePaths;
    protected string[] _timelineLayerPaths;

    /// <summary>
    /// Set by subclass constructors and shown through Name.
    /// </summary>
    protected string _operationName;
    protected string _category;

    /// <summary>
    /// A null map falls back to the active map view's map, or stays null if there is no active
    /// view. Subclass Do methods then return false.
    /// </summary>
    internal TimelineOperationBase(Map map)
    {
      _category = OperationsRes.CategoryMapping;
      if (map != null)
        _map = map;
      else
        _map = (MappingModule.ActiveMapViewInternal != null) ? MappingModule.ActiveMapViewInternal.Map : null;
    }

    /// <summary>
    /// Redeclared abstract so every subclass must supply its own undo.
    /// </summary>
    protected override abstract Task UndoAsync();

    public override string Name => _operationName;

    public override string Category => _category;

    #region Protected Methods
    protected override Task DoAsync()
    {
      // Default behaviour: run the synchronous Do on the worker thread.
      return QueuedTask.Run(Do);
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    /// <summary>
    /// Null gives null and a string is returned unchanged. Anything else is XML-serialized by
    /// XmlUtil.
    /// </summary>
    protected static string SerializeObject(object value)
    {
      if (value == null)
        return null;

      if (value is string text)
        return text;

      return XmlUtil.SerializeCartoXObject(value);
    }

    /// <summary>
    /// Returns two nulls when the table of contents has no selection, and restoring then does
    /// nothing.
    /// </summary>
    protected static (TreeViewItemViewModel rootNode, TreeViewSelection itemSelection) GetSelectionInformation()
    {
      TreeViewItemViewModel rootNode = null;
      TreeViewSelection itemSelection = null;

      if (MappingModule.ActiveTOC.Internal.TOC?.ItemSelection?.SelectedItems != null &&
        (MappingModule.ActiveTOC.Internal.TOC?.ItemSelection?.SelectedItems.Count > 0))
      {
        // Record the root of the current selection so that it can be selected again afterwards.
        rootNode = MappingModule.ActiveTOC.Internal.TOC.ItemSelection.SelectedItems[0].Root as TreeViewItemViewModel;
        itemSelection = MappingModule.ActiveTOC.Internal.TOC.ItemSelection;
      }

      return (rootNode, itemSelection);
    }

    /// <summary>
    /// Reselects only when both the root and the selection object were captured.
    /// </summary>
    protected static void ResetSelectionInformation(TreeViewItemViewModel rootNode, TreeViewSelection itemSelection)
    {
      // restore the item selection
      if (itemSelection != null && rootNode != null)
      {
        itemSelection.SelectItem(rootNode, true);
      }
    }
    #endregion
  }
}
