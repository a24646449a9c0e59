/*
 * Provides code-behind for a feature guide arrangement resource dictionary and an attached
 * behavior for its sort-field picker list. When the popup opens, its list box selects and focuses
 * the first entry. Setting the ListBoxItemSelected attached property to true hooks Enter, Escape
 * and left mouse-up handlers onto a ListBox. Enter or a click runs the attached command with the
 * target DataGrid and the chosen FeatureGuideSortFieldItem, then closes the popup through the view
 * model's PopupOpen. Escape closes the popup and moves focus back to the DataGrid. The
 * ListBoxItemSelectedCommand and DataGridContext attached properties must be set on the same
 * ListBox for the add path to work.
 */
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Topographic.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for FeatureGuideArrangementPanel.xaml
  /// </summary>
  internal partial class FeatureGuideArrangementPanel : ResourceDictionary
  {
    public FeatureGuideArrangementPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Lets keyboard users start in the list: the first entry is selected and focused, provided the
    /// popup's child is a non-empty ListBox.
    /// </summary>
    private void Popup_Opened(object sender, EventArgs e)
    {
      var popup = sender as Popup;
      if (popup != null)
      {
        var listBox = popup.Child as ListBox;
        if (listBox != null && listBox.Items.Count > 0)
        {
          listBox.SelectedItem = listBox.Items[0];
          // Forces the list to generate its item containers now. Without this, ContainerFromIndex
          // could return null and nothing would get focus.
          listBox.UpdateLayout();
          ListBoxItem listBoxItem = listBox.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
          if (listBoxItem != null)
          {
            listBoxItem.Focus();
          }
        }
      }
    }
  }

  internal class FeatureGuideArrangementListBoxBehavior
  {
    /// <summary>
    /// A switch attached to a ListBox. Its change callback adds or removes the input handlers.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedProperty =
      DependencyProperty.RegisterAttached("ListBoxItemSelected", typeof(bool), typeof(FeatureGuideArrangementListBoxBehavior),
                                          new UIPropertyMetadata(false, OnListBoxItemSelected));

    public static bool GetListBoxItemSelected(ListBox listBox)
    {
      return (bool)listBox.GetValue(ListBoxItemSelectedProperty);
    }

    public static void SetListBoxItemSelected(ListBox listBox, bool value)
    {
      listBox.SetValue(ListBoxItemSelectedProperty, value);
    }

    private static void OnListBoxItemSelected(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      var listBox = depObj as ListBox;
      if (listBox == null) return;
      if (!(e.NewValue is bool)) return;

      // WPF calls this only when the value actually changes, so setting true twice does not add
      // the handlers twice.
      if ((bool)e.NewValue)
      {
        listBox.PreviewKeyDown += OnListBoxPreviewKeyDown;
        listBox.PreviewMouseLeftButtonUp += OnListBoxMouseLeftButtonUp;
        return;
      }

      listBox.PreviewKeyDown -= OnListBoxPreviewKeyDown;
      listBox.PreviewMouseLeftButtonUp -= OnListBoxMouseLeftButtonUp;
    }

    private static void OnListBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        var listBox = sender as ListBox;
        if (listBox == null)
          return;

        // Only the first selected entry is used.
        IList items = listBox.SelectedItems;
        if (items == null || items.Count == 0)
          return;

        FeatureGuideSortFieldItem item = items[0] as FeatureGuideSortFieldItem;
        if (item == null)
          return;

        // Without a DataGridContext the key press is not handled, and the popup stays open.
        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;

        var listBoxItemSelectedCommand = GetItemSelectedCommand(listBox);
        if (listBoxItemSelectedCommand != null)
        {
          // The command is optional; when it is not set, the popup still closes and the key is
          // still marked handled.
          listBoxItemSelectedCommand.Execute(new AddSortFieldArgs(dataGrid, item));
        }
        (listBox.DataContext as FeatureGuideArrangementPanelVM).PopupOpen = false;
        e.Handled = true;
      }
      else if (e.Key == Key.Escape)
      {
        var listBox = sender as ListBox;
        if (listBox == null)
          return;
        FeatureGuideArrangementPanelVM FGArrangePanelVM = listBox.DataContext as FeatureGuideArrangementPanelVM;
        if (FGArrangePanelVM == null)
          return;
        // The popup closes before the grid is checked, so Escape closes it even without a
        // DataGridContext.
        FGArrangePanelVM.PopupOpen = false;

        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;
        // When the grid has rows, focus goes to its first cell through SymbolizerUtils; an empty
        // grid gets focus itself.
        if (dataGrid.Items.Count > 0)
        {
          SymbolizerUtils.SymbolizerDataGridSetFocus(dataGrid, 0, 0);
        }
        else
        {
          dataGrid.Focus();
        }
        e.Handled = true;
      }
    }
    /// <summary>
    /// Mouse path matching the Enter key: a click adds the selected sort field and closes the
    /// popup.
    /// </summary>
    private static void OnListBoxMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var listBox = sender as ListBox;
      if (listBox == null)
        return;
      IList items = listBox.SelectedItems;
      if (items == null || items.Count == 0)
        return;

      FeatureGuideSortFieldItem item = items[0] as FeatureGuideSortFieldItem;
      if (item == null)
        return;

      DataGrid dataGrid = GetDataGridContext(listBox);
      if (dataGrid == null)
        return;
      var listBoxItemSelectedCommand = GetItemSelectedCommand(listBox);
      if (listBoxItemSelectedCommand != null)
      {
        listBoxItemSelectedCommand.Execute(new AddSortFieldArgs(dataGrid, item));
      }
      (listBox.DataContext as FeatureGuideArrangementPanelVM).PopupOpen = false;
      e.Handled = true;
    }

    /// <summary>
    /// Command run when an entry is chosen; its argument is an AddSortFieldArgs holding the grid
    /// and the item.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedCommandProperty =
      DependencyProperty.RegisterAttached("ListBoxItemSelectedCommand", typeof(System.Windows.Input.ICommand), typeof(FeatureGuideArrangementListBoxBehavior), new FrameworkPropertyMetadata(null));

    public static void SetListBoxItemSelectedCommand(ListBox listBox, System.Windows.Input.ICommand value)
    {
      listBox.SetValue(ListBoxItemSelectedCommandProperty, value);
    }

    public static ICommand GetItemSelectedCommand(ListBox listBox)
    {
      return (ICommand)listBox.GetValue(ListBoxItemSelectedCommandProperty);
    }

    /// <summary>
    /// DataGrid that chosen sort fields are added to and that Escape returns focus to.
    /// </summary>
    public static readonly DependencyProperty DataGridContextProperty =
      DependencyProperty.RegisterAttached("DataGridContext", typeof(DataGrid), typeof(FeatureGuideArrangementListBoxBehavior), new FrameworkPropertyMetadata(null));

    public static void SetDataGridContext(ListBox listBox, DataGrid dataGrid)
    {
      listBox.SetValue(DataGridContextProperty, dataGrid);
    }

    public static DataGrid GetDataGridContext(ListBox listBox)
    {
      return (DataGrid)listBox.GetValue(DataGridContextProperty);
    }
  }
}
