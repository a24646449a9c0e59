/*
 * Code-behind for a WPF user control that copies a combo box's text into the Format of the
 * TimeField set as that combo box's DataContext.
 */
using ADP = ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    /// <summary>
    /// Interaction logic for BDCTimeView.xaml
    /// </summary>
    internal partial class BDCTimeView : UserControl
    {
        public BDCTimeView()
        {
            InitializeComponent();
        }

        private void TimeFormatComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var cb = sender as ComboBox;

            if (cb == null)
            {
                return;
            }

            TimeField field = cb.DataContext as TimeField;
            // Ignores senders that are not a ComboBox, or whose DataContext is not a TimeField,
            // and changes nothing.
            if (field == null)
            {
                return;
            }

            var text = cb.Text;

            // The text is stored as-is, including partial or empty text, with no validation.
            field.Format = text;
        }
    }
}
