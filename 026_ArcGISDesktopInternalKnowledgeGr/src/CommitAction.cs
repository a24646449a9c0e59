/*
 * When its trigger fires, this commits the current row edit of the nearest DataGrid above the
 * associated element and leaves editing mode. It does nothing if no DataGrid is found.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class CommitAction : TriggerAction<UIElement>
  {
    protected override void Invoke(object parameter)
    {
      var dataGrid = AssociatedObject.FindVisualParent<DataGrid>();
      if (dataGrid is not null)
      {
        dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
      }
    }
  }
}
