/*
 * Code-behind for a user control that keeps text input numeric. Typed and pasted text both pass
 * through TextIsNumeric. Rejected typing is marked handled, and rejected pastes are cancelled.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    /// <summary>
    /// Interaction logic for SelectProfilePageView.xaml
    /// </summary>
    public sealed partial class SelectProfilePageView : System.Windows.Controls.UserControl
    {
        public SelectProfilePageView()
        {
            InitializeComponent();
        }

        private void MaskNumericInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Marking the event handled stops the typed characters from reaching the text box.
            e.Handled = !TextIsNumeric(e.Text);
        }

        private void MaskNumericPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string input = (string)e.DataObject.GetData(typeof(string));
                if (!TextIsNumeric(input))
                    e.CancelCommand();
            }
            else
                e.CancelCommand();
        }

        private static bool TextIsNumeric(string input)
        {
            // Control characters are accepted alongside digits. char.IsDigit also accepts
            // non-ASCII Unicode digits, and an empty string yields true because All is true on no
            // elements.
            return input.All(c => char.IsDigit(c) || char.IsControl(c));
        }
    }
}
