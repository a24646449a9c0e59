/*
 * Applies the same popup focus and attached-behavior pattern to the street index panel's popup.
 * When the popup opens, its first ListBox entry is selected and focused.
 * StreetIndexListBoxBehavior, switched on through ListBoxItemSelected, hooks preview key and mouse
 * handlers onto the list. Tab or a left-button release sends the first selected
 * FeatureGuideFieldItem and the attached DataGrid to the attached command as AddFieldArgs. The
 * handlers then set PopupOpen to false on the list's ProductGridStreetIndexPanelVM, while Enter
 * closes the popup and moves focus into the grid without running the command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Layouts.Topographic.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for ProductGridStreetIndexPanel.xaml
  /// </summary>
  internal partial class ProductGridStreetIndexPanel : ResourceDictionary
  {
    public ProductGridStreetIndexPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Does nothing unless the popup's direct child is a non-empty ListBox.
    /// </summary>
    private void Popup_Opened(object sender, EventArgs e)
    {
      Popup popup = sender as Popup;
      if (popup != null)
      {
        ListBox listBox = popup.Child as ListBox;
        if (listBox != null && listBox.Items.Count > 0)
        {
          listBox.SelectedItem = listBox.Items[0];
          // Forcing layout first makes the first item's container exist, so focus can be put on it
          // in the same call.
          listBox.UpdateLayout();
          ListBoxItem lbItem = listBox.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
          if (lbItem != null)
            lbItem.Focus();
        }
      }
    }

  }

  internal class StreetIndexListBoxBehavior
  {
    #region DependencyProperties

    /// <summary>
    /// Starts as false; the change callback attaches the handlers on true and detaches them on
    /// false, so markup must set it to opt in.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedProperty =
        DependencyProperty.RegisterAttached("ListBoxItemSelected", typeof(bool), typeof(StreetIndexListBoxBehavior),
        new UIPropertyMetadata(false, OnListBoxItemSelected));

    public static void SetListBoxItemSelected(ListBox listBox, bool value)
    {
      listBox.SetValue(ListBoxItemSelectedProperty, value);
    }

    public static bool GetListBoxItemSelected(ListBox listBox)
    {
      return (bool)listBox.GetValue(ListBoxItemSelectedProperty);
    }

    /// <summary>
    /// Non-ListBox targets and non-bool values are ignored. The callback fires only on a real
    /// change, which keeps the handlers from being attached twice.
    /// </summary>
    private static void OnListBoxItemSelected(
           DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      var listBox = depObj as System.Windows.Controls.ListBox;
      if (listBox == null)
        return;
      if (!(e.NewValue is bool))
        return;
      if ((bool)e.NewValue)
      {
        listBox.PreviewKeyDown += OnListBoxPreviewKeyDown;
        listBox.PreviewMouseLeftButtonUp += OnListBoxMouseLeftButtonUp;
      }
      else
      {
        listBox.PreviewKeyDown -= OnListBoxPreviewKeyDown;
        listBox.PreviewMouseLeftButtonUp -= OnListBoxMouseLeftButtonUp;
      }
    }

    /// <summary>
    /// When unset, the handlers still close the popup but skip the add step.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedCommandProperty =
    DependencyProperty.RegisterAttached("ListBoxItemSelectedCommand", typeof(ICommand), typeof(StreetIndexListBoxBehavior),
        new FrameworkPropertyMetadata((ICommand)null));

    public static void SetListBoxItemSelectedCommand(ListBox listBox, ICommand value)
    {
      listBox.SetValue(ListBoxItemSelectedCommandProperty, value);
    }

    public static ICommand GetItemSelectedCommand(ListBox listBox)
    {
      return (ICommand)listBox.GetValue(ListBoxItemSelectedCommandProperty);
    }

    /// <summary>
    /// This grid is both the AddFieldArgs target and the focus destination for Enter; without it,
    /// Tab and click return before doing anything.
    /// </summary>
    public static readonly DependencyProperty DataGridContextProperty =
        DependencyProperty.RegisterAttached("DataGridContext", typeof(DataGrid), typeof(StreetIndexListBoxBehavior),
        new FrameworkPropertyMetadata((DataGrid)null));

    public static void SetDataGridContext(ListBox listBox, DataGrid dataGrid)
    {
      listBox.SetValue(DataGridContextProperty, dataGrid);
    }

    public static DataGrid GetDataGridContext(ListBox listBox)
    {
      return (DataGrid)listBox.GetValue(DataGridContextProperty);
    }

    #endregion DependencyProperties

    /// <summary>
    /// Only Tab and Enter are acted on, and both are caught before the ListBox processes them.
    /// </summary>
    static void OnListBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Tab)
      {
        ListBox listBox = sender as ListBox;
        if (listBox == null)
          return;

        var selectedItems = listBox.SelectedItems;
        if (selectedItems == null || selectedItems.Count == 0)
          return;

        // The selection must be non-empty and its first entry a FeatureGuideFieldItem; otherwise
        // the method returns and Tab keeps its default behavior.
        FeatureGuideFieldItem selectedItem = selectedItems[0] as FeatureGuideFieldItem;
        if (selectedItem == null)
          return;
        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;

        ICommand command = GetItemSelectedCommand(listBox);
        if (command != null)
          command.Execute(new AddFieldArgs(dataGrid, selectedItem));

        ProductGridStreetIndexPanelVM panelVM = listBox.DataContext as ProductGridStreetIndexPanelVM;
        panelVM.PopupOpen = false;

        e.Handled = true;
      }
      else if (e.Key == Key.Enter)
      {
        ListBox listBox = sender as ListBox;
        // Enter needs only the view model to close the popup; the DataGrid check comes afterwards
        // and affects only where focus goes.
        ProductGridStreetIndexPanelVM panelVM = listBox?.DataContext as ProductGridStreetIndexPanelVM;
        if (panelVM == null)
          return;

        panelVM.PopupOpen = false;

        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;


        // An empty grid takes focus directly; otherwise SymbolizerUtils.SymbolizerDataGridSetFocus
        // is called with 0, 0 and false.
        if (dataGrid.Items.Count > 0)
          SymbolizerUtils.SymbolizerDataGridSetFocus(dataGrid, 0, 0, false);
        else
          dataGrid.Focus();

        e.Handled = true;
      }
    }

    /// <summary>
    /// Reacts to the preview release so the selection made on mouse down is already in
    /// SelectedItems. The item, grid and command are looked up and used exactly as in the Tab
    /// branch.
    /// </summary>
    static void OnListBoxMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      ListBox listBox = sender as ListBox;
      if (listBox == null)
        return;

      var selectedItems = listBox.SelectedItems;
      if (selectedItems == null || selectedItems.Count == 0)
        return;

      FeatureGuideFieldItem selectedItem = selectedItems[0] as FeatureGuideFieldItem;
      if (selectedItem == null)
        return;
      DataGrid dataGrid = GetDataGridContext(listBox);
      if (dataGrid == null)
        return;

      ICommand command = GetItemSelectedCommand(listBox);
      if (command != null)
        command.Execute(new AddFieldArgs(dataGrid, selectedItem));

      ProductGridStreetIndexPanelVM panelVM = listBox.DataContext as ProductGridStreetIndexPanelVM;
      panelVM.PopupOpen = false;

      // Marking the release handled ends its routing before the ListBox's own handlers see it.
      e.Handled = true;
    }
  }
}
