/*
 * Code-behind for the geometry page: it sets DataContext to the control itself, stops the stack
 * panel from scrolling to focused children, and copies typed Z field text into the view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    /// <summary>
    /// Interaction logic for BDCGeometryView.xaml
    /// </summary>
    public partial class BDCGeometryView : UserControl
    {
        public BDCGeometryView()
        {
            InitializeComponent();

            DataContext = this;
        }

        private void StackPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from reaching the parent, so nothing scrolls.
            e.Handled = true;
        }

        private void ZFieldComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is not ComboBox comboBox)
                return;

            if (comboBox.DataContext is not BDCGeometryViewModel geometryViewModel)
                return;

            // Only runs when the combo box's DataContext is a BDCGeometryViewModel; free text is
            // copied on every keystroke.
            geometryViewModel.ZField = comboBox.Text;
        }
    }
}
