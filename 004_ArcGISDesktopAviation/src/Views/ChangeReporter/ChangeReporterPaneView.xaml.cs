/*
 * Code-behind that moves string items between two list boxes by drag and drop, keeping the view
 * model's ConfigGrouping and SelectedHierarchy collections in step. A move adds the item to the
 * target collection and then removes it from the source collection. Once each map control loads,
 * its view is handed to the view model's MapControls. The expander's collapsed and expanded
 * handlers shrink the maps row or give it room.
 */
using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Aviation.Views.ChangeReporter
{
    /// <summary>
    /// Interaction logic for ChangeReporterPaneView.xaml
    /// </summary>
    public partial class ChangeReporterPaneView : UserControl
    {
        public ChangeReporterPaneView()
        {
            InitializeComponent();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            
            var ff = FrameworkApplication.Panes.ActivePane;

        }

        /// <summary>
        /// Dragging starts only while the left button is held and an item is selected. The selected
        /// item itself is the payload, which the drop handlers read back in string format.
        /// </summary>
        private void HierarchyOptions_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox != null && e.LeftButton == MouseButtonState.Pressed)
            {
                if (listBox.SelectedItem != null)
                {
                    DragDrop.DoDragDrop(listBox, listBox.SelectedItem, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// When an item is dropped on the options list, it returns to ConfigGrouping. The drop is
        /// ignored if ConfigGrouping already has the item, or if the item is "Source". For example,
        /// dropping "Source" here leaves it in SelectedHierarchy.
        /// </summary>
        private void HierarchyOptions_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBox)
            {
                String item = (string)e.Data.GetData(DataFormats.StringFormat);

                if (e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    ChangeReporterPaneViewModel crp = this.DataContext as ChangeReporterPaneViewModel;
                    if (crp != null)
                    {
                        if (crp.ConfigGrouping.Contains(item))
                            return;

                        if (item == "Source")
                            return;

                        crp.ConfigGrouping.Add(item);
                        crp.SelectedHierarchy.Remove(item);
                    }
                }
            }

        }

        private void SelectedHierarchy_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox != null && e.LeftButton == MouseButtonState.Pressed)
            {
                if (listBox.SelectedItem != null)
                {
                    DragDrop.DoDragDrop(listBox, listBox.SelectedItem, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// This is the mirror of the options drop. The item is added to SelectedHierarchy unless it
        /// is already there, and then removed from ConfigGrouping. No item is exempt on this side.
        /// </summary>
        private void SelectedHierarchy_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBox)
            {
                String item = (string)e.Data.GetData(DataFormats.StringFormat);

                if (e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    ChangeReporterPaneViewModel crp = this.DataContext as ChangeReporterPaneViewModel;
                    if (crp != null)
                    {
                        if (crp.SelectedHierarchy.Contains(item))
                            return;

                        crp.SelectedHierarchy.Add(item);
                        crp.ConfigGrouping.Remove(item);
                    }
                }
            }
        }

        private void SelectedHierarchy_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// The effect is set to None when the payload holds no string, so the cursor shows the drop
        /// is refused. Otherwise the default effect stays.
        /// </summary>
        private void SelectedHierarchy_DragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(string)))
            {
                e.Effects = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// Clearing the selection when the pointer leaves means a later button-down move over the
        /// list will not start a drag with a stale item.
        /// </summary>
        private void HierarchyOptions_MouseLeave(object sender, MouseEventArgs e)
        {
            ListBox t = sender as ListBox;

            t.SelectedItem = null;
        }

        private void SelectedHierarchy_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private bool mapsExpanderOpen = false;

        private bool _isBringingIntoView;

        /// <summary>
        /// The loaded map view is registered as the left view with the view model. Nothing is
        /// registered if the DataContext is not a ChangeReporterPaneViewModel.
        /// </summary>
        private void LeftMapControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ChangeReporterPaneViewModel;
            if (viewModel != null)
            {
                viewModel.MapControls.SetLeftMapView(LeftMapControl.GetMapControlView());
            }

        }

        private void RightMapControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ChangeReporterPaneViewModel;
            if (viewModel != null)
            {
                viewModel.MapControls.SetRightMapView(RightMapControl.GetMapControlView());
            }

        }

        /// <summary>
        /// A height of 0 hides both maps. The row is pinned at 30, so only that strip stays
        /// visible.
        /// </summary>
        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            LeftMapControl.Height = 0;
            RightMapControl.Height = 0;
            MapsRow.MinHeight = 30;
            MapsRow.Height = new GridLength(30);
            mapsExpanderOpen = false;
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            // The star height lets the row take the remaining space. NaN resets each map's Height
            // to auto, so the map fills the row again.
            MapsRow.Height = new GridLength(1, GridUnitType.Star);
            LeftMapControl.Height = double.NaN;
            RightMapControl.Height = double.NaN;
            // The row's minimum is half the height of crpv, so if crpv is 800 tall the maps row
            // keeps at least 400.
            MapsRow.MinHeight = crpv.ActualHeight / 2.0;
            mapsExpanderOpen = true;
        }
    }
}
