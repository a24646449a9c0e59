/*
 * Keeps spaces out of the attribute set name: typed spaces are swallowed, and pasted text has its
 * spaces removed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    partial class GetAttributeSetView : UserControl
    {
        public GetAttributeSetView()
        {
            InitializeComponent();
        }

        private void AttributeSetName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Space is marked handled, so it never reaches the box; other keys pass through.
            e.Handled = e.Key == Key.Space;
        }
        private void AttributeSetName_Paste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
            {
                // Cancels the paste when the clipboard data has no text form, even after
                // conversion.
                e.CancelCommand();
                return;
            }

            string text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            text = text.Replace(" ", "");

            var newData = new DataObject();
            newData.SetData(DataFormats.Text, text);
            // Swapping in a new DataObject makes the paste insert the stripped text, so "a b c"
            // becomes "abc".
            e.DataObject = newData;

        }
    }
}
