/*
 * Code-behind for the save-configuration window: it enables the OK button only while the view
 * model has a non-empty new name and an empty error. It hooks the view model right after
 * InitializeComponent if DataContext is already set, or otherwise on DataContextChanged, and
 * re-checks on every property change.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal partial class SaveConfigurationView : MetroWindow
  {
    private SaveConfigurationViewModel _viewmodel;
 
    #region Constructors

    public SaveConfigurationView()
    {
      InitializeComponent();

      if (DataContext != null)
      {
        var vm = DataContext as SaveConfigurationViewModel;
        if (vm != null)
        {
          _viewmodel = vm;
          _viewmodel.PropertyChanged += OnPropertyChanged;
          ValidateUIState();
          // Returning here skips the DataContextChanged subscription, so a later DataContext
          // replacement is not picked up.
          return;
        }
      }

      DataContextChanged += SaveConfigurationView_DataContextChanged;
    }

    private void SaveConfigurationView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var vm = DataContext as SaveConfigurationViewModel;
      if (vm != null)
      {
        _viewmodel = vm;
        _viewmodel.PropertyChanged += OnPropertyChanged;
        ValidateUIState();
      }
    }

    #endregion Constructors

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ValidateUIState();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
      // CanExecute is not checked here; the button's IsEnabled state applies the same
      // name-and-error rule.
      _viewmodel.OkCommand.Execute(null);
    }

    private void ValidateUIState()
    {
      // Error holds whatever the view model's last validation indexer call produced.
      if (_viewmodel != null)
        OKButton.IsEnabled = !string.IsNullOrEmpty(_viewmodel.NewConfigurationName) && string.IsNullOrEmpty(_viewmodel.Error);
    }
  }
}
