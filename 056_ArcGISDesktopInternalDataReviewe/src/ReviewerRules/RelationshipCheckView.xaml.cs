namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for RelationshipCheckView.xaml
    /// </summary>
    internal partial class RelationshipCheckView
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public RelationshipCheckView()
        {
            InitializeComponent();
        }
    }
}
