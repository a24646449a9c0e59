using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Table.ChangeVersion
{
    /// <summary>
    /// Interaction logic for ChangeVersionDialogEmbeddableControlView.xaml
    /// </summary>
    internal partial class ChangeVersionDialogEmbeddableControlView : UserControl
  {
    public ChangeVersionDialogEmbeddableControlView()
    {
      InitializeComponent();
    }

    // disable editing of current version TextBox in each TreeViewItem
    private void EventSetter_OnHandler(object sender, MouseButtonEventArgs e)
    {
      // Handling this in the preview phase stops the current version's name from entering edit
      // mode. Other versions stay editable.
      var tb = (sender as TextBlock)?.DataContext as VersionViewModel;
      if (tb != null && tb.IsCurrentVersion)
        // Mark this event as handled so it doesn't go into edit mode.
        e.Handled = true;
    }

    // double-clicking on an item selects it and fires Ok on the dialog
    private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // MouseDoubleClick bubbles through every ancestor TreeViewItem that shares this handler. The
      // selection check makes OnOK run only once.
      var tvi = sender as TreeViewItem;
      // don't respond to double click events from child items - only from the selected item
      if (tvi != null && !tvi.IsSelected)
        return;

      var vm = DataContext as ChangeVersionDialogViewModel;
      vm?.OnOK();
    }
  }
}
