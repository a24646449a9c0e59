/*
 * A WPF user control whose code-behind keeps two radio buttons consistent: each button stores
 * itself in a field when it loads, and clicking the area button moves a checked segment choice
 * over to polygon. Both Loaded handlers must run before the click handler, because it uses both
 * fields.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for EvaluatePolygonPerimeterAreaAttributeRuleView.xaml
    /// </summary>
    internal partial class EvaluatePolygonPerimeterAreaAttributeRuleView : UserControl
    {
        /// <summary>
        /// Stays null until PolygonRadioButton_Loaded runs, or if that sender is not a RadioButton.
        /// </summary>
        private System.Windows.Controls.RadioButton PolygonRB = null;
        private System.Windows.Controls.RadioButton SegmentRB = null;
        public EvaluatePolygonPerimeterAreaAttributeRuleView()
        {
            InitializeComponent();

        }

        private void AreaRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) IsChecked counts as unchecked here, so only a checked segment
            // button is switched to polygon.
            if (SegmentRB.IsChecked.GetValueOrDefault())
            {
                SegmentRB.IsChecked = false;
                PolygonRB.IsChecked = true;
            }
        }

        private void PolygonRadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            PolygonRB = sender as System.Windows.Controls.RadioButton;
        }

        private void SegmentRadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            SegmentRB = sender as System.Windows.Controls.RadioButton;
        }
    }
}
