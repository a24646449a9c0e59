/*
 * Tears down the dimensional profile chart view model on managed disposal. It unsubscribes from
 * the chart metadata, pane-closed and map member property events. It detaches the
 * collection-changed handlers before clearing the location collection and both series collections,
 * then disconnects each relay command. After that it removes the sketch tools and disposes the
 * catalog cursor, and finally clears the initialized flag before handing over to the base class.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;
using System;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        #region IDisposable Pattern

        public override void Dispose(bool garbageCollector)
        {
            // An uninitialized view model never subscribed or built its commands, so there is
            // nothing to tear down. The disposed flag stops a second pass, and a call from the
            // finalizer does nothing.
            if (Disposed || !ViewModelInitialized || !garbageCollector) return;

            // These three unsubscriptions release the handlers held by the framework events, so
            // later chart, pane or map notifications no longer reach this instance.
            ChartMetaDataChangedEvent.Unsubscribe(OnChartMetaDataChanged);
            ChartPaneClosedEvent.Unsubscribe(OnPaneClosed);
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
            // Detaching the handler before clearing means the removals made by
            // ClearLocationCollection do not run OnLocationCollectionChanged.
            LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
            ClearLocationCollection();
            // The same detach-then-clear order holds for both series collections, each paired with
            // its own handler.
            SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;
            ClearSeriesCollection();
            SeriesCollection1.CollectionChanged -= OnSeriesCollectionChanged1;
            ClearSeriesCollection1();

            (DeleteLocationCommand as RelayCommand).Disconnect();
            (MoveUpLocationCommand as RelayCommand).Disconnect();
            (MoveDownLocationCommand as RelayCommand).Disconnect();
            (ResetLocationCommand as RelayCommand).Disconnect();
            (TimeIntervalPopupCommand as RelayCommand).Disconnect();
            (TimeIntervalPopupClosedCommand as RelayCommand).Disconnect();
            (ResetTimeIntervalCommand as RelayCommand).Disconnect();
            (LocationSizeChangedCommand as RelayCommand).Disconnect();
            (LocationDragDropCmd as RelayCommand).Disconnect();
            (LocationSelectionChangedCommand as RelayCommand).Disconnect();
            (SelectAllLocationsCommand as RelayCommand).Disconnect();
            (SymbolClickedCommand as RelayCommand).Disconnect();
            (SymbolSelectionCommand as RelayCommand).Disconnect();
            (SymbolPickerPopupClosed as RelayCommand).Disconnect();

            (AddSeriesCommand as RelayCommand).Disconnect();
            (DeleteSeriesCommand as RelayCommand).Disconnect();
            (MoveUpSeriesCommand as RelayCommand).Disconnect();
            (MoveDownSeriesCommand as RelayCommand).Disconnect();
            (ResetSeriesCommand as RelayCommand).Disconnect();
            (SeriesSizeChangedCommand as RelayCommand).Disconnect();
            (SeriesDragDropCmd as RelayCommand).Disconnect();
            (ColorClickedCommand as RelayCommand).Disconnect();
            (TrendSymbolImageClickedCmd as RelayCommand).Disconnect();
            (CopyTableCommand as RelayCommand).Disconnect();

            (AddSeriesCommand1 as RelayCommand).Disconnect();
            (DeleteSeriesCommand1 as RelayCommand).Disconnect();
            (MoveUpSeriesCommand1 as RelayCommand).Disconnect();
            (MoveDownSeriesCommand1 as RelayCommand).Disconnect();
            (ResetSeriesCommand1 as RelayCommand).Disconnect();
            (SeriesWidth1ChangedCommand as RelayCommand).Disconnect();
            (SeriesDragDropCmd1 as RelayCommand).Disconnect();
            (SeriesSelectionChangedCommand1 as RelayCommand).Disconnect();
            (ColorClickedCommand1 as RelayCommand).Disconnect();

            (ChangeDetectionCommand as RelayCommand).Disconnect();
            // Sketch tool teardown comes after the commands are disconnected.
            UninitializeSketchTools();

            // The null check skips disposal when no catalog cursor is held.
            if (_catalogCursor is not null)
                _catalogCursor.Dispose();

            // Once this flag is false, any later call returns at the guard above.
            ViewModelInitialized = false;
            // Base disposal is reached only on the managed path, because the finalizer path has
            // already returned at the guard.
            base.Dispose(garbageCollector);
        }
        #endregion
    }
}
