/*
 * Code-behind for a user control that resets its view model's relationship creation state when
 * tree selection changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Maritime.Controls {
  public partial class RelationshipManagerView : UserControl {
    public RelationshipManagerView() {
      InitializeComponent();
    }

    private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
      // If the DataContext is not this view model type, the selection change is ignored.
      RelationshipManagerVM context = this.DataContext as RelationshipManagerVM;
      if (context != null) {
        context.RelationshipCreationCount = 0;
        context.AddRelationshipCompleted = false;
      }
    }
  }
}
