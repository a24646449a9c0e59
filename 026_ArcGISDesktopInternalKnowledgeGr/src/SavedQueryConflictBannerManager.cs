/*
 * Backs a conflict banner for saved queries. It exposes a message, a visibility flag and two
 * commands that forward to the owning helper and hide the banner afterward. Save-as hides the
 * banner only when the helper reports success, while refresh hides it once the refresh completes.
 * Disposal runs once and clears an internal hook flag.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class SavedQueryConflictBannerManager : PropertyChangedBase, IDisposable
    {
        private ISavedQuerySelectorManagerHelper _parent;

        private bool _disposed;

        public SavedQueryConflictBannerManager(ISavedQuerySelectorManagerHelper parent)
        {
            _parent = parent;
        }

        public void Dispose()
        {
            Dispose(true);
            
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by _disposed, so repeated calls do nothing. The managed cleanup runs only when
        /// this is called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ConnectEvents(false);
                }

                _disposed = true;
            }
        }

        private ICommand _saveQueryAsCmd;
        public ICommand SaveQueryAsCmd
        {
            get
            {
                return _saveQueryAsCmd ?? (_saveQueryAsCmd = new RelayCommand(async () =>
                {
                    // A false result from the helper leaves the banner shown.
                    if (await _parent.DoSaveQueryAsCommand())
                    {
                        Visible = false;
                    }
                }, true));
            }
        }

        private ICommand _refreshCmd;
        public ICommand RefreshCmd
        {
            get
            {
                return _refreshCmd ?? (_refreshCmd = new RelayCommand(async () =>
                {
                    // Unlike save-as, no result is checked here: the banner is hidden after any
                    // refresh that completes.
                    await _parent.DoRefreshCommand();
                    Visible = false;
                }, true));
            }
        }

        /// <summary>
        /// Defaults to the conflict text from the resources, and the Message setter can replace it.
        /// </summary>
        private string _message = Resources.SavedQueryConflictMessage;

        private bool _hookedEvents = false;

        /// <summary>
        /// Only flips _hookedEvents. A repeated request in the same direction returns early, so
        /// connecting twice or disconnecting twice changes nothing.
        /// </summary>
        private void ConnectEvents(bool connect)
        {
            if (connect)
            {
                if (_hookedEvents)
                    return;
                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                    return;
                _hookedEvents = false;
            }
        }

        private bool _visible;
        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value, () => Visible);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value, () => Message);
        }
    }
}
