/*
 * Code-behind for the valency attribute rule view, a WPF UserControl whose constructor only loads
 * its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Editors;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for ValencyAttributeRuleView.xaml
    /// </summary>
    internal partial class ValencyAttributeRuleView : UserControl
    {
        public ValencyAttributeRuleView()
        {
            InitializeComponent();
        }
    }
}
