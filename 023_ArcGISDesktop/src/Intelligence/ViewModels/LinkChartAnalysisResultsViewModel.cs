/*
 * Abstract base for view models that show the results of one link chart analysis; the chart URI
 * and analysis method are fixed at construction. Subclasses supply the collection view, result
 * handling and the three command handlers. The base creates a RelayCommand around each handler the
 * first time its property is read, and the command's can-execute always returns true. Disposal
 * runs at most once: an explicit Dispose calls the subclass ClearResults, then disconnects and
 * drops any commands created so far.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.yFiles;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal abstract class LinkChartAnalysisResultsViewModel : ViewModelBase, IDisposable
    {
        #region Private

        /// <summary>
        /// Backing field available to subclasses; the base class itself never reads or writes it.
        /// </summary>
        protected ICollectionView _collectionView;

        private RelayCommand _resultItemClickedCommand;
        private RelayCommand _zoomToResultItemContextMenuCommand;
        private RelayCommand _addToSelectionContextMenuCommand;

        /// <summary>
        /// Set by both disposal paths so any later Dispose call returns immediately.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Properties

        public abstract ICollectionView CollectionView { get; set; }

        public abstract bool HasResults { get; }

        #endregion

        #region Public

        internal abstract void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args);
        protected abstract void OnResultItemClickedCommand(object obj);
        protected abstract void OnZoomToResultItemContextMenuCommand(object obj);
        protected abstract void OnAddToSelectionContextMenuCommand(object obj);
        internal abstract void CopyResults();
        internal abstract void ClearResults();
        internal abstract void UpdateUi();

        public string LinkChartUri { get; }
        public LinkChartAnalysisMethod Method { get; }

        public virtual RelayCommand ResultItemClickedCommand
        {
            get
            {
                // Created once and cached, so every read returns the same instance; later reads do
                // not build new commands.
                return _resultItemClickedCommand ?? (_resultItemClickedCommand = new RelayCommand(
                  new Action<object>(OnResultItemClickedCommand), () => { return true; }, true, true));
            }
        }

        public virtual RelayCommand ZoomToResultItemContextMenuCommand
        {
            get
            {
                return _zoomToResultItemContextMenuCommand ?? (_zoomToResultItemContextMenuCommand = new RelayCommand(
                  new Action<object>(OnZoomToResultItemContextMenuCommand), () => { return true; }, true, true));
            }
        }

        public virtual RelayCommand AddToSelectionContextMenuCommand
        {
            get
            {
                return _addToSelectionContextMenuCommand ?? (_addToSelectionContextMenuCommand = new RelayCommand(
                  new Action<object>(OnAddToSelectionContextMenuCommand), () => { return true; }, true, true));
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Both values are get-only and set only here, so they stay fixed for the view model's
        /// lifetime.
        /// </summary>
        protected LinkChartAnalysisResultsViewModel(string linkChartUri, LinkChartAnalysisMethod method)
        {
            LinkChartUri = linkChartUri;
            Method = method;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~LinkChartAnalysisResultsViewModel()
        {
            Dispose(false);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // On the finalizer path only the flag is set; neither ClearResults nor any command
            // Disconnect runs.
            if (!disposing)
            {
                _disposed = true;
                return;
            }

            // Results are cleared only on an explicit Dispose, not from the finalizer.
            ClearResults();

            // Null-conditional calls skip commands whose getter was never read, so disposing
            // before any binding does nothing here.
            _resultItemClickedCommand?.Disconnect();
            _resultItemClickedCommand = null;

            _zoomToResultItemContextMenuCommand?.Disconnect();
            _zoomToResultItemContextMenuCommand = null;

            _addToSelectionContextMenuCommand?.Disconnect();
            _addToSelectionContextMenuCommand = null;

            // Set last, so if ClearResults or a Disconnect throws, the flag stays false and a
            // later Dispose runs the cleanup again.
            _disposed = true;
        }

        #endregion
    }
}
