using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map as the container of the elements of its graphics layers: it reads and selects them
  /// layer by layer, and new elements go to its target graphics layer.
  /// </summary>
  public sealed partial class Map : IElementContainer
  {
    /// <summary>The map's graphics layers at any depth, top of the drawing order first.</summary>
    private IEnumerable<IElementContainer> GraphicsLayers => GetLayersAsFlattenedList().OfType<IElementContainer>();

    private IElementContainer ContainerOf(string elementName, bool recurse) =>
      GraphicsLayers.FirstOrDefault(layer => layer.FindElement(elementName, recurse) != null);

    IReadOnlyList<IElement> IElementContainer.GetElements() => GraphicsLayers.SelectMany(layer => layer.GetElements()).ToList();

    IReadOnlyList<IElement> IElementContainer.GetFlattenedElements() => GraphicsLayers.SelectMany(layer => layer.GetFlattenedElements()).ToList();

    IElement IElementContainer.FindElement(string elementName, bool recurse) => ContainerOf(elementName, recurse)?.FindElement(elementName, recurse);

    void IElementContainer.RemoveElement(string elementName, bool recurse) => ContainerOf(elementName, recurse)?.RemoveElement(elementName, recurse);

    void IElementContainer.MoveElement(string elementName, int newIndex) => ContainerOf(elementName, false)?.MoveElement(elementName, newIndex);

    /// <summary>Inserts the element into the map's target graphics layer; without a graphics layer nothing is inserted.</summary>
    void IElementContainer.InsertElement(IElement element, int index)
    {
      ((ArcGIS.Desktop.Internal.Mapping.IInternalMap)this).InitTargetGraphicsLayer();
      (_targetGraphicsLayer as IElementContainer)?.InsertElement(element, index);
    }

    void IElementContainer.ClearElements()
    {
      foreach (var layer in GraphicsLayers.ToList())
        layer.ClearElements();
    }

    /// <summary>The named elements become the map's selected elements, each in its own graphics layer.</summary>
    void IElementContainer.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
    {
      var wanted = names?.ToList() ?? new List<string>();
      foreach (var layer in GraphicsLayers.ToList())
        layer.SelectElements(wanted.Where(name => layer.FindElement(name, true) != null).ToList(), syncViewer, syncTOC);
    }

    void IElementContainer.SelectElements(Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      foreach (var layer in GraphicsLayers.ToList())
        layer.SelectElements(geometry, method, isWhollyWithin);
    }

    void IElementContainer.UnselectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
    {
      var unwanted = names?.ToList();
      if (unwanted == null || unwanted.Count == 0)
        return;
      foreach (var layer in GraphicsLayers.ToList())
        layer.UnselectElements(unwanted, syncViewer, syncTOC);
    }

    IReadOnlyList<IElement> IElementContainer.GetSelectedElements() => GraphicsLayers.SelectMany(layer => layer.GetSelectedElements()).ToList();
  }
}
