/*
 * Code-behind that loads the user control's XAML in its constructor and adds no other behavior.
 */
using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// Interaction logic for SubFolders.xaml
    /// </summary>
    public partial class SubFolders : UserControl
    {

        public SubFolders()
        {
            InitializeComponent();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
