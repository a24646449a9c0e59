/*
 * Code-behind for the Z values check view; its constructor only loads the XAML-defined component
 * tree.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public partial class EvaluateZValuesCheckView
    {
        public EvaluateZValuesCheckView()
        {
            InitializeComponent();
        }
    }
}
