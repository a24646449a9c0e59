using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationOperationFactory
  {
    /// <summary>
    /// Pastes the elements into each of the pages' element containers (the selected pages and the active one) as one
    /// undoable step: a paste into each container, placed as they were in the source.
    /// </summary>
    internal static CompositeOperation CreatePasteElementsOperation(IEnumerable<IElementContainer> containers, string srcUri, WKSEnvelope srcExtent, int srcUnitID,
      CIMElement[] cimElements, string groupElementName)
    {
      var pastes = (containers ?? Enumerable.Empty<IElementContainer>()).Where(container => container != null).Distinct()
        .Select(container => (Operation)new PasteElementsOperation(container, srcUri, srcExtent, srcUnitID, cimElements, groupElementName)).ToArray();
      return new CompositeOperation(pastes, pastes.FirstOrDefault()?.Name);
    }
  }
}
