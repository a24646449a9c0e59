using System.Windows.Controls;


namespace ArcGIS.Desktop.Indoors
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Interaction logic for DefaultCategoryDockPaneView.xaml
    /// </summary>
    internal partial class DefaultCategoryDockPaneView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view binds to DefaultWizardContent on the dock pane's view model.
        /// </summary>
        public DefaultCategoryDockPaneView()
        {
            InitializeComponent();
        }
    }
}
