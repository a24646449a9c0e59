/*
 * Shows measurement results by loading the XAML-defined layout, then making the given view model
 * its binding source.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.MotionImagery.Controls.ToolOverlays;

namespace ArcGIS.Desktop.MotionImagery.Controls
{
    internal partial class MeasureResultsControl : UserControl
    {
        public MeasureResultsControl(MeasureResultsViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
