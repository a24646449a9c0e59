using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Table.QueryTable
{
  /// <summary>The dialog that calculates a query layer's extent; the dialog that asks for the extent keeps it as its parent.</summary>
  internal class QueryLayerCalculateExtentDialogViewModel : ViewModelBase
  {
  }
}
