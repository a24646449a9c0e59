/*
 * Code-behind for a popup list of validation runs on the ribbon. The control takes over the key
 * tip of its hosting ContentPresenter, so pressing the tip opens the popup. Double-clicks pass the
 * selected item to the collection view model. A shared command exports the selected entries of the
 * list it was invoked from.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using KeyTipService = QuaneniaSoftware.Windows.Controls.Ribbon.UI.KeyTipService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// Interaction logic for ValidationResultItemsView.xaml
  /// </summary>
  internal partial class ValidationResultItemsView : UserControl, IKeyTipTarget
  {
    private static ICommand _exportCsvCommand;

    public ValidationResultItemsView()
    {
      InitializeComponent();
    }

    #region IKeyTipTarget

    /// <summary>
    /// Returning true reports the key tip as handled after the popup is opened.
    /// </summary>
    public bool NotifyKeyTipAccessed(string targetKeyTipAccessText)
    { 
      validationResultItemsPopButton.IsPopupOpen = true;

      return true;
    }

    private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var listBox = sender as ListBox;
      var selectedItem = listBox?.SelectedItem;      
      (DataContext as ValidationResultItemCollectionViewModel)?.OpenSelected(selectedItem);

      // Stops the double click from bubbling further once the item has been handed to
      // OpenSelected.
      e.Handled = true;
    }

    protected override void OnVisualParentChanged(DependencyObject oldParent)
    {
      base.OnVisualParentChanged(oldParent);

      if (VisualTreeHelper.GetParent(this) is ContentPresenter contentPresenter)
      {
        var keyTipAccessText = KeyTipService.GetKeyTipAccessText(contentPresenter);
        // Only a non-empty tip is taken over, and clearing it on the presenter keeps it from
        // showing twice. The tip is centered and bottom-aligned, so a 20x10 tip on a 100x30 owner
        // goes to (40, 20).
        if (keyTipAccessText is { Length: > 0 })
        { 
          KeyTipService.SetKeyTipAccessText(this, keyTipAccessText);
          KeyTipService.SetKeyTipAccessText(contentPresenter, string.Empty);
          KeyTipService.SetCustomKeyTipPlacementCallback(this,
            (keyTipSize, ownerElement, defaultLocation) =>
              {
                var left = Math.Round((ownerElement.RenderSize.Width - keyTipSize.Width) / 2.0);
                var top = Math.Round(ownerElement.RenderSize.Height - keyTipSize.Height);
                return new Point(left, top);
              });
        }
      }
    }

    #endregion

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      if (sender is UIElement element)
      {
        // Focuses the ListBoxItem that holds the clicked button.
        var listBoxItem = UIHelper.FindVisualParent<ListBoxItem>(element);
        listBoxItem?.Focus();
      }
    }

    public static ICommand ExportCsvCommand
    {
      get
      {
        // Created once and shared by all instances. It walks up from the parameter to the nearest
        // ListBox and exports nothing if none is found.
        return _exportCsvCommand ??= new RelayCommand(item =>
        {
          var dependencyObject = item as DependencyObject;
          while (dependencyObject is not null and not ListBox)
          {
            dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
          }

          if (dependencyObject == null)
            return;

          var listBox = (ListBox)dependencyObject;

          if (listBox.DataContext is ValidationResultItemCollectionViewModel vr)
          {
            vr.ExportSelectedToCsv(listBox.SelectedItems.OfType<ValidationResultItemViewModel>().ToList());
          }
        }, () => true, true, true);

      }
    }
  }
}
