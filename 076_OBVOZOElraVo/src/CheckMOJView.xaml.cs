/*
 * Hosts two pages in a Frame and switches between the parameter page and the progress page with
 * back and forward buttons, setting the heading and button states on the view model for each page.
 * Both pages are created once and reused, and the frame's DataContext is copied onto whichever
 * page is showing. The execute button first moves forward to the progress page and then calls
 * ExeCommand one second later from a dispatcher timer. When the control unloads while its dock
 * pane is missing or hidden, any run is cancelled and the view model is reset.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// CheckMOJ.xaml の相互作用ロジック
    /// </summary>
    public partial class CheckMOJView : UserControl
    {

        /// <summary>
        /// Created once with the view, so navigating back and forth shows the same page instances
        /// and keeps their control state.
        /// </summary>
        private Dictionary<string, object> _pages = new Dictionary<string, object>()
        {
            {"MAIN", new CheckMOJMain() },
            {"LOG", new CheckMOJLog() }
        };
        private NavigationService _navi;

        public CheckMOJView() { InitializeComponent(); }
        #region コンテンツフレーム関連
        /// <summary>
        /// Content placed in a Frame does not inherit the Frame's DataContext, so it is copied by
        /// hand; this runs on a context change, after each completed navigation and on load.
        /// </summary>
        private void UpdateFrameDataContext()
        {
            if (!(MainFrame.Content is FrameworkElement f)) return;
            f.DataContext = MainFrame.DataContext;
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
            if (_navi is null)
            {
                _navi = MainFrame.NavigationService;
            }
            // Removes back entries until RemoveBackEntry returns null; forward entries stay, and
            // the navigation to a new page that follows drops them.
            if (_navi.CanGoBack || _navi.CanGoForward)
            {
                for (JournalEntry journal = _navi.RemoveBackEntry(); journal is not null; journal = _navi.RemoveBackEntry());
            }
            // With the back history emptied, this simulated back click navigates directly to the
            // main page and sets the parameter-page heading and button states.
            this.BackPageButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
        private void MainFrame_Unloaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CheckMOJViewModel;
            // Cleanup runs only when no pane whose caption contains the view model's Caption
            // exists, or when that pane is hidden; otherwise the view model keeps its state.
            var dockPane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.DockPanes.FirstOrDefault(v => v.Caption.Contains(vm.Caption));
            if (dockPane is null || dockPane.DockState == ArcGIS.Desktop.Framework.Contracts.DockPaneState.Hidden)
            {
                vm.CancelCommand.Execute(null);
                if (vm.ResetCommand.CanExecute(null))
                {
                    vm.ResetCommand.Execute(null);
                }
            }
        }
        #endregion

        private void BackPageButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CheckMOJViewModel;
            vm.Heading = "パラメーター";
            vm.BackPageButtonEnable = false;
            vm.ForwardPageButtonEnable = true;
            vm.ExecuteButtonEnable = true;

            if (this._navi.CanGoBack)
            {
                this._navi.GoBack();
            }
            else
            {
                this._navi.Navigate(this._pages["MAIN"]);
            }
        }

        private void ForwardPageButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CheckMOJViewModel;
            vm.Heading = "進行状況";
            vm.BackPageButtonEnable = true;
            vm.ForwardPageButtonEnable = false;
            vm.ExecuteButtonEnable = false;

            if (this._navi.CanGoForward)
            {
                this._navi.GoForward();
            }
            else
            {
                this._navi.Navigate(this._pages["LOG"]);
            }
        }

        private void ExecuteButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CheckMOJViewModel;
            if (vm.ExeCommand.CanExecute(null))
            {
                // The forward click is raised only while it is enabled, as it is on the parameter
                // page; that click also disables the execute button.
                if (vm.ForwardPageButtonEnable == true)
                {
                    this.ForwardPageButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
                // The timer delays ExeCommand by one second so the dispatcher can process the page
                // change first. It stops on its first tick, so the command runs once, and
                // subscribing after Start still catches that tick.
                DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
                timer.Start();
                timer.Tick += (s, args) => 
                { 
                    timer.Stop();
                    vm.ExeCommand.Execute(null); 
                };
                this.Progress.Visibility = Visibility.Visible;
            }
            else
            {
                // When CanExecute is false, the message says busy if the application reports
                // IsBusy, and otherwise says that required input is missing.
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show((ArcGIS.Desktop.Framework.FrameworkApplication.IsBusy) ? "ビジー状態のため実行できません" : "必須項目が入力されていません", "警告");
            }
        }

        private void CancelProgressButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CheckMOJViewModel;
            if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show("キャンセルします。よろしいですか？", "確認", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            vm.CancelCommand.Execute(null);
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Reaching exactly 100 executes CancelCommand, which sets the converter's IsCancel
            // flag, so the cancel command can no longer run.
            if (e.NewValue == 100)
            {
                var vm = this.DataContext as CheckMOJViewModel;
                vm.CancelCommand.Execute(null);
            }
        }
    }
}
