/*
 * Supplies the custom panel of a browse dialog used to export a chart, and holds the width and
 * height that panel edits. The dialog reads CustomContent, which lazily builds a view bound to
 * this object. The remaining interface members either do nothing, always enable the action button,
 * or return import parameters fixed at construction.
 */
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Charts.Views;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Charts.ViewModels
{
    internal class ExportChartDialogViewModel : ViewModelBase, ICustomBrowseDialog
    {
        private double _chartWidth;
        private double _chartHeight;
        private FrameworkElement _control;

        #region Private Methods

        /// <summary>
        /// The view is built on first request and reused afterwards, so every read of CustomContent
        /// returns the same element, with this object as its data context.
        /// </summary>
        private FrameworkElement GetControl()
        {
            // Create the control once we need it.
            if (_control == null)
            {
                _control = new ExportChartDialogView();
                _control.DataContext = this;
                _control.Loaded += Control_Loaded;
            }
            return _control;
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so the width notification is raised only on the first
            // load.
            _control.Loaded -= Control_Loaded;
            // When the control is loaded the first time, let the data binding
            // pick up the chart width
            NotifyPropertyChanged(nameof(ChartWidth));
        }

        /// <summary>
        /// Created once from the defaults and returned unchanged by the ImportParameters property.
        /// </summary>
        ImportParameters _parameters = ImportParameters.Default();

        #endregion Private Methods

        #region Public Methods

        public ExportChartDialogViewModel()
        {
        }

        #endregion Public Methods

        public double ChartWidth
        {
            get { return _chartWidth; }
            set { SetProperty(ref _chartWidth, value, () => ChartWidth); }
        }
        public double ChartHeight
        {
            get { return _chartHeight; }
            set { SetProperty(ref _chartHeight, value, () => ChartHeight); }
        }

        #region ICustomBrowseDialog implementation

        FrameworkElement ICustomBrowseDialog.CustomContent
        {
            get { return GetControl(); }
        }

        void ICustomBrowseDialog.OnSelectionChanged(IEnumerable<ArcGIS.Desktop.Core.Item> selectedItems)
        {
        }

        void ICustomBrowseDialog.OnFilterChanged(BrowseProjectFilter filter)
        {
        }

        bool ICustomBrowseDialog.IsActionButtonEnabled(string[] selectedPaths)
        {
            return true;
        }

        ImportParameters ICustomBrowseDialog.ImportParameters
        {
            get
            {
                return _parameters;
            }
        }

        void ICustomBrowseDialog.OnNavigationComplete()
        {
        }
        #endregion
    }
}
