using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Makes and handles the elements of element containers (graphics layers among them). The
  /// mapping module knows no element class: the part that has them (layouts) implements this
  /// contract and registers its implementation in the <see cref="CategoryID"/> category of its
  /// configuration, where <see cref="Current"/> finds it.
  /// </summary>
  public abstract class ElementFactoryComponent
  {
    /// <summary>The configuration category the implementation is registered in.</summary>
    public const string CategoryID = "esri_mapping_ElementFactoryComponent";

    private static ElementFactoryComponent _current;

    /// <summary>The registered implementation, made on first ask; null while none is registered.</summary>
    public static ElementFactoryComponent Current
    {
      get
      {
        if (_current == null)
          _current = Categories.GetComponentElements(CategoryID)?.Select(element => element.CreateComponent() as ElementFactoryComponent).FirstOrDefault(component => component != null);
        return _current;
      }
    }

    /// <summary>The element that the CIM element describes, made in the container.</summary>
    public abstract ArcGIS.Desktop.Mapping.IElement SyncCreateElement(CIMElement cimElement, IElementContainer parent);

    /// <summary>Ties an element inserted into the container to it.</summary>
    public abstract void SyncInsertElement(IElementContainer parent, ArcGIS.Desktop.Mapping.IElement element);

    /// <summary>A graphic element of the graphic, made in the container (in one operation of the name).</summary>
    public abstract ArcGIS.Desktop.Mapping.IElement CreateGraphicElement(IElementContainer container, CIMGraphic cimGraphic, string elementName = null, string operationName = null);

    /// <summary>The graphic elements of the graphics, made in the container in one operation.</summary>
    public abstract ArcGIS.Desktop.Mapping.IElement[] CreateGraphicElements(IElementContainer container, CIMGraphic[] cimGraphics, string[] elementNames = null, string operationName = null);

    /// <summary>A group element of the graphics' elements, made in the container.</summary>
    public abstract ArcGIS.Desktop.Mapping.IElement CreateGroupElement(IElementContainer container, CIMGraphic[] cimGraphics, string elementName = null, string operationName = null);

    public abstract void RemoveElements(GraphicsLayer graphicsLayer, System.Collections.Generic.IEnumerable<ArcGIS.Desktop.Mapping.IElement> elements);

    /// <summary>Whether the selected elements can be grouped, and grouping them.</summary>
    public abstract bool CanGroupAsync();

    public abstract System.Threading.Tasks.Task GroupAsync();

    /// <summary>Whether the selected groups can be ungrouped, and ungrouping them.</summary>
    public abstract bool CanUngroupAsync();

    public abstract System.Threading.Tasks.Task UngroupAsync();

    /// <summary>Whether the container's selection can give the outline a map frame is clipped to.</summary>
    public abstract bool CanGenerateOutlineForClipping(IElementContainer container);
  }
}
