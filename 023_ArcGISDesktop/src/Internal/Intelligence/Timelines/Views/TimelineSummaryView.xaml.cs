/*
 * Code-behind for the timeline summary view; the constructor only loads its XAML content.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
        /// <summary>
        /// Interaction logic for TimelineSummaryView.xaml
        /// </summary>
        internal partial class TimelineSummaryView
        {

          public TimelineSummaryView()
          {
            InitializeComponent();
          }

    }
}
