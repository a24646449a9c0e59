using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for NewProjectsControl.xaml
    /// </summary>
    internal partial class NewProjectsControl : UserControl
    {
        public NewProjectsControl()
        {
            // Named elements such as systemProjectTemplatesList stay null until this runs.
            InitializeComponent();
        }
    }
}
