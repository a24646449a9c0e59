/*
 * Code-behind for a window derived from MetroWindow whose look and controls come entirely from its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Interaction logic for FieldScriptNetworkEvaluatorView.xaml
    /// </summary>
    public partial class FieldScriptNetworkEvaluatorView : MetroWindow
    {
        public FieldScriptNetworkEvaluatorView()
        {
            // Loads the XAML content, so named elements are unset until this call returns.
            InitializeComponent();
        }
    }
}
