/*
 * Code-behind that only loads the control's XAML layout and adds no logic of its own.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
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
