/*
 * Code-behind for the batch processing jobs user control. Its constructor only loads the layout
 * declared in the matching XAML and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.BatchProject;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs
{
    /// <summary>
    /// Interaction logic for BatchProcessingJobsView.xaml
    /// </summary>
    public partial class BatchProcessingJobsView : System.Windows.Controls.UserControl
    {
        public BatchProcessingJobsView()
        {
            InitializeComponent();
        }
    }
}
