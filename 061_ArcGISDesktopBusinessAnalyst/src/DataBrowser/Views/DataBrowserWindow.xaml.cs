using System;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Views
{
  /// <summary>
  /// The data browser window: the open page of the browser's view model with its child pages to
  /// open and, on a page of variables, its groups of variables to pick; OK asks the given check.
  /// </summary>
  internal partial class DataBrowserWindow : ProWindow
  {
    private readonly DataBrowserViewModel _viewModel;
    private readonly Func<bool> _canAccept;

    public DataBrowserWindow(DataBrowserViewModel viewModel, Func<bool> canAccept)
    {
      InitializeComponent();
      _viewModel = viewModel;
      _canAccept = canAccept;
      DataContext = viewModel;
      viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    private async void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(DataBrowserViewModel.CurrentPage))
        return;
      var page = _viewModel.CurrentPage as DataCollectionPageViewModel;
      m_groups.ItemsSource = null;
      if (page == null)
        return;
      var groups = await page.GroupVariables.ValueAsync;
      if (_viewModel.CurrentPage == page)
        m_groups.ItemsSource = groups;
    }

    private void Back_Click(object sender, RoutedEventArgs e)
    {
      _viewModel.CurrentPage?.ParentPage?.Open();
    }

    private void OK_Click(object sender, RoutedEventArgs e)
    {
      if (_canAccept())
        DialogResult = true;
    }
  }
}
