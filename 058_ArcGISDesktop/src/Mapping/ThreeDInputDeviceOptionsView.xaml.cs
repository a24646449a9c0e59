/*
 * Code-behind for a 3D input device options view that outlines rectangles on a device picture to
 * match the buttons of the selected mapping entry. It also keeps that picture in step with
 * scrolling, and ties a command picker and a dropdown combo to edits in the button-mapping grid.
 * Selection changes in the grid and in the mouse-type combo both go through FlashEntry, which
 * turns a button ID into rectangle names and strokes or clears them. The view model comes from
 * DataContext on Loaded. The _forcetoOpenDropDown flag is shared between Button_Click and the
 * combo's Loaded handler.
 */
using QuaneniaSoftware.Windows.Controls.Bars;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.M3D;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataGridBehavior = ArcGIS.Desktop.Internal.Mapping.DesignView.DataGridBehavior;

namespace ArcGIS.Desktop.Mapping {
    internal partial class ThreeDInputDeviceOptionsView {
        private ThreeDInputDeviceOptionsViewModel _vm;
        private SolidColorBrush _colorBrush;

        public ThreeDInputDeviceOptionsView() {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.ThreeDInputDeviceOptionsView_Loaded);
            // Highlight brush looked up from application resources; if the lookup yields null,
            // highlighting sets the stroke to null just as clearing does.
            this._colorBrush = System.Windows.Application.Current.Resources["Esri_Blue"] as SolidColorBrush;
        }

        /// <summary>
        /// Handlers that read _vm depend on this having run with a
        /// ThreeDInputDeviceOptionsViewModel as DataContext.
        /// </summary>
        private void ThreeDInputDeviceOptionsView_Loaded(object sender, RoutedEventArgs e) => this._vm = this.DataContext as ThreeDInputDeviceOptionsViewModel;

        /// <summary>
        /// With stop true the stroke becomes null, removing the outline; names that don't resolve
        /// to a Rectangle are skipped silently.
        /// </summary>
        private void HighlightButton(string name, bool stop = false) {
            System.Windows.Shapes.Rectangle rectangle = this.FindName(name) as System.Windows.Shapes.Rectangle;
            if (rectangle == null)
                return;
            SolidColorBrush colorBrush = (SolidColorBrush)null;
            if (!stop)
                colorBrush = this._colorBrush;
            rectangle.Stroke = (Brush)colorBrush;
        }

        /// <summary>
        /// The outline of the deselected entry is cleared before the newly selected one is drawn;
        /// only the first item of each list is used.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (e.RemovedItems.Count > 0)
                this.FlashEntry(e.RemovedItems[0] as Entry, true);
            if (e.AddedItems.Count <= 0)
                return;
            this.FlashEntry(e.AddedItems[0] as Entry);
        }

        /// <summary>
        /// On a mouse-type change, every mapped button of the previous device is cleared, passing
        /// the removed type so the old layout's rectangles are targeted instead of those of the
        /// view model's current type.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (e.RemovedItems.Count <= 0 || !(e.RemovedItems[0] is KeyValuePair<MouseType, string>))
                return;
            KeyValuePair<MouseType, string> removedItem = (KeyValuePair<MouseType, string>)e.RemovedItems[0];
            MouseType removedMouseType = removedItem.Key;
            DevType deviceType = this._vm.GetDeviceType(removedMouseType);
            if (!MappingModule.Current.DeviceManager.Devices.Keys.Contains(deviceType))
                return;
            // ToList copies the map before it is walked.
            foreach (KeyValuePair<ButtonID, Entry> keyValuePair in MappingModule.Current.DeviceManager.Devices[deviceType].ButMap.ToList<KeyValuePair<ButtonID, Entry>>())
                this.FlashEntry(keyValuePair.Value, true, removedMouseType);
        }

        private void FlashEntry(Entry entry, bool stop = false, MouseType mouseType = MouseType.Unknown) {
            if (entry == null)
                return;
            ButtonID bid = entry.BID;
            // For example, a button ID whose text is "LS_A" gives the parts "LS" and "A"; with
            // SoftMouse these become "LShift_2" and "A_2".
            string[] idParts = bid.ToString().Split('_');
            if (mouseType == MouseType.Unknown)
                mouseType = this._vm.MouseType;

            // Index picks which device layout's rectangles are named: 0 by default, 1 for the
            // Stealth types, 2 for SoftMouse.
            int index = 0;
            if (mouseType == MouseType.StealthS1 ||
                mouseType == MouseType.StealthS2 ||
                mouseType == MouseType.StealthS3 ||
                mouseType == MouseType.StealthS4) {
                index = 1;
            }
            else if (mouseType == MouseType.SoftMouse) {
                index = 2;
            }


            foreach (string part in idParts) {
                string name = part;
                if (part == "LS")
                    name = "LShift";
                else if (part == "RS")
                    name = "RShift";
                string rectangleName = name + "_" + index.ToString();
                this.HighlightButton(rectangleName, stop);
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e) {
            if (this.imageTransform == null || this.scrollViewer == null)
                return;
            // Moving the transform by the vertical offset keeps the picture at the same place in
            // view while the grid scrolls.
            this.imageTransform.Y = this.scrollViewer.VerticalOffset;
            this.EnsureUserVisible((System.Windows.FrameworkElement)this.imageGrid, this.scrollViewer);
        }

        /// <summary>
        /// If the element's bottom-left corner lies outside the container, it is lifted by the
        /// overflow, but not past zero: bottom 500 against clip bottom 400 lowers Y by 100, and a
        /// negative result is set to 0.
        /// </summary>
        private void EnsureUserVisible(FrameworkElement element, FrameworkElement container) {
            Rect rect = element.TransformToAncestor((System.Windows.Media.Visual)container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect clip = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            if (clip.Contains(rect.BottomLeft))
                return;
            this.imageTransform.Y -= rect.Bottom - clip.Bottom;
            if (this.imageTransform.Y >= 0.0)
                return;
            this.imageTransform.Y = 0.0;
        }

        /// <summary>
        /// Grid scrolling is turned off while the dropdown is open.
        /// </summary>
        private void _mbFnOptsCbo_DropDownOpened(object sender, EventArgs e) => this.buttonMappingDataGrid?.SetValue(DataGridBehavior.AllowScrollProperty, (object)false);

        private void _mbFnOptsCbo_DropDownClosed(object sender, EventArgs e) {
            this.buttonMappingDataGrid?.SetValue(DataGridBehavior.AllowScrollProperty, (object)true);
            // The commit is queued on the dispatcher so it runs after the combo has finished
            // closing.
            this.Dispatcher.BeginInvoke(new Action(() => this.buttonMappingDataGrid?.CommitEdit(DataGridEditingUnit.Cell, true)));
        }

        /// <summary>
        /// After an accepted pick the chosen command goes to the view model, then a deferred begin
        /// and commit pushes it into the grid cell.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            CommandPicker commandPicker = new CommandPicker(true, true);
            bool? nullable = (bool?)commandPicker.ShowDialog();
            if (nullable.HasValue && nullable.Value) {
                ICustomizeItem selectedCommand = commandPicker.SelectedCommand;
                if (selectedCommand != null && this._vm != null) {
                    this._vm.SelectedCommand = new CustomizeCommand(selectedCommand);
                    this.Dispatcher.BeginInvoke(new Action(() => {
                        this.buttonMappingDataGrid?.BeginEdit();
                        this.buttonMappingDataGrid?.CommitEdit(DataGridEditingUnit.Cell, true);
                    }));
                }
            }
            // Cleared so the next combo Loaded does not open its popup.
            this._forcetoOpenDropDown = false;
        }

        private bool _forcetoOpenDropDown = true;

        /// <summary>
        /// Opens the popup on load unless Button_Click just cleared the flag, then sets it back so
        /// only one load is skipped.
        /// </summary>
        private void _mbFnOptsCbo_Loaded(object sender, RoutedEventArgs e) {
            if (!(sender is BarComboBox barComboBox))
                return;
            if (this._forcetoOpenDropDown)
                barComboBox.IsPopupOpen = true;
            this._forcetoOpenDropDown = true;
        }
    }
}
