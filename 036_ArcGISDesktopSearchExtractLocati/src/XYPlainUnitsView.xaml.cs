/*
 * Window code-behind that restores its last saved size once the native window exists and saves the
 * size to application settings when the window closes. Combo box selection changes are passed to
 * the data context when it implements IItemSelectionBatch, inside a start/finish batch.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal partial class XYPlainUnitsView : MetroWindow
    {
        public XYPlainUnitsView()
        {
            InitializeComponent();
        }

        #region Events

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            var width = Properties.Settings.Default.LXT_XYPlainUnits_Width;
            // A stored value of zero or less keeps the size from markup; a stored 640 replaces it.
            Width = width > 0 ? width : Width;
            var height = Properties.Settings.Default.LXT_XYPlainUnits_Height;
            Height = height > 0 ? height : Height;
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // Save size so next time it opens with the same dimensions
            Properties.Settings.Default.LXT_XYPlainUnits_Width = Width;
            Properties.Settings.Default.LXT_XYPlainUnits_Height = Height;
            Properties.Settings.Default.Save();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is FrameworkElement se)
                if (se.DataContext is IItemSelectionBatch isb)
                {
                    // Added items are marked selected before removed items are cleared, all inside
                    // one batch; a sender or data context of any other type is ignored.
                    isb.SelectionBatchStart();
                    isb.SetItemsSelection(e.AddedItems, true);
                    isb.SetItemsSelection(e.RemovedItems, false);
                    isb.SelectionBatchFinish();
                }
        }
        #endregion Events

    }
}
