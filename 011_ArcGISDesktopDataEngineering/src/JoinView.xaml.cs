namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Interaction logic for JoinView.xaml
    /// </summary>
    public partial class JoinView
    {      
        /// <summary>
        /// The join view's content comes entirely from its XAML markup.
        /// </summary>
        public JoinView()
        {
            InitializeComponent();
        }
    }
}
