/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout through
 * InitializeComponent.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// View for PolygonSliverAttributeRule
    /// </summary>
    internal partial class PolygonSliverAttributeRuleView : UserControl
    {
        public PolygonSliverAttributeRuleView()
        {
            InitializeComponent();
        }
    }
}
