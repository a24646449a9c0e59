/*
 * Opens a sort popup from a data grid column header and closes it shortly after the pointer
 * leaves. The header's column display index goes to the view model before the popup opens. One
 * shared timer is started on open and on leaving the popup and stopped on entering it, and it
 * decides when DismissPopup runs.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    /// <summary>
    /// Interaction logic for FindDiagramsDockPaneView.xaml
    /// </summary>
    internal partial class FindDiagramsDockPaneView : UserControl
    {
        private DispatcherTimer _exitTimer;

        public FindDiagramsDockPaneView()
        {
            InitializeComponent();

            _exitTimer = new DispatcherTimer();
            _exitTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            // Each start gives one 500 ms wait, because the tick stops the timer before
            // dismissing.
            _exitTimer.Tick += (a, b) =>
            {
                _exitTimer.Stop();
                DismissPopup();
            };
        }

        private void Show_PopupToolTip(object sender, System.Windows.RoutedEventArgs e)
        {
            DataGridColumnHeader header = e.Source as DataGridColumnHeader;
            if (header == null)
                return;

            int displayindex = header.Column.DisplayIndex;
            var vm = this.DataContext as FindDiagramsDockPaneViewModel;
            if (vm != null)
            {
                vm.InitializeByDisplayIndex(displayindex);
                ShowPopup();
            }
        }

        private void Popup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving with the left button held starts no timer, so the popup stays open.
            if (e.LeftButton == MouseButtonState.Pressed)
                return;

            _exitTimer.Start();
        }
        private void Popup_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _exitTimer.Stop();
        }

        private void DismissPopup()
        {
            _exitTimer.Stop();
            // If the pointer is back over the popup, it stays open until the next leave restarts
            // the timer.
            if (fd_sort_popup.IsMouseOver == false)
                fd_sort_popup.IsOpen = false;
        }
        private void ShowPopup()
        {
            // Starting the timer here closes the popup after 500 ms if the pointer never enters
            // it.
            _exitTimer.Start();
            fd_sort_popup.IsOpen = true;
        }
    }
}
