/*
 * Code-behind for the performance analysis pane view; the constructor loads the XAML-defined
 * content, and the class adds no logic of its own beyond that.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for AnalyzePerformancePaneView.xaml
    /// </summary>
    internal partial class AnalyzePerformancePaneView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnalyzePerformancePaneView()
        {
            InitializeComponent();
        }
    }
}
