/*
 * Counts the validation errors raised by the view's error-validation text boxes and sets the view
 * model's IsValid from that count.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Interaction logic for ApplanixAuxInputView.xaml
    /// </summary>
    internal partial class ApplanixAuxInputView : UserControl
    {
        /// <summary>
        /// Number of validation errors currently active; only events from ErrorValidationTextBox
        /// senders change it.
        /// </summary>
        private int _errorCount = 0;

        public ApplanixAuxInputView()
        {
            InitializeComponent();
        }

        private void HandleValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (sender is ErrorValidationTextBox)
            {
                var vm = DataContext as ApplanixAuxInputViewModel;
                    
                if (e.Action == ValidationErrorEventAction.Added)
                    _errorCount++;

                else if (e.Action == ValidationErrorEventAction.Removed)
                    _errorCount--;

                // Valid only when no errors remain: two Added events and then one Removed leave a
                // count of 1, so IsValid is false.
                vm.IsValid = _errorCount <= 0;
            }
        }
    }
}
