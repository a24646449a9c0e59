using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>What the table control knows of what holds it: the pane it stands in.</summary>
  internal interface ITableControlParent
  {
    Pane ParentPane { get; }
  }
}
