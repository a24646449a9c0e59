/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined view content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for EvaluateVertexCountAttributeRuleView.xaml
    /// </summary>
    internal partial class EvaluateVertexCountAttributeRuleView : UserControl
    {
        public EvaluateVertexCountAttributeRuleView()
        {
            // This must run in the constructor so the XAML content exists before the view is
            // displayed.
            InitializeComponent();
        }
    }
}
