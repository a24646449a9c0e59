using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  internal static partial class ElementFactoryInternal
  {
    /// <summary>
    /// The definition of a new element of the type on the layout, made by the element service at
    /// the new-element point (a map frame type in its default frame) and given the type's defaults
    /// from the settings, without inserting it: the caller inserts it. Null without a layout or
    /// where the service makes none.
    /// </summary>
    internal static CIMElement CreateDefinition(Layout layout, ServiceContracts.LayoutElementType elementType, string elementName, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();
      if (layout == null)
        return null;
      if (string.IsNullOrEmpty(elementName))
        elementName = Element.GetHumanReadableTypeString(elementType);
      string payload = LayoutsModule.ElementService.CreateElement(Project.Current.GetID(), (layout as IElementContainerInternal)?.URI, elementType, elementName,
        GetDefaultGeometry(layout, elementType), LayoutsModule.GetActiveMapScale());
      if (string.IsNullOrEmpty(payload))
        return null;
      CIMElement element = XmlUtil.DeserializeXMLEx<CIMElement>(payload);
      if (element != null)
        OnCreated(layout, element, elementType, customProperty);
      return element;
    }
  }
}
