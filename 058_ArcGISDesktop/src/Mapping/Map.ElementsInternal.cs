using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's internal side as an element container: its elements are those of its target
  /// graphics layer, the clipboard its graphics layers hand over is kept for its element commands.
  /// </summary>
  public sealed partial class Map
  {
    /// <summary>The clipboard the element commands of the map's graphics go through.</summary>
    internal IElementClipboard ElementClipboard { get; private set; }

    private IElementContainerInternal TargetContainer
    {
      get
      {
        ((IInternalMap)this).InitTargetGraphicsLayer();
        return _targetGraphicsLayer as IElementContainerInternal;
      }
    }

    ElementCollection IElementContainerInternal.Instance => TargetContainer?.Instance;

    void IElementContainerInternal.SetCacheDirty()
    {
      foreach (var layer in GetLayersAsFlattenedList().OfType<IElementContainerInternal>())
        layer.SetCacheDirty();
    }

    /// <summary>The selected element when exactly one is selected in the map, else null.</summary>
    ArcGIS.Desktop.Mapping.IElement IElementContainerInternal.SelectedElement
    {
      get
      {
        var selected = ((IElementContainer)this).GetSelectedElements();
        return selected.Count == 1 ? selected[0] : null;
      }
    }

    string[] IElementContainerInternal.SelectedElementNames => ((IElementContainer)this).GetSelectedElements().Select(e => e.Name).ToArray();

    void IElementContainerInternal.InsertElements(ArcGIS.Desktop.Mapping.IElement[] elements, int[] indices) => TargetContainer?.InsertElements(elements, indices);

    int IElementContainerInternal.UnitID => -1;

    /// <summary>The extent of the elements of all the map's graphics layers.</summary>
    WKSEnvelope IElementContainerInternal.Extent
    {
      get
      {
        var extents = GetLayersAsFlattenedList().OfType<IElementContainerInternal>().Select(layer => layer.Extent)
          .Where(e => e.XMax > e.XMin || e.YMax > e.YMin).ToList();
        if (extents.Count == 0)
          return WKSEnvelope.Empty;
        return new WKSEnvelope { XMin = extents.Min(e => e.XMin), YMin = extents.Min(e => e.YMin), XMax = extents.Max(e => e.XMax), YMax = extents.Max(e => e.YMax) };
      }
    }

    void IElementContainerInternal.SetCallbackElementClipboard(IElementClipboard elementClipboard) => ElementClipboard = elementClipboard;

    /// <summary>The map's selection is its graphics layers' elements of those names (the service sets it for all of them at once).</summary>
    void IElementContainerInternal.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
    {
      if (ArcGIS.Desktop.Core.Project.Current != null)
        MappingModule.Current.MapAuthoringService.SelectGraphics(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), URI, names?.ToArray() ?? new string[0]);
    }
  }
}
