/*
 * Code-behind for a Pro window that closes with an accepting result when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.CoordinateConversion.Views
{
    /// <summary>
    /// Interaction logic for SaveAsFormatView.xaml
    /// </summary>
    internal partial class SaveAsFormatView : ArcGIS.Desktop.Framework.Controls.ProWindow
    {
        public SaveAsFormatView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes a window opened via ShowDialog, which then returns true.
            DialogResult = true;
        }
    }
}
