/*
 * Keeps this window's position and the width of its first grid column in application settings, and
 * lets the view model veto closing. The placement is restored when the native window handle exists
 * and is saved on every Closing pass. The first Closing pass is cancelled while the view model is
 * asked; if it agrees, the flag is set and Close runs again, and that pass goes through. Closed
 * then tells the view model that the window is gone.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal partial class EditCustomAttributesView
    {
        protected override string HelpContextID { get; } = "120001693";

        /// <summary>
        /// Set only after the view model has agreed to close, so the queued second Close skips the
        /// prompt instead of asking again.
        /// </summary>
        private bool _closeConfirmed;

        public EditCustomAttributesView()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            IntPtr handle = new WindowInteropHelper(this).Handle;
            Utils.SetPlacementNoOverlaps(handle, Properties.Settings.Default.LXT_CustomAttributes_Placement,
                                         "EditCustomAttributesView");

            int width = Properties.Settings.Default.LXT_CustomAttributes_Col1_Width;
            // A saved width is used only if it leaves at least 60 units on each side. For a
            // 400-wide window, 200 is applied but 350 is not, because 350 > 340, so the column
            // keeps its XAML width.
            if (60 <= width && width <= this.Width - 60)
                firstCol.Width = new GridLength(width);
        }

        private async void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            Properties.Settings.Default.LXT_CustomAttributes_Placement = WindowPlacement.GetPlacement(handle);
            Properties.Settings.Default.LXT_CustomAttributes_Col1_Width = (int)(firstCol.Width.Value);

            Properties.Settings.Default.Save();

            var dataContext = this.DataContext as IWindowVM;
            if (dataContext == null || _closeConfirmed)
                return;

            // The close must be cancelled before the await, because WPF reads e.Cancel as soon as
            // this async handler reaches its first await.
            e.Cancel = true;
            if (!await dataContext.CancelWindowClosingAsync())
            {
                _closeConfirmed = true;
                // Queues Close on the dispatcher so it runs after this handler returns, rather
                // than from inside the Closing event.
                Dispatcher.BeginInvoke(new Action(Close));
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            var dataContext = this.DataContext as IWindowVM;
            if (dataContext == null)
                return;

            dataContext.WindowClosed();
        }
    }
}
