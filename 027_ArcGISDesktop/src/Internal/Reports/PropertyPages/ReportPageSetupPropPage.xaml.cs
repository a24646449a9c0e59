/*
 * WPF code-behind whose constructor only builds the control's XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
    internal partial class ReportPageSetupPropPage : System.Windows.Controls.UserControl
    {
        public ReportPageSetupPropPage()
        {
            // Generated from the XAML; skipping this call leaves the control without its declared
            // children.
            InitializeComponent();
        }
    }
}
