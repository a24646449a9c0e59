/*
 * Code-behind handlers for the explore list and the feature list, which act on the
 * ExploreCategoriesViewModel found in the list's DataContext. A double-click or Enter drills into
 * a group, opens a category's layer view or shows a feature's info, and every selection change is
 * copied into that view model's SelectedItems. In-place renaming works in three steps: F2 sets
 * InEditMode, the rename TextBox takes focus when it appears, and the lost-focus handler checks
 * and commits the name. The file also holds a style selector for feature-list rows and a one-way
 * converter that inverts a boolean.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Interaction logic for ExploreCategoryView.xaml
  /// </summary>
  public partial class ExploreCategoryView : ResourceDictionary
  {
    public ExploreCategoryView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// ExploreItems_KeyDown also calls this with null event args, which is why finally checks e.
    /// Disconnected categories are not opened, and any exception from the drill-down is logged
    /// rather than rethrown.
    /// </summary>
    private async void ExploreItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        ListBox listBox = sender as ListBox;
        ExploreCategoryViewModel vm = listBox.SelectedItem as ExploreCategoryViewModel;
        if (vm == null)
          return;

        ExploreCategoriesViewModel parent = listBox.DataContext as ExploreCategoriesViewModel;
        if (vm.IsCategory)
        {
          if (!vm.IsDisconnected)
            await parent?.ShowLayerView(vm);
        }
        else
        {
          await parent?.PopulateSubCategories(vm);
          // After the subcategories load, the calling thread waits 250 ms before the list
          // selection is cleared.
          System.Threading.Thread.Sleep(250);
          listBox.SelectedItems.Clear();
        }
      }
      catch (Exception ex)
      {
        Logger.Error("Exception drilling down into group: " + ex.Message);
      }
      finally
      {
        if (e != null)
          e.Handled = true;
      }
    }

    private async void CategoryFeatures_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ListBox listBox = sender as ListBox;
      LayerItemViewModel vm = listBox.SelectedItem as LayerItemViewModel;
      if (vm == null)
        return;

      // Only rows with IsFeature false open feature info; field/value rows with IsFeature true
      // ignore the double-click.
      if (vm.IsFeature == false)
      {
        ExploreCategoriesViewModel parent = listBox.DataContext as ExploreCategoriesViewModel;
        if (parent != null)
          await parent.ShowFeatureInfo(vm);
      }
    }

    private void ExploreItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Finds the list named ExploreItems from the sender, then replaces the parent's
      // SelectedItems with the list's current multi-selection.
      var listBox = LogicalTreeHelper.FindLogicalNode(sender as ListBox, "ExploreItems") as ListBox;
      System.Collections.IList items = listBox.SelectedItems;

      if (items == null)
        return;

      ExploreCategoriesViewModel parent = listBox.DataContext as ExploreCategoriesViewModel;
      parent.SelectedItems.Clear();
      foreach (var item in items)
      {
        parent.SelectedItems.Add(item as ExploreCategoryViewModel);
      }
    }

    private void ExploreItems_KeyDown(object sender, KeyEventArgs e)
    {
      ListBox listBox = sender as ListBox;
      ExploreCategoryViewModel selectedItem = listBox.SelectedItem as ExploreCategoryViewModel;
      if (selectedItem == null)
        return;

      // F2 enters rename mode, while Delete and Enter are ignored during a rename.
      if (e.Key == Key.F2)
      {
        selectedItem.InEditMode = true;
      }
      else if (e.Key == Key.Delete && selectedItem.InEditMode == false)
      {
        ExploreCategoriesViewModel parent = listBox.DataContext as ExploreCategoriesViewModel;
        // Deletion needs at least one item in the parent's SelectedItems, which
        // ExploreItems_SelectionChanged keeps in step with the list.
        if (parent != null && parent.SelectedItems.Count > 0)
          parent.OnRemoveCategoriesCmd();
      }
      else if (e.Key == Key.Enter && selectedItem.InEditMode == false)
      {
        ExploreItems_MouseDoubleClick(listBox, null);
      }
    }

    private void CategoryFeatures_KeyDown(object sender, KeyEventArgs e)
    {
      ListBox listBox = sender as ListBox;
      if (e.Key == Key.Enter)
      {
        // Enter reuses the double-click path with null event args.
        CategoryFeatures_MouseDoubleClick(listBox, null);
      }
    }

    private async void RepairDisconnectedCategories_Click(object sender, RoutedEventArgs e)
    {
      Button button = sender as Button;
      if (button != null)
      {
        ExploreCategoryViewModel vm = button.DataContext as ExploreCategoryViewModel;
        if (vm != null)
        {
          // Guid.Parse throws if the item's Id is not a GUID string.
          await vm.RepairDisconnectedCategories(Guid.Parse(vm.Id), vm.LayerUri);
        }
      }
    }

    private async void EditableText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBox editableContentControl = sender as TextBox;
      if (editableContentControl != null)
      {
        object dataContext = editableContentControl.DataContext;
        ExploreCategoryViewModel vm = dataContext as ExploreCategoryViewModel;

        if (vm != null)
        {
          // Empty or unchanged text restores the current name. A name already used by another item
          // shows an error and restores the old name. Any other text is renamed and awaited. Every
          // branch leaves edit mode.
          string text = editableContentControl.Text.Trim();
          if (text == "")
          {
            editableContentControl.Text = vm.Name;
            vm.InEditMode = false;
          }
          else if (text == vm.Name)
          {
            // no change
            editableContentControl.Text = vm.Name;
            vm.InEditMode = false;
          }
          else
          {
            // check for name's existence
            if (vm.NameExists(Guid.Parse(vm.Id), text))
            {
              if (vm.IsCategory)
                ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.CategoryRenameFailed);
              else
                ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.GroupRenameFailed);
              editableContentControl.Text = vm.Name;
            }
            else
            {
              await vm.RenameItem(text, vm.Id, vm.Name, vm.IsCategory);
            }
            vm.InEditMode = false;
          }
          e.Handled = true;
        }
      }
    }

    private void EditableCategoryText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      TextBox editableControl = sender as TextBox;
      if (editableControl != null)
      {
        // Focusing the box and selecting all its text when it appears lets typing replace the old
        // name at once.
        if (editableControl.Visibility == Visibility.Visible)
        {
          editableControl.Focus();
          editableControl.SelectAll();
        }
      }
    }

    private void RenameTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      TextBox tb = sender as TextBox;
      ExploreCategoryViewModel vm = tb.DataContext as ExploreCategoryViewModel;
      if (vm != null)
      {
        if (vm.InEditMode == true)
        {
          // Enter only leaves edit mode. The text is committed by EditableText_LostKeyboardFocus
          // if focus then leaves the box.
          if (e.Key == Key.Enter)
          {
            vm.InEditMode = false;
            e.Handled = true;
          }
          else if (e.Key == Key.Escape)
          {
            // Restoring the text first means a later lost-focus handler sees the unchanged name
            // and renames nothing.
            tb.Text = vm.Name;
            vm.InEditMode = false;
            e.Handled = true;
          }
        }
      }
    }

    public static void ShowValidationError(string title, string message)
    {
      // Shows a modal error dialog centered on its owner; ShowDialog returns only when the dialog
      // closes.
      Internal.Framework.Controls.ErrorMessageDialog errorMsg = new Internal.Framework.Controls.ErrorMessageDialog(title, message, Internal.Framework.Controls.MessageType.Error);
      errorMsg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      errorMsg.ShowDialog();
    }

    private void ExploreCategoriesOuterGrid_MouseDown(object sender, MouseButtonEventArgs e)
    {
      Grid grid = sender as Grid;
      if (grid != null)
      {
        // A click on empty space moves focus to the grid when possible, which can end an in-place
        // rename through the TextBox's lost-focus handler.
        grid.Focus();
      }
    }
  }

  internal class ItemsContainerStyleSelector : StyleSelector
  {
    /// <summary>
    /// Only LayerItemViewModel rows with IsFeature false get the ListBoxItemStyleCategory resource.
    /// Feature rows, other items and containers that are not a FrameworkElement get null, which
    /// leaves the default style.
    /// </summary>
    public override Style SelectStyle(object item, DependencyObject container)
    {
      string template = "FeatureItemContainerStyle";

      if (!(item is LayerItemViewModel vm))
        return null;

      if (vm.IsFeature == false)
        template = "ListBoxItemStyleCategory";
      else
        return null;

      if (!(container is FrameworkElement element))
        return null;

      return element.FindResource(template) as Style;
    }
  }

  [System.Windows.Data.ValueConversion(typeof(bool), typeof(bool))]
  public class InverseBooleanConverter : IValueConverter
  {
    /// <summary>
    /// Throws unless the target type is bool, and the cast to bool throws on null or non-bool
    /// input. ConvertBack is not supported, so the converter only works in one-way bindings.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (targetType != typeof(bool))
        throw new InvalidOperationException("The target must be a boolean");

      return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

}
