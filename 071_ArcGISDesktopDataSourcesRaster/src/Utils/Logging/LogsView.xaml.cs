/*
 * Binds a LogsViewModel to this control's MessageLog box whenever the DataContext changes, either
 * by clearing the log and binding a model that is not yet initialized, or by refreshing one that
 * is.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// Interaction logic for LogsView.xaml
    /// </summary>
    internal partial class LogsView : UserControl
    {
        public LogsView()
        {
            InitializeComponent();
        }
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LogsViewModel model = DataContext as LogsViewModel;

            bool supported = Setup(model);
            // Setup returns false for a null model, an already initialized one or a missing
            // MessageLog; only a non-null model is then refreshed.
            if (!supported)
                model?.Refresh();
        }
        private bool Setup(LogsViewModel logsVM)
        {
            if (logsVM != null && !logsVM.IsInitialized && MessageLog != null)
            {
                MessageLog?.Document?.Blocks?.Clear();
                logsVM.Bind(MessageLog);
                return true;
            }

            return false;
        }
    }
}
