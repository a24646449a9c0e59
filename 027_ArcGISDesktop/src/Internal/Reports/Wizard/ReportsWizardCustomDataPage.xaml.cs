/*
 * WPF user control code-behind whose only behavior is loading its XAML-defined layout when
 * constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    /// <summary>
    /// Interaction logic for ReportsWizardCustomDataPage.xaml
    /// </summary>
    internal partial class ReportsWizardCustomDataPage : UserControl
    {
        public ReportsWizardCustomDataPage()
        {
            // Builds the markup-defined content; elements named in the XAML stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
