/*
 * Builds its XAML content lazily. When loaded with an InvalidEventRuleVM data context, it calls
 * InitializeComponent only once that rule is selected and watches IsRuleSelected until then. With
 * any other data context it builds at once.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for InvalidEventCheckView.xaml
  /// </summary>
  internal partial class InvalidEventCheckView : UserControl
  {
    private InvalidEventRuleVM _ruleVM;
    private bool _guiInitialized = false;
    public InvalidEventCheckView()
    {
      this.Loaded += InvalidEventCheckView_Loaded;
      this.Unloaded += InvalidEventCheckView_Unloaded;
    }

    private void InvalidEventCheckView_Unloaded(object sender, RoutedEventArgs e)
    {
      if (_ruleVM != null)
        _ruleVM.PropertyChanged -= RuleVM_PropertyChanged;
    }

    private void InvalidEventCheckView_Loaded(object sender, RoutedEventArgs e)
    {
      // Drops the subscription to any earlier view model, so repeated Loaded events do not attach
      // the handler twice.
      if (_ruleVM != null)
        _ruleVM.PropertyChanged -= RuleVM_PropertyChanged;
      _ruleVM = DataContext as InvalidEventRuleVM;

      if (_ruleVM != null)
      {
        if (_ruleVM.IsRuleSelected)
        {
          InitializeComponent();
          _guiInitialized = true;
        }
        _ruleVM.PropertyChanged += RuleVM_PropertyChanged;
      }
      else
        InitializeComponent();
    }

    private void RuleVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (_ruleVM == null)
        return;

      if (e.PropertyName == "IsRuleSelected")
      {
        // The flag keeps InitializeComponent from running again once a selected load or an earlier
        // selection has built the content.
        if (_ruleVM.IsRuleSelected && !_guiInitialized)
        {
          InitializeComponent();
          _guiInitialized = true;
        }
      }
    }

  }
}
