/*
 * Gives a field-picker popup its keyboard and mouse handling. When the popup opens, its first list
 * entry is selected and focused. An attached behavior on the list then turns Tab or a left-button
 * release into a command call and closes the popup. Setting ListBoxItemSelected to true in markup
 * hooks the preview handlers, and two more attached properties on the same ListBox supply the
 * command and the target DataGrid. Each handler takes the first selected FeatureGuideFieldItem,
 * passes it with the DataGrid to the command as AddFieldArgs, and sets PopupOpen to false on the
 * list's FeatureGuidePanelVM data context; Enter closes the popup without running the command and
 * moves focus into the grid.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Layouts.Topographic.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for FeatureGuidePanel.xaml
  /// </summary>
  internal partial class FeatureGuidePanel : ResourceDictionary
  {
    public FeatureGuidePanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Acts only when the popup's direct child is a ListBox with at least one item; any other popup
    /// content is left alone.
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
          // UpdateLayout generates the item containers now, so ContainerFromIndex(0) can return
          // the first ListBoxItem instead of null right after the popup appears.
          listBox.UpdateLayout();
          ListBoxItem lbItem = listBox.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
          if (lbItem != null)
            lbItem.Focus();
        }
      }
    }
  }

  internal class FeatureGuideListBoxBehavior
  {
    #region DependencyProperties

    /// <summary>
    /// The default is false, so no handlers are attached until markup sets this to true; setting it
    /// back to false detaches them.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedProperty =
        DependencyProperty.RegisterAttached("ListBoxItemSelected", typeof(bool), typeof(FeatureGuideListBoxBehavior),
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
    /// Ignores targets that are not ListBoxes and values that are not bool. WPF calls this only
    /// when the value actually changes, so setting true twice does not subscribe the handlers
    /// twice.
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
    /// If this is left null, Tab and click still close the popup but no AddFieldArgs is sent
    /// anywhere.
    /// </summary>
    public static readonly DependencyProperty ListBoxItemSelectedCommandProperty =
    DependencyProperty.RegisterAttached("ListBoxItemSelectedCommand", typeof(ICommand), typeof(FeatureGuideListBoxBehavior),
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
    /// Holds the grid that receives the chosen field and that Enter moves focus into; the handlers
    /// return early when it is unset.
    /// </summary>
    public static readonly DependencyProperty DataGridContextProperty =
        DependencyProperty.RegisterAttached("DataGridContext", typeof(DataGrid), typeof(FeatureGuideListBoxBehavior),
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
    /// Runs in the tunnelling preview phase, before the ListBox's own key handling; keys other than
    /// Tab and Enter pass through untouched.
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

        // Only the first selected item is used, and only if it is a FeatureGuideFieldItem. Every
        // early return leaves the key unhandled, so Tab then performs its normal focus move.
        FeatureGuideFieldItem selectedItem = selectedItems[0] as FeatureGuideFieldItem;
        if (selectedItem == null)
          return;
        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;

        ICommand command = GetItemSelectedCommand(listBox);
        if (command != null)
          command.Execute(new AddFieldArgs(dataGrid, selectedItem));

        FeatureGuidePanelVM panelVM = listBox.DataContext as FeatureGuidePanelVM;
        panelVM.PopupOpen = false;

        // Marking Tab handled keeps the ListBox from also moving focus the usual way after the
        // field has been added.
        e.Handled = true;
      }
      else if (e.Key == Key.Enter)
      {
        ListBox listBox = sender as ListBox;
        // Enter closes the popup as soon as the list's data context is the panel view model, even
        // when no DataGrid is set, and never runs the command.
        FeatureGuidePanelVM panelVM = listBox?.DataContext as FeatureGuidePanelVM;
        if (panelVM == null)
          return;

        panelVM.PopupOpen = false;

        DataGrid dataGrid = GetDataGridContext(listBox);
        if (dataGrid == null)
          return;

        
        // With at least one row, focus is handed to SymbolizerUtils.SymbolizerDataGridSetFocus
        // with arguments 0, 0 and false; an empty grid simply takes focus itself.
        if (dataGrid.Items.Count > 0)
          SymbolizerUtils.SymbolizerDataGridSetFocus(dataGrid, 0, 0, false);
        else
          dataGrid.Focus();

        e.Handled = true;
      }
    }

    /// <summary>
    /// Hooked to the preview release rather than the press, so it reads the selection the ListBox
    /// has already changed on mouse down. After that it follows the same steps as the Tab branch.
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

        FeatureGuidePanelVM panelVM = listBox.DataContext as FeatureGuidePanelVM;
        panelVM.PopupOpen = false;

        // Handling the release stops it from reaching the ListBox's bubbling handlers.
        e.Handled = true;
    }
  }
}
