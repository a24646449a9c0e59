using ArcGIS.Core.CIM;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  internal partial class InsertElementsOperation
  {
    /// <summary>The insert of elements with or without the operation's progress dialog (the report's insert shows it).</summary>
    public InsertElementsOperation(IElementContainer container, CIMElement[] cimElements, string groupElementName, string operationName, bool showProgressDialog, int insertIndex = -1, bool select = true)
      : base(showProgressDialog)
    {
      _container = container;
      _cimElements = cimElements;
      _groupElementName = groupElementName;
      _name = operationName ?? Properties.Resources.OperationInsertElementName;
      _select = select;
      _insertIndex = insertIndex;
    }
  }
}
