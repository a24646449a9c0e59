/*
 * Adapts the generic element-factory contract to layouts by forwarding each override. Creation
 * goes to ElementFactoryInternal, insertion to Element.SetParent, removal to the graphics layer,
 * and the grouping checks and actions to the current LayoutsModule. The grouping calls act on the
 * module's current selection rather than on any argument, and the class itself holds no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts {
  /// <summary>
  /// Handles Layout element creation, insertion, deletion etc. logic
  /// </summary>
  public class LayoutElementFactoryComponent : ArcGIS.Desktop.Internal.Mapping.ElementFactoryComponent {

    public override ArcGIS.Desktop.Mapping.IElement SyncCreateElement(CIMElement cimElement, ArcGIS.Desktop.Mapping.IElementContainer parent) {
      // A layout GroupElement is backed by its _host, while the group itself is still passed as
      // the logical parent. Any other parent, or a group whose _host is null, serves as both; a
      // null parent gives null for both.
      var podContainer = (parent as ArcGIS.Desktop.Layouts.GroupElement)?._host ?? parent;
      return ArcGIS.Desktop.Layouts.ElementFactoryInternal.Create(cimElement, parent, podContainer);
    }

    /// <summary>
    /// Elements that are not layout Element instances are ignored here, so their parent is left as
    /// it was.
    /// </summary>
    public override void SyncInsertElement(ArcGIS.Desktop.Mapping.IElementContainer parent, ArcGIS.Desktop.Mapping.IElement element) {
      (element as ArcGIS.Desktop.Layouts.Element)?.SetParent(parent);
    }

    public override ArcGIS.Desktop.Mapping.IElement CreateGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer container,
      ArcGIS.Core.CIM.CIMGraphic cimGraphic,
      string elementName = null, string operationName = null) {
      return ArcGIS.Desktop.Layouts.ElementFactoryInternal.CreateGraphicElement(container, cimGraphic, elementName, operationName, null);
    }
    public override ArcGIS.Desktop.Mapping.IElement[] CreateGraphicElements(ArcGIS.Desktop.Mapping.IElementContainer container,
      ArcGIS.Core.CIM.CIMGraphic[] cimGraphics,
      string[] elementNames = null, string operationName = null) {
      // When the internal call returns null, the conditional operator makes this method return
      // null rather than an empty array.
      var graphic = ArcGIS.Desktop.Layouts.ElementFactoryInternal.CreateGraphicElements(container, cimGraphics, elementNames, null, operationName, false, null, false)?.ToArray() as ArcGIS.Desktop.Mapping.IElement[];
      return graphic;
    }
    public override ArcGIS.Desktop.Mapping.IElement CreateGroupElement(ArcGIS.Desktop.Mapping.IElementContainer container,
      ArcGIS.Core.CIM.CIMGraphic[] cimGraphics,
      string elementName = null, string operationName = null) {
      return ArcGIS.Desktop.Layouts.ElementFactoryInternal.CreateGroupElement(container, cimGraphics, elementName, operationName, null);
    }

    public override void RemoveElements(GraphicsLayer graphicsLayer, IEnumerable<IElement> elements) {
      // Cast is lazy: it throws only when the sequence is enumerated and meets an element that is
      // not a layout Element. A null collection reaches RemoveElements as null.
      graphicsLayer.RemoveElements(elements?.Cast<ArcGIS.Desktop.Layouts.Element>());
    }

    /// <summary>
    /// These checks run synchronously despite the Async suffix; they read the module's state for
    /// the current selection.
    /// </summary>
    public override bool CanGroupAsync() {
      return ArcGIS.Desktop.Layouts.LayoutsModule.Current.CanGroupSelectedElements;
    }

    /// <summary>
    /// The module's task is returned as is, so awaiting it waits for the grouping of whatever is
    /// selected at the time of the call.
    /// </summary>
    public override System.Threading.Tasks.Task GroupAsync() {
      return ArcGIS.Desktop.Layouts.LayoutsModule.Current.GroupSelectedElements();
    }

    public override bool CanUngroupAsync() {
      return ArcGIS.Desktop.Layouts.LayoutsModule.Current.CanUngroupSelectedElements;
    }

    public override System.Threading.Tasks.Task UngroupAsync() {
      return ArcGIS.Desktop.Layouts.LayoutsModule.Current.UngroupSelectedElements();
    }

    public override bool CanGenerateOutlineForClipping(IElementContainer container) {
      return ArcGIS.Desktop.Layouts.LayoutsModule.Current.CanGenerateOutlineForClipping(container);
    }
  }
}
