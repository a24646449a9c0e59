using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using CoreResources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The details list of a catalog view (the project pane, the browse dialog): the children of the
  /// catalog's current root in columns (name, type, date modified, category; owner for portal
  /// items), the selection kept with the catalog's view model, a double click opening the item
  /// and the name edited in place when the item is renamed.
  /// </summary>
  internal class CatalogListView : ListView, ICatalogView
  {
    private readonly CatalogViewModel _catalogVM;
    private readonly GridView _gridView = new GridView();
    private readonly Dictionary<string, GridViewColumn> _columns = new Dictionary<string, GridViewColumn>();
    private readonly Dictionary<GridViewColumn, string> _headers = new Dictionary<GridViewColumn, string>();
    private bool _showType = true;
    private bool _showDate = true;
    private bool _showCategories;

    public CatalogListView(CatalogViewModel catalogVM)
    {
      _catalogVM = catalogVM;
      AddColumn(CoreResources.Name, NameCellTemplate());
      AddColumn(CoreResources.Type, TextCellTemplate(nameof(ItemBaseVM.DisplayType)));
      AddColumn(CoreResources.DateModified, TextCellTemplate(nameof(ItemBaseVM.DataLastModifiedTime)));
      AddColumn(CoreResources.Category, TextCellTemplate(nameof(ItemBaseVM.Category)));
      AddColumn(CoreResources.Owner, TextCellTemplate(nameof(ItemBaseVM.Owner)));
      View = _gridView;
      DataContext = catalogVM;
      SetBinding(ItemsSourceProperty, new Binding("CurrentRoot.Children"));
      SetBinding(SelectedItemProperty, new Binding(nameof(CatalogViewModel.SelectedItem)) { Mode = BindingMode.TwoWay });
      MouseDoubleClick += OnMouseDoubleClick;
      catalogVM?.RegisterView(this);
      UpdateColumns(catalogVM?.CurrentRoot);
    }

    /// <summary>Scrolls the list sideways by the mouse wheel's delta.</summary>
    public void ScrollHorizontally(int delta)
    {
      var scrollViewer = FindScrollViewer(this);
      scrollViewer?.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - delta);
    }

    #region ICatalogView

    /// <summary>The sorted column's header shows the direction.</summary>
    public void UpdateSortDirection(string headerName, bool isAsending)
    {
      foreach (var pair in _headers)
        pair.Key.Header = pair.Value == headerName ? pair.Value + (isAsending ? " \u25B2" : " \u25BC") : pair.Value;
    }

    /// <summary>The catalog's view model sorts the items; the list marks the column (ascending first).</summary>
    public void Sort(string headerName) => UpdateSortDirection(headerName, true);

    /// <summary>No column is marked as sorted.</summary>
    public void Clear()
    {
      foreach (var pair in _headers)
        pair.Key.Header = pair.Value;
    }

    public void HideCategories() => SetColumns(ref _showCategories, false);

    public void ShowCategories() => SetColumns(ref _showCategories, true);

    public void ShowDate() => SetColumns(ref _showDate, true);

    public void HideDate() => SetColumns(ref _showDate, false);

    public void ShowType() => SetColumns(ref _showType, true);

    public void HideType() => SetColumns(ref _showType, false);

    /// <summary>Portal items show their owner instead of the date modified.</summary>
    public void UpdateColumns(ItemBaseVM vm)
    {
      bool isOnline = Util.IsOnlineItem(vm is SearchResultItemVM ? vm.Parent as ItemBaseVM : vm);
      _gridView.Columns.Clear();
      _gridView.Columns.Add(_columns[CoreResources.Name]);
      if (_showType)
        _gridView.Columns.Add(_columns[CoreResources.Type]);
      if (isOnline)
        _gridView.Columns.Add(_columns[CoreResources.Owner]);
      else if (_showDate)
        _gridView.Columns.Add(_columns[CoreResources.DateModified]);
      if (_showCategories)
        _gridView.Columns.Add(_columns[CoreResources.Category]);
    }

    /// <summary>The selected item's name is edited in its row.</summary>
    public void MakeEditable()
    {
      if (SelectedItem is ItemBaseVM item)
        item.InEditMode = true;
    }

    /// <summary>Ends editing the name: the text typed is kept (the item is renamed) or dropped.</summary>
    public void CancelEditable(bool keepChanges)
    {
      foreach (var item in Items.OfType<ItemBaseVM>().Where(i => i.InEditMode))
      {
        if (keepChanges && Keyboard.FocusedElement is TextBox textBox && textBox.DataContext == item)
          textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        else
          item.InEditMode = false;
      }
    }

    public void ClearSelection() => SelectedItems.Clear();

    public void ScrollToItem(ItemBaseVM vm)
    {
      if (vm != null)
        ScrollIntoView(vm);
    }

    /// <summary>The headers of the columns shown, in their order.</summary>
    public List<string> GetCurrentColumns() => _gridView.Columns.Select(column => _headers[column]).ToList();

    /// <summary>The list no longer follows the catalog when its view closes.</summary>
    public void Closing()
    {
      MouseDoubleClick -= OnMouseDoubleClick;
      BindingOperations.ClearAllBindings(this);
    }

    #endregion

    private void SetColumns(ref bool shown, bool show)
    {
      shown = show;
      UpdateColumns(_catalogVM?.CurrentRoot);
    }

    private void AddColumn(string header, DataTemplate cellTemplate)
    {
      var column = new GridViewColumn { Header = header, CellTemplate = cellTemplate };
      _columns[header ?? string.Empty] = column;
      _headers[column] = header;
    }

    private static DataTemplate TextCellTemplate(string path)
    {
      var text = new FrameworkElementFactory(typeof(TextBlock));
      text.SetBinding(TextBlock.TextProperty, new Binding(path));
      return new DataTemplate { VisualTree = text };
    }

    /// <summary>The name, shown as text, or in a text box while the item is renamed (Enter or leaving the box renames it).</summary>
    private static DataTemplate NameCellTemplate()
    {
      var visibility = new BooleanToVisibilityConverter();
      var panel = new FrameworkElementFactory(typeof(Grid));
      var text = new FrameworkElementFactory(typeof(TextBlock));
      text.SetBinding(TextBlock.TextProperty, new Binding(nameof(ItemBaseVM.DisplayName)));
      text.SetBinding(VisibilityProperty, new Binding(nameof(ItemBaseVM.InEditMode)) { Converter = new InverseVisibilityConverter() });
      var edit = new FrameworkElementFactory(typeof(TextBox));
      edit.SetBinding(TextBox.TextProperty, new Binding(nameof(ItemBaseVM.Name)) { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
      edit.SetBinding(VisibilityProperty, new Binding(nameof(ItemBaseVM.InEditMode)) { Converter = visibility });
      edit.AddHandler(KeyDownEvent, new KeyEventHandler((sender, e) =>
      {
        if (e.Key == Key.Enter)
          (sender as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
      }));
      panel.AppendChild(text);
      panel.AppendChild(edit);
      return new DataTemplate { VisualTree = panel };
    }

    private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var command = _catalogVM?.DoubleClickCmd;
      if (SelectedItem != null && command != null && command.CanExecute(SelectedItem))
        command.Execute(SelectedItem);
    }

    private static ScrollViewer FindScrollViewer(DependencyObject element)
    {
      if (element is ScrollViewer scrollViewer)
        return scrollViewer;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        var found = FindScrollViewer(VisualTreeHelper.GetChild(element, i));
        if (found != null)
          return found;
      }
      return null;
    }

    private sealed class InverseVisibilityConverter : IValueConverter
    {
      public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is true ? Visibility.Collapsed : Visibility.Visible;

      public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is Visibility visibility && visibility != Visibility.Visible;
    }
  }
}
