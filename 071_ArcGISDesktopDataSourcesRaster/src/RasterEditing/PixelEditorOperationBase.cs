using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    /// <summary>
    /// Implements base class for all the pixel editor operations.
    /// 
    /// It implements property notification support and some common methods implemented
    /// by all pixel editor operations.
    /// </summary>
    /// <seealso cref="ArcGIS.Desktop.Framework.Contracts.Operation" />
    internal abstract class PixelEditorOperationBase : Operation, INotifyPropertyChanged
    {
        protected bool _disposed;
        /// <summary>
        /// Weak, so operations held for undo do not keep a session alive. Every method treats a
        /// collected session as nothing to do.
        /// </summary>
        protected WeakReference<PixelEditorSession> _session;

        public event PropertyChangedEventHandler PropertyChanged;

        protected PixelEditorOperationBase(PixelEditorSession session)
        {
            // -1 marks an operation not yet executed. Succeeded needs an ID of 0 or above.
            ID = -1;
            _session = new WeakReference<PixelEditorSession>(session);
        }

        /// <summary>
        /// Gets a value indicating whether operation is executed successfully in the underlying <see cref="PixelEditor" />.
        /// </summary>
        /// <value>
        /// <c>true</c> if this operation succeeded; otherwise, <c>false</c>.
        /// </value>
		public bool Succeeded => ID >= 0;

        #region Operation

        protected override Task UndoAsync()
        {
            return UndoRedoAsync(true);
        }

        protected override Task RedoAsync()
        {
            return UndoRedoAsync(false);
        }

        protected virtual Task<bool> UndoRedoAsync(bool undo)
        {
            PixelEditorSession session = GetSession();
            if (session == null)
                return Task.FromResult(false);

            return undo ? session.UndoOperationAsync(this) : session.RedoOperationAsync(this);
        }

        protected PixelEditorSession GetSession()
        {
            PixelEditorSession session;
            _session.TryGetTarget(out session);
            return session;
        }

        public override string Category => PixelEditor.c_OperationsCategory;

        public override void Dispose()
        {
            // base.Dispose runs on every call. Only removal from the session is limited to the
            // first call.
            base.Dispose();

            if (_disposed)
                return;

            // Set before the session check, so if the session is already collected the removal is
            // never tried again.
            _disposed = true;
            PixelEditorSession session = GetSession();

            if (session == null)
                return;

            // Not awaited, so Dispose returns before the session has removed the operation.
            Util.NonAwaitCall(() => session.RemoveOperationAsync(this));
        }

        #endregion

        #region INotifyPropertyChanged

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
