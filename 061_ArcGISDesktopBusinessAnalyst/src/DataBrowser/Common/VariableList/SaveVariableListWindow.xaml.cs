/*
 * Hosts the save-variable-list dialog; OK sets DialogResult to true, which closes the modal window
 * and makes ShowDialog return true to its caller.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Common.VariableList
{
    public sealed partial class SaveVariableListWindow : MetroWindow
    {
        public SaveVariableListWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
