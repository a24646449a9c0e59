/*
 * Code-behind for the draw-metrics view of the performance analysis; it only builds the control
 * from its XAML markup, and any behavior comes from that markup or its bindings.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for AnalyzePerformanceDrawMetricsView.xaml
    /// </summary>
    internal partial class AnalyzePerformanceDrawMetricsView : UserControl
    {

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AnalyzePerformanceDrawMetricsView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
