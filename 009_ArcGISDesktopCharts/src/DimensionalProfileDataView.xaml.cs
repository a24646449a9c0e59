/*
 * Code-behind for a profile data view: any data grid cell enters edit mode when focused, and the
 * time-interval popup gives its editor keyboard focus on opening, closes on Enter, then returns
 * focus to its placement target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    partial class DimensionalProfileDataView
    {
        public DimensionalProfileDataView()
        {
            InitializeComponent();
        }

        private void DataGridCell_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is DataGridCell cell)
            {
                cell.IsEditing = true;
            }
        }

        /// <summary>
        /// Expects the popup content to be a Border wrapping a Grid whose first child is the
        /// editor; any other layout is ignored.
        /// </summary>
        private void TimeIntervalPopup_Opened(object sender, EventArgs e)
        {
            if (sender is not Popup popup) return;

            if (popup.Child is not Border popupBorder) return;

            if (popupBorder.Child is not Grid popupGrid) return;

            ((popupGrid.Children[0] as QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox) as UIElement).Focus();
        }

        private void TimeIntervalPopup_Closed(object sender, EventArgs e)
        {
            if (sender is not Popup popup) return;

            popup.PlacementTarget.Focus();
        }

        /// <summary>
        /// Setting IsOpen to false raises Closed, which restores focus to the placement target.
        /// </summary>
        private void TimeIntervalPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (sender is not Popup popup) return;

                popup.IsOpen = false;
            }
        }
    }
}
