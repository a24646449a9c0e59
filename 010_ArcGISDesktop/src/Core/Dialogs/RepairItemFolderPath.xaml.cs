/*
 * WPF dialog that asks for an old and a new folder path. The Fix and Cancel handlers set
 * DialogResult to true or false, which closes a modal ShowDialog call. The caller then reads
 * OldPath and NewPath.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;

namespace ArcGIS.Desktop.Core.Dialogs
{
    /// <summary>
    /// Interaction logic for RepairItemFolderPath.xaml
    /// </summary>
    internal partial class RepairItemFolderPath : Window
    {
        public RepairItemFolderPath()
        {
            InitializeComponent();

            // Puts the caret in the old-path box so typing starts there.
            oldPathCtrl.Focus();
        }

        private void FixItems(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public string NewPath
        {
            get { return newPathCtrl.Text; }
        }
        public string OldPath
        {
            get { return oldPathCtrl.Text; }
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
