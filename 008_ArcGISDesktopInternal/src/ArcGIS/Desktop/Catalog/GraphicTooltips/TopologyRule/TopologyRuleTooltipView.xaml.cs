/*
 * Code-behind for a Metro-styled window whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule
{
    /// <summary>
    /// Interaction logic for TopologyRuleTooltipView.xaml
    /// </summary>
    public partial class TopologyRuleView : MetroWindow
    {
        public TopologyRuleView()
        {
            InitializeComponent();
        }
    }
}
