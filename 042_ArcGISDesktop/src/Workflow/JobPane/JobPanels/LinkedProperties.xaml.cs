/*
 * Code-behind for the linked-properties panel; it only builds the controls declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
    /// <summary>
    /// Interaction logic for LinkedProperties.xaml
    /// </summary>
    internal partial class LinkedProperties : UserControl
    {
        public LinkedProperties()
        {
            InitializeComponent();
        }
    }
}
