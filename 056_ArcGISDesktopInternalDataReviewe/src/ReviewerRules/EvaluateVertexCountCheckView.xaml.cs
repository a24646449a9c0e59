/*
 * Code-behind for the vertex count check view; its constructor only loads the XAML-defined
 * component tree.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal partial class EvaluateVertexCountCheckView
    {
        public EvaluateVertexCountCheckView()
        {
            InitializeComponent();
        }
    }
}
