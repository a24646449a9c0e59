/*
 * Code-behind for a Metro-styled dialog window. The constructor builds the window title from the
 * Title resource format and the local display name, and the OK button closes the window with
 * DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Pro.Help.Properties;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// Interaction logic for LanguageSelector.xaml
    /// </summary>
    public partial class LanguageSelector : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public LanguageSelector()
        {
            InitializeComponent();

            var title = string.Format(Properties.Resources.Title, App.Local.DisplayName);
            this.Title = title;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
