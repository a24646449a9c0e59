/*
 * Code-behind whose only logic, once the embedded web view loads, passes that web view to a
 * UMEViewModel found in the DataContext and initializes the view model.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.UnifiedEditor
{
    /// <summary>
    /// Interaction logic for UMEControl.xaml
    /// </summary>
    internal partial class UMEControl : UserControl
    {
        public UMEControl()
        {
            InitializeComponent();
        }

        private void WebView_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing happens if the DataContext is not a UMEViewModel.
            if (this.DataContext is UMEViewModel context)
            {
                // Assigned before Initialize so the web view is already set when Initialize runs.
                context.WebView = this.webView;
                context.Initialize();
            }
        }
    }
}
