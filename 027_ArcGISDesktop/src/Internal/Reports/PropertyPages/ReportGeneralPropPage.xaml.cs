/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML markup, with
 * no logic added here.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
    /// <summary>
    /// Interaction logic for ReportGeneralPropPage.xaml
    /// </summary>
    internal partial class ReportGeneralPropPage : UserControl
    {
        public ReportGeneralPropPage()
        {
            // Loads the XAML element tree; any named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
