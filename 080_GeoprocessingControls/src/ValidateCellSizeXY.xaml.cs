/*
 * Supplies a text-input handler that only lets keystrokes through if they keep a text box's
 * content parseable as a double.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// Interaction logic for rasterCellSizeXY.xaml
    /// </summary>
    internal partial class ValidateCellSizeXY : ResourceDictionary
    {
        #region methods

        public void ValidateCellSize(object sender, TextCompositionEventArgs e)
        {
            double n = 0.0;
            // Tests the current text with the new input appended, so "12" followed by "a" gives
            // "12a", which fails and is blocked. Senders that are not text boxes are let through.
            if (sender is TextBox tb)
                e.Handled = !double.TryParse(tb.Text + e.Text, out n);
            else
                e.Handled = false;
        }

        #endregion methods
    }
}
