/*
 * Hosts the WebView2 browser that shows help topics, bound to a BrowserViewModel, and handles
 * zoom, notes, shortcuts, local topics and printing. The constructor hooks the events and starts
 * InitAsync without awaiting it. The new-window and zoom handlers are therefore attached only once
 * CoreWebView2 exists. On Loaded, the first page comes from the saved address, the command line,
 * MainWindow.StartupID or "home". Each completed navigation reports webBrowser.Source to
 * RootViewModel. That same event also drives printing through the shared _isPrinting flag, which
 * PrintAll sets and waits on.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;


namespace ArcGIS.Pro.Help
{
    internal partial class WebTier : System.Windows.Controls.UserControl
    {
        BrowserViewModel _BrowerVM;
        /// <summary>
        /// Set by CheckScale just before it moves the slider, so ScaleUI_ValueChanged skips that
        /// one event instead of writing the zoom straight back to the browser.
        /// </summary>
        bool _updatedFromWithin = false;
        /// <summary>
        /// Set by AddNote_Click and consumed the next time the notes box becomes visible, which
        /// then gets keyboard focus.
        /// </summary>
        bool _focusNotes = false;
        public WebTier()
        {
            this.InitializeComponent();
            _BrowerVM = new BrowserViewModel();
            this.DataContext = _BrowerVM;

            Loaded += WebTier_Loaded;
            PreviewKeyDown += WebTier_PreviewKeyDown;
            webBrowser.PreviewKeyDown += WebBrowser_PreviewKeyDown;
            webBrowser.NavigationCompleted += WebBrowser_NavigationCompleted;
            webBrowser.NavigationStarting += WebBrowser_NavigationStarting;
            InitAsync();
        }

        private void WebTier_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            MainWindow.ProcessKeyDown(sender, e);
        }

        private void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            string uri = e.Uri;
            // In configuration mode, a file URI whose file exists is loaded normally. Otherwise
            // the navigation is cancelled and the topic is handed to ArcGISHelp.exe.
            if (RootViewModel.Current.HelpModel.IsConfiguration && uri.StartsWith("file"))
            {
                if (CheckForLocalFile(uri)) return;
                ShowHelpTopicLocal(uri);
                e.Cancel = true;
                return;
            }
        }

        private async Task InitAsync()
        {
            await webBrowser.EnsureCoreWebView2Async();
            webBrowser.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
            webBrowser.CoreWebView2.Settings.IsStatusBarEnabled = true;
            webBrowser.ZoomFactorChanged += WebBrowser_ZoomFactorChanged;
        }

        private void WebBrowser_ZoomFactorChanged(object sender, EventArgs e)
        {
            CheckScale();
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            var uri = e.Uri;
            // Both http and https match here. They open in the shell's default handler, and
            // Handled stops WebView2 from opening its own window. Other schemes fall through to
            // the default behaviour.
            if (uri.StartsWith("http"))
            {
                Process.Start(new ProcessStartInfo { FileName = uri, UseShellExecute = true });
                e.Handled = true;
                return;
            }
        }

        private void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            CheckScale();

            if (webBrowser.Source == null)
                return;
            RootViewModel.NavigateUri(webBrowser.Source, false, "");
            RowSplitter.Update();

            // A page loaded by PrintAll is printed here, and clearing the flag releases PrintAll's
            // wait loop for the next page.
            if(_isPrinting)
            {
                Print();
                _isPrinting = false;
            }
        }

        private void WebBrowser_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                BrowserViewModel.Current.HideNote();
                e.Handled = true;
            }

            // Ctrl+N adds a note. Ctrl+O is swallowed without any action, so the browser never
            // receives it.
            if(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if(e.Key == Key.N)
                {
                    BrowserViewModel.Current.AddNote();
                    e.Handled = true;
                }
                if(e.Key == Key.O)
                {
                    e.Handled = true;
                }
            }

            // Modifiers must be exactly Control, so Ctrl+Shift+Tab does not match. The focus move
            // lets Ctrl+Tab leave the browser for the next WPF control.
            if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Control)
            {
                webBrowser.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
        }

        private void CheckScale()
        {
            // The slider works in percent, so a ZoomFactor of 1.25 becomes 125.
            double currentScale = webBrowser.ZoomFactor * 100;
            // The flag is set only when the value really changes, because the slider raises
            // ValueChanged only on a change. An unchanged value raises no event that could clear
            // the flag.
            _updatedFromWithin = ScaleUI.Value != currentScale;
            // The "0" format rounds to a whole number, so 124.6 shows as "125%".
            string scaleString = String.Format(Thread.CurrentThread.CurrentUICulture, "{0:0}%", currentScale);
            ScaleText.Text = scaleString;
            ScaleUI.Value = currentScale;

        }

        void textBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When an empty notes box is hidden while a topic is open, that topic's note is
            // deleted, its visibility is toggled, and the view model is refreshed.
            if (!(bool)e.NewValue)
            {
                TextBox tb = sender as TextBox;
                if (tb != null && string.IsNullOrEmpty(tb.Text) && RootViewModel.CurrentTopic != null)
                {
                    // empty note that must be deleted
                    TopicViewModel t = RootViewModel.CurrentTopic as TopicViewModel;
                    if (t != null)
                    {
                        RootViewModel.Current.HelpModel.DeleteNote(t.Topic);
                        _BrowerVM.ToggleNoteVisibility();
                        _BrowerVM.Notify();
                    }
                }
            }
            else if (_focusNotes)
            {
                Keyboard.Focus(sender as TextBox);
                _focusNotes = false;
            }
        }

        void WebTier_Loaded(object sender, RoutedEventArgs e)
        {
            _BrowerVM.SetWebBroswer(webBrowser);
            if (_BrowerVM.CurrentAddress == null)
            {
                // check for command args
                string[] args = Environment.GetCommandLineArgs();
                // args[0] is the executable path. With one extra argument it is the topic. With
                // two, the second is the topic and the first is ignored. With more than two, the
                // code falls through to StartupID or "home".
                if (args.Length == 2)
                    MainWindow.ShowHelpTopic(args[1]);
                else if (args.Length == 3)
                    MainWindow.ShowHelpTopic(args[2]);
                else if (!string.IsNullOrEmpty(MainWindow.StartupID))
                {
                    MainWindow.ShowHelpTopic(MainWindow.StartupID);
                }
                else
                {
                    MainWindow.ShowHelpTopic("home");
                }
            }
            else
                BrowseToLocation(new Uri(_BrowerVM.CurrentAddress));

            MainWindow.CurrentView = webBrowser;
            MainWindow.WebTier = this;
            TextBox textBox = this.FindName("notesTextBox") as TextBox;
            if (textBox != null)
            {
                textBox.IsVisibleChanged += new DependencyPropertyChangedEventHandler(textBox_IsVisibleChanged);
            }
            BrowserViewModel.Current.Notify(); // for the nav buttons
        }

        private void BrowseToLocation(Uri uri)
        {
            webBrowser.Source = uri;
        }

        private void ShowNote(object sender, RoutedEventArgs e)
        {
            _BrowerVM.ToggleNoteVisibility();
        }

        private void AddNote_Click(object sender, RoutedEventArgs e)
        {
            _focusNotes = true;
        }

        private void Scale(double scale)
        {
            webBrowser.ZoomFactor = scale;
        }

        /// <summary>
        /// Invoking an empty action at Background priority blocks until the dispatcher has
        /// processed the pending work of higher priority, such as input, layout and navigation
        /// events.
        /// </summary>
        private static void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }

        bool _isPrinting = false;
        internal void Print()
        {

            try
            {
                // The script's result is not awaited. Only exceptions thrown while starting the
                // call reach the catch, where they are ignored.
                webBrowser.CoreWebView2.ExecuteScriptAsync("window.print();");
            }
            catch (Exception ex)
            {
                var e = ex.Message;
            }
        }

        /// <summary>
        /// Prints the pages one at a time, in list order. For each page it sets _isPrinting,
        /// navigates, then pumps the dispatcher until NavigationCompleted prints the page and
        /// clears the flag. An empty list prints nothing, and a string that is not a valid URI
        /// throws from new Uri.
        /// </summary>
        internal void PrintAll(List<string> pages)
        {
            foreach (string s in pages)
            {
                _isPrinting = true;
                Uri pageUri = new Uri(s);
                // The page already shown is reloaded so that a navigation still completes and
                // prints it.
                if (pageUri.Equals(webBrowser.Source))
                    webBrowser.Reload();
                else
                    webBrowser.Source = pageUri;
                while(_isPrinting)
                    DoEvents();

            }
            _isPrinting = false;
        }

        private bool CheckForLocalFile(string path)
        {
            int ipos = path.IndexOf("file:///");
            if (ipos != 0) return false;
            path = path.Substring(ipos + 8);
            path = path.Replace("%20", " ");
            ipos = path.IndexOf(".htm#");
            if (ipos > 0)
                path = path.Substring(0, ipos + 4);
            if (File.Exists(path))
                return true;
            return false;
        }

        private void ShowHelpTopicLocal(string file)
        {
            try
            {
                string topic = string.Empty;
                // The topic is the URI from the first "pro-app" onward. If that text is missing,
                // Substring(-1) throws, the empty catch swallows it, and nothing is launched.
                int ipos = file.IndexOf("pro-app");
                file = file.Substring(ipos);
                topic += file;

                using Process process = new Process();
                process.StartInfo.UseShellExecute = false;
                var ci = CultureInfo.CurrentUICulture;
                // The helper executable is expected in the same folder as the entry assembly.
                var dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var exe = Path.Combine(dir, "ArcGISHelp.exe");
                process.StartInfo.FileName = exe;
                process.StartInfo.ArgumentList.Add(topic);
                process.Start();
            }
            catch
            {
            }
        }

        private void ScaleUI_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This skips the event caused by CheckScale, then clears the flag so the next change
            // made by the user is applied.
            if (_updatedFromWithin)
            {
                _updatedFromWithin = false;
                return;
            }
            Slider slider = sender as Slider;
            try
            {
                // A slider value of 150 gives a ZoomFactor of 1.5. The ZoomFactorChanged event
                // then calls CheckScale, which finds the slider already at 150 and sets no flag.
                var zoomfactor = slider.Value / 100;
                Scale(zoomfactor);
                if (ScaleText != null)
                    ScaleText.Text = slider.Value.ToString() + "%";
            }
            catch { }
        }

        private void notesTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape in the notes box hides the note and is marked handled, so it does not reach
            // other handlers.
            if (e.Key == Key.Escape)
            {
                BrowserViewModel.Current.HideNote();
                e.Handled = true;
                return;
            }
        }
    }
}
