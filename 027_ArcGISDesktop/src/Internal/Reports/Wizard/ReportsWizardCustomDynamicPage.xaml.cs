/*
 * Code-behind for a WPF wizard page whose content comes entirely from its XAML markup; the class
 * adds no behavior beyond loading it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    /// <summary>
    /// Interaction logic for ReportsWizardCustomDynamicPage.xaml
    /// </summary>
    internal partial class ReportsWizardCustomDynamicPage : System.Windows.Controls.UserControl
    {
        public ReportsWizardCustomDynamicPage()
        {
            // Builds the XAML-declared child controls, so named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
