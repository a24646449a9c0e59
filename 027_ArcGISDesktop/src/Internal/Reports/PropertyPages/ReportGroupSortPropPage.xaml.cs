/*
 * Code-behind for another WPF user control that, like the general page, only loads its
 * XAML-defined layout.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
    /// <summary>
    /// Interaction logic for ReportGroupSortPropPage.xaml
    /// </summary>
    internal partial class ReportGroupSortPropPage : UserControl
    {
        public ReportGroupSortPropPage()
        {
            // Must run in the constructor so the markup's controls exist before the page is shown.
            InitializeComponent();
        }
    }
}
