using System.Windows.Controls;
using System.Windows.Navigation;
using ArcGIS.Desktop.Drone2Map.FileSystem;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs
{
    ///<summary>
    /// A Jobs View (view to present list of Jobs).
    ///</summary>
    public partial class SharingJobsView : System.Windows.Controls.UserControl
    {
        ///<summary>
        /// Constructor.
        ///</summary>
        public SharingJobsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles navigation for links built by JobLinkTemplate, where each bound value is both
        /// the target and the shown text.
        /// </summary>
        private void LinkOnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opening is delegated so links behave like other file links.
            FileUtils.Instance.LinkOnRequestNavigate(sender, e);
        }
    }
}
