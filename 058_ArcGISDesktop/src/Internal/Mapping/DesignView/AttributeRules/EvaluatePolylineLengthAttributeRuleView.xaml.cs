/*
 * WPF user control code-behind whose constructor loads the XAML-defined content and adds no
 * behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for EvaluatePolylineLengthAttributeRuleView.xaml
    /// </summary>
    internal partial class EvaluatePolylineLengthAttributeRuleView : UserControl
    {
        #region Constructor
        public EvaluatePolylineLengthAttributeRuleView()
        {
            // Builds the elements declared in the XAML, so named elements are null until this call
            // returns.
            InitializeComponent();
        }
        #endregion Constructor

    }
}
