/*
 * Code-behind for a pane view that restores and saves two layout choices in the application
 * settings: the main splitter's orientation and percentage, and the width ratio of the histogram
 * grid's bar column. The constructor seeds the splitter from the saved percentage and subscribes
 * to project closing once, and the Loaded handler applies orientation and percentage a single
 * time. The unload and project-closed handlers save the splitter state. The bar ratio is saved
 * after a grid splitter drag ends or its visibility changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for SearchAndFilterPaneView.xaml
    /// </summary>
    internal partial class SearchAndFilterPaneView : UserControl
    {
        Grid _histoGrid = null;

        /// <summary>
        /// Guards ConnectEvents so that a repeated subscribe or unsubscribe does nothing.
        /// </summary>
        private bool _hookedEvents = false;

        public SearchAndFilterPaneView()
        {
            InitializeComponent();

            // Gives targets 0 and 2 weights of ten times the saved fraction and its complement, so
            // 0.3 gives 3.0 and 7.0.
            this.TheSplitter.SetTargetComponents(0, 2,
                10.0 * Settings.Default.SAFPane_splitterPercentage, 10.0 * (1.0 - Settings.Default.SAFPane_splitterPercentage), false);

            this.Loaded += new RoutedEventHandler(SearchAndFilterPaneView_Loaded);

            ConnectEvents(true);
        }

        private void SearchAndFilterPaneView_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching on first load means a later reload of the control does not reapply the
            // saved layout over the current one.
            this.Loaded -= new RoutedEventHandler(SearchAndFilterPaneView_Loaded);

            this.TheSplitter.UseHorizontally = Settings.Default.SAFPane_splitterHorizontal;

            double splitterPercentage = Settings.Default.SAFPane_splitterPercentage;
            // A saved percentage of exactly zero is replaced by 0.01 before it is applied.
            if (0.0 == splitterPercentage)
            {
                splitterPercentage = 0.01;
            }

            this.TheSplitter.SplitterPercentage = splitterPercentage;
            // Current and last percentages start equal, both taken from the same saved value.
            this.TheSplitter.LastSplitterPercentage = splitterPercentage;

            this.TheSplitter.OrientationSetup(true);
            this.TheSplitter.DoRightExpand();
        }

        ~SearchAndFilterPaneView()
        {
            // The finalizer unsubscribes only if the constructor's subscription is still recorded.
            ConnectEvents(false);
        }

        private void SearchAndFilterPaneView_Unloaded(object sender, RoutedEventArgs e)
        {
            saveSettings();
        }

        void OnProjectClosed(ProjectEventArgs obj)
        {
            saveSettings();
        }

        void saveSettings()
        {
            Settings.Default.SAFPane_splitterHorizontal = this.TheSplitter.UseHorizontally;
            Settings.Default.SAFPane_splitterPercentage = this.TheSplitter.SplitterPercentage;
            Settings.Default.Save();
        }

        private void ConnectEvents(bool connect)
        {
            if (connect)
            {
                if (_hookedEvents)
                {
                    return;
                }

                ProjectClosedEvent.Subscribe(OnProjectClosed);

                _hookedEvents = true;
            }
            else
            {
                if (false == _hookedEvents)
                {
                    return;
                }

                ProjectClosedEvent.Unsubscribe(OnProjectClosed);

                _hookedEvents = false;
            }
        }

        private void HistoGrid_Loaded(object sender, RoutedEventArgs e)
        {
            UIElement theEvent = sender as UIElement;
            if (null != theEvent)
            {
                // Column 0 gets the star width 1 minus the saved ratio and column 2 gets the
                // ratio, so 0.25 gives 0.75* and 0.25*.
                this._histoGrid = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<Grid>(theEvent, "HistoGrid", true, true);
                if (null != this._histoGrid)
                {
                    this._histoGrid.ColumnDefinitions[0].Width = new GridLength(1.0 - Settings.Default.SAFP_BarsWidthRatio, GridUnitType.Star);
                    this._histoGrid.ColumnDefinitions[2].Width = new GridLength(Settings.Default.SAFP_BarsWidthRatio, GridUnitType.Star);
                }
            }
        }

        private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (null != this._histoGrid)
            {
                // The ratio is the bar column's share of the grid, so 100 of 400 pixels stores
                // 0.25, which the histogram Loaded handler turns back into star widths.
                Settings.Default.SAFP_BarsWidthRatio = this._histoGrid.ColumnDefinitions[2].ActualWidth / this._histoGrid.ActualWidth;
                Settings.Default.Save();
            }
        }

        private void GridSplitter_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (null != this._histoGrid)
            {
                // Uses the same ratio computation as the drag handler, so a visibility change also
                // stores the current share.
                Settings.Default.SAFP_BarsWidthRatio = this._histoGrid.ColumnDefinitions[2].ActualWidth / this._histoGrid.ActualWidth;
                Settings.Default.Save();
            }
        }
    }
}
