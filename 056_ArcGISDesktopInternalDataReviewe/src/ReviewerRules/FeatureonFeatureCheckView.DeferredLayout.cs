/*
 * Defers building this control's XAML content until its rule view model reports that the rule is
 * selected. On load it reads the view model from DataContext, builds at once if the rule is
 * already selected, and otherwise waits for IsRuleSelected change notifications; unloading stops
 * listening.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for FeatureonFeatureCheckView.xaml
    /// </summary>
    internal partial class FeatureonFeatureCheckView : UserControl
    {
        /// <summary>
        /// Stops the property-changed path from building the content a second time.
        /// </summary>
        private bool _guiInitialized;
        private FeatureOnFeatureRuleVM _ruleVM;

        public FeatureonFeatureCheckView()
            : base()
        {
            Loaded += FeatureonFeatureCheckView_Loaded;
            Unloaded += FeatureonFeatureCheckView_Unloaded;
        }

        private void FeatureonFeatureCheckView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_ruleVM != null)
            {
                _ruleVM.PropertyChanged -= FeatureOnFeatureRuleVM_PropertyChanged;
            }
        }

        private void FeatureonFeatureCheckView_Loaded(object sender, RoutedEventArgs e)
        {
            _ruleVM = DataContext as FeatureOnFeatureRuleVM;
            if (_ruleVM != null)
            {
                if (_ruleVM.IsRuleSelected)
                {
                    InitializeComponent();
                    _guiInitialized = true;
                }
                // Removing before adding keeps repeated Loaded events from subscribing the handler
                // twice.
                _ruleVM.PropertyChanged -= FeatureOnFeatureRuleVM_PropertyChanged;
                _ruleVM.PropertyChanged += FeatureOnFeatureRuleVM_PropertyChanged;
            }
            else
            {
                // Without a matching view model nothing will signal selection, so the content is
                // built immediately.
                InitializeComponent();
            }
        }

        void FeatureOnFeatureRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_ruleVM == null)
            {
                return;
            }

            if (e.PropertyName == nameof(_ruleVM.IsRuleSelected) && _ruleVM.IsRuleSelected && !_guiInitialized)
            {
                InitializeComponent();
                _guiInitialized = true;
                // The local copy keeps the background task working on this view model even if
                // _ruleVM is reassigned.
                var ruleVM = _ruleVM;
                // Only this path starts InitExpressionBuilder, on a thread-pool thread; the task
                // is not awaited here.
                var initTask = Task.Run(async () =>
                     {
                         await ruleVM.InitExpressionBuilder();
                         return;
                     });
                Utilities.Utilities.SafeNotAwait(initTask);
            }
        }
    }
}
