/*
 * Hosts MainFrame, which switches between two reused pages: MAIN, the parameter page, and LOG, the
 * progress page. Pages shown in a WPF Frame do not inherit its DataContext, so the frame's
 * MOJViewModel is copied onto the page on every DataContext change, load and completed navigation.
 * The back and forward buttons set the heading and button-enable flags on the view model, then use
 * the navigation journal when it has an entry. Execute switches to the progress page and runs
 * ExeCommand after a one-second delay. Unloading the frame cancels and resets the run only when
 * the owning dock pane is missing or hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// Interaction logic for MOJView.xaml
    /// </summary>
    public partial class MOJView : UserControl
    {
        /// <summary>
        /// This is assigned on the first Loaded of MainFrame, and the Back and Forward handlers use
        /// it from then on.
        /// </summary>
        NavigationService _navi = null;
        /// <summary>
        /// Both pages are built once with the control, so each navigation shows the same instance
        /// and its state persists.
        /// </summary>
        private Dictionary<string, object> _pages = new Dictionary<string, object>() { { "MAIN", new MOJMain() }, { "LOG", new MOJLog() } };
        public MOJView()
        {
            InitializeComponent();
        }

        private void UpdateFrameDataContext()
        {
            // This returns when the frame has no content yet, or when the content is not a
            // FrameworkElement.
            if (!(MainFrame.Content is FrameworkElement f))
                return;
            f.DataContext = MainFrame.DataContext; // frame binding before page is openned
        }

        private void MainFrame_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateFrameDataContext();
        }

        private void MainFrame_LoadCompleted(object sender, NavigationEventArgs e)
        {
            UpdateFrameDataContext();
        }

        private void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateFrameDataContext();
            // Loaded can fire again when the control re-enters the visual tree, so the navigation
            // service is captured only once.
            if (_navi == null)
                _navi = MainFrame.NavigationService;
            // RemoveBackEntry returns null once the back stack is empty, which ends the loop.
            // Forward entries are not removed here.
            if (_navi.CanGoBack || _navi.CanGoForward)
            {
                JournalEntry entry = _navi.RemoveBackEntry();
                while (entry != null)
                {
                    entry = _navi.RemoveBackEntry();
                }
            }
            // The simulated click runs BackPageButton_Click. With the back stack now empty, it
            // navigates to MAIN and resets the flags, so every load starts on the parameter page.
            BackPageButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        private void MainFrame_Unloaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MOJViewModel;
            // The pane is found by matching its caption against vm.Caption. A pane that is still
            // shown, for example one that was only redocked, lets the run continue.
            var dockPane = FrameworkApplication.DockPaneManager.DockPanes.FirstOrDefault(v => v.Caption.Contains(vm.Caption));
            if (dockPane == null || dockPane.DockState == ArcGIS.Desktop.Framework.Contracts.DockPaneState.Hidden)
            {
                vm.CancelCommand.Execute(null);
                // Reset runs only if its CanExecute allows it, after Cancel has already executed.
                if (vm.ResetCommand.CanExecute(null))
                    vm.ResetCommand.Execute(null);
            }
        }

        private void BackPageButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MOJViewModel;
            vm.Heading = "パラメーター";
            vm.BackPageButtonEnable = false;
            vm.ForwardPageButtonEnable = true;
            vm.ExecuteButtonEnable = true;
            // Going back through the journal reuses the history; otherwise the code navigates
            // directly to the cached MAIN page.
            if (_navi.CanGoBack)
                _navi.GoBack();
            else
                _navi.Navigate(_pages["MAIN"]);
        }

        private void ForwardPageButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MOJViewModel;
            vm.Heading = "進行状況";
            vm.BackPageButtonEnable = true;
            vm.ForwardPageButtonEnable = false;
            vm.ExecuteButtonEnable = false;
            if (_navi.CanGoForward)
                _navi.GoForward();
            else
                _navi.Navigate(_pages["LOG"]);
        }

        private void ExecuteButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MOJViewModel;
            if (vm.ExeCommand.CanExecute(null))
            {
                // The view switches to the progress page only if it is not already there.
                if (vm.ForwardPageButtonEnable)
                    ForwardPageButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                // ExeCommand runs about one second later on the UI dispatcher, after the queued
                // navigation has had time to be processed. Stopping the timer in the first Tick
                // makes it fire just once.
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                timer.Start();
                timer.Tick += (s, args) =>
                {
                    timer.Stop();
                    vm.ExeCommand.Execute(null);
                };
                // The progress indicator appears at once, before the delayed command starts.
                Progress.Visibility = Visibility.Visible;
            }
            else
            {
                // The warning distinguishes a busy application from a view model whose required
                // fields are not filled in.
                string message = FrameworkApplication.IsBusy ? "ビジー状態のため実行できません" : "必須項目が入力されていません";
                MessageBox.Show(message, "警告");
            }
        }

        private void CancelProgressButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MOJViewModel;
            var rt = MessageBox.Show("キャンセルします。よろしいですか？", "確認", MessageBoxButton.OKCancel);
            // Only OK cancels; closing the dialog or pressing Cancel keeps the run going.
            if (rt != MessageBoxResult.OK)
                return;
            vm.CancelCommand.Execute(null);
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The run ends only when the value equals exactly 100.0, so a value such as 99.9 does
            // nothing.
            if (e.NewValue == 100.0)
                (DataContext as MOJViewModel).CancelCommand.Execute(null);
        }
    }
}
