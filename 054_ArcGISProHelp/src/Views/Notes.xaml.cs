/*
 * Shows notes and registers itself as the main window's current view; releasing the mouse over a
 * note's border calls Navigate on that element's NoteViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Pro.Help.Views
{
    /// <summary>
    /// Interaction logic for Notes.xaml
    /// </summary>
    public partial class Notes : System.Windows.Controls.UserControl
    {
        public Notes()
        {
            InitializeComponent();
            MainWindow.CurrentView = this;
        }

        private void outerBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            Navigate(element);
        }

        void Navigate(FrameworkElement element)
        {
            if (element == null)
                return;

            // Elements with no element or a DataContext that is not a NoteViewModel are ignored.
            object item = element.DataContext;

            if (item is NoteViewModel)
                (item as NoteViewModel).Navigate();
        }
    }
}
