using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// The paste of copied elements into a container's group (a report's section): the elements are inserted, with the
  /// paste's undo name, at the places they were copied at (the source's extent and units are the copy's, not used here).
  /// </summary>
  internal class PasteElementsOperation : InsertElementsOperation
  {
    public PasteElementsOperation(IElementContainer container, string srcUri, WKSEnvelope srcExtent, int srcUnitID, CIMElement[] elements, string groupElementName)
      : base(container, elements, groupElementName, Properties.Resources.OperationPasteElementsName)
    {
    }
  }
}
