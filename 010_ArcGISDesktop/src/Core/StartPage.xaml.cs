/*
 * Hosts the start page: the constructor creates one view model as the binding source, lets a left
 * press on the title area drag the main window, and disposes the view model when that window
 * closes. Navigation buttons ask the view model before a click, Enter or Space goes through.
 * Escape clears the selection of the list holding the focused item. On load, recent projects are
 * refreshed from settings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPage : UserControl
    {
        StartPageVM _startPageVM = null;

        public StartPage()
        {
            InitializeComponent();

            _startPageVM = new StartPageVM(false);
            DataContext = _startPageVM;

            TitleAndSignOnControlGrid.MouseDown += (object sender, MouseButtonEventArgs e) =>
            {
                if (e.ChangedButton == MouseButton.Left)
                    FrameworkWindow.Current.DragMove();
            };

            // Subscribing to the main window's Closing ties the view model's disposal to the
            // application window rather than to this control.
            FrameworkWindow.Current.Closing += FrameworkWindow_Closing;
        }

        private void FrameworkWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _startPageVM.Dispose();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Key == Key.Escape 
                && (Keyboard.FocusedElement as ListBoxItem) != null)
            {
                // Walks up from the focused item to the list that holds it, so Escape leaves that
                // list with nothing selected.
                var listBox = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindAncestor<ListBox>(Keyboard.FocusedElement as ListBoxItem);
                if (listBox != null)
                    listBox.UnselectAll();
            }
        }

        private void StartPageContentScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            SolidColorBrush solidColorBrush = Application.Current.FindResource("Esri_StartPageBackground1") as SolidColorBrush;
            if (solidColorBrush != null)
            {
                // Corner is the square where the two scroll bars meet; filling it with the page
                // background stops it showing in a different colour.
                var cornerRect = (Rectangle)StartPageContentScrollViewer.Template.FindName("Corner", StartPageContentScrollViewer);
                cornerRect.Fill = solidColorBrush;
            }
        }

        private void NavHomeButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the preview press cancels the click, so the button does nothing when the
            // view model refuses the page.
            if (!_startPageVM.CanNavigateToPage("Home"))
                e.Handled = true;
        }

        private void NavResourcesButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!_startPageVM.CanNavigateToPage("Resources"))
                e.Handled = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each load, so coming back to the page shows the recent projects as currently
            // stored in settings.
            _startPageVM.UpdateRecentProjectsListViewFromSettings();
        }

        private void NavHomeButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab passes straight through, so focus can still move past the button even when
            // navigation is refused.
            if (e.Key == Key.Tab)
                return;

            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                if (!_startPageVM.CanNavigateToPage("Home"))
                    e.Handled = true;
            }
        }

        private void NavResourcesButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
                return;

            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                if (!_startPageVM.CanNavigateToPage("Resources"))
                    e.Handled = true;
            }
        }

    }
}
