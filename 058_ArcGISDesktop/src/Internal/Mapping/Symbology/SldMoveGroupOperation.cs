/*
 * Moves a named symbol level drawing group of a feature or group layer to a new position as an
 * undoable operation. DoAsync and RedoAsync send the group name and _newPosition to
 * MappingModule.SldMoveGroup, and UndoAsync sends _oldPosition. Each of them first checks
 * IsOperationValid and records the current operation type, and hands this instance over as the
 * callback object. The callback methods read that recorded type to refresh the layer's symbology
 * content provider on the UI thread. OnSldRefreshParent regenerates the groups shown for a parent
 * group layer.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    #region SldMoveGroupOperation class

    /// <summary>
    /// Operation to 'Move Group' for symbol level drawing (Basic and Advanced)...
    /// </summary>
    internal class SldMoveGroupOperation : Operation, ISldUIOperationCallback
    {
        /// <summary>
        /// _layer supplies the project ID, map URI and layer URI for every MappingModule call, and
        /// it is the key for finding the layer's symbology content; a null layer makes the
        /// operation invalid.
        /// </summary>
        private Layer _layer;
        private string _nameOfGroupToBeMoved = string.Empty;
        /// <summary>
        /// -1 marks a position as unset, and IsOperationValid rejects either position still being
        /// -1, so a constructor argument of -1 also disables the operation.
        /// </summary>
        private int _oldPosition = -1;
        private int _newPosition = -1;
        private string _viewModelRefreshID = string.Empty;
        /// <summary>
        /// Written at the start of DoAsync, RedoAsync and UndoAsync, before MappingModule is
        /// called; the callback methods read it to choose which position and redo flag to report.
        /// </summary>
        private OperationType _currentOperationType;
		/// <summary>
		/// Only compared with SldViewType.Advanced: Advanced sends true to SldMoveGroup, and any
		/// other value, Auto included, sends false.
		/// </summary>
		private SldViewType _sldViewType;

		/// <summary>
		/// Initializes a new instance of the <see cref="SldMoveGroupOperation"/> class.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="nameOfGroupToBeMoved">The name of the group to be moved.</param>
		/// <param name="oldPosition">The old position.</param>
		/// <param name="newPosition">The new position.</param>
		/// <param name="viewModelRefreshID">The view model refresh identifier.</param>
		public SldMoveGroupOperation(Layer layer, string nameOfGroupToBeMoved, int oldPosition, int newPosition, SldViewType sldViewType, string viewModelRefreshID)
        {
            // Arguments are stored as given with no checks; bad values show up later as CanRedo
            // and CanUndo returning false.
            _layer = layer;
            _nameOfGroupToBeMoved = nameOfGroupToBeMoved;
            _oldPosition = oldPosition;
            _newPosition = newPosition;
            _viewModelRefreshID = viewModelRefreshID;
			_sldViewType = sldViewType;
		}

        #region Overrides

        /// <summary>
        /// Category to use in the operations manager
        /// </summary>
        public override string Category
        {
            get { return OperationsRes.CategoryMapping; }
        }

        /// <summary>
        /// Overridden to provide more meaningful description of the operation
        /// </summary>
        public override string Name
        {
            get
            {
                // Formats the layer name into a resource string for the undo list; with no layer
                // the name is empty.
                if (_layer != null)
                    return string.Format(SymbolizerRes.ChangeDrawOrderSLD, _layer.Name);

                return string.Empty;
            }
        }

        /// <summary>
        /// The operation can redo
        /// </summary>
        public override bool CanRedo
        {
            get
            {
                // CanRedo and CanUndo share one check, so the operation is either reversible in
                // both directions or inert in both.
                return IsOperationValid();
            }
        }

        /// <summary>
        /// The operation can undo
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                return IsOperationValid();
            }
        }

        /// <summary>
        /// This operation changes the project contents.
        /// </summary>
        public override bool DirtiesProject
        {
            get
            {
                return true;
            }
        }

        #endregion Overrides

        #region Core

        /// <summary>
        /// Called on worker thread to do the core logic of the primary operation
        /// </summary>
        protected override Task DoAsync()
        {
            // An invalid operation returns an already completed task, requests no move and leaves
            // _currentOperationType as it was.
            if (!CanRedo) return Task.FromResult(0);

            _currentOperationType = OperationType.Do;
			return MappingModule.SldMoveGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, _nameOfGroupToBeMoved, _newPosition,
												_sldViewType == SldViewType.Advanced, _viewModelRefreshID, this, Progressor.None);
		}

        /// <summary>
        /// Called to redo the primary operation
        /// </summary>
        protected override Task RedoAsync()
        {
            if (!CanRedo) return Task.FromResult(0);

            _currentOperationType = OperationType.Redo;
			return MappingModule.SldMoveGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, _nameOfGroupToBeMoved, _newPosition,
												_sldViewType == SldViewType.Advanced, _viewModelRefreshID, this, Progressor.None);
		}

        /// <summary>
        /// Called on worker thread to do core logic of undo
        /// </summary>
        protected override Task UndoAsync()
        {
            if (!CanUndo) return Task.FromResult(0);

            _currentOperationType = OperationType.Undo;
			// For a move from position 1 to 3, Undo asks for the same group at position 1,
			// reversing the Do that asked for 3.
			return MappingModule.SldMoveGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, _nameOfGroupToBeMoved, _oldPosition,
												_sldViewType == SldViewType.Advanced, _viewModelRefreshID, this, Progressor.None);
		}

		#endregion
		#region Helper methods...

		/// <summary>
		/// Each check can only clear the flag, so any one failure gives false. Old 2 and new 2 is a
		/// no-op move and fails; old 0 and new 4 on a FeatureLayer with a group name passes. A
		/// layer that is neither a FeatureLayer nor a GroupLayer, null included, fails.
		/// </summary>
		private bool IsOperationValid()
        {
            bool valid = true;
            
            if (_layer == null)
                valid = false;

            if (string.IsNullOrEmpty(_nameOfGroupToBeMoved))
                valid = false;

            if (_oldPosition == _newPosition)
                valid = false;

            if (_oldPosition == -1 || _newPosition == -1)
                valid = false;

            if (!(_layer is FeatureLayer) && !(_layer is GroupLayer))
                valid = false;

            return valid;
        }

        /// <summary>
        /// For this operation these three callbacks do nothing; only the group-moved, draw-type and
        /// refresh-parent callbacks act.
        /// </summary>
        public void OnSldUseFlagChanged()
        {
        }

        public void OnSldRefresh()
        {
        }

        public void OnSldGroupNameChanged()
        {
        }

        /// <summary>
        /// Refresh for the Advanced view. The position reported is _newPosition for Do and Redo and
        /// _oldPosition for Undo; the redo flag is true only for Redo.
        /// </summary>
        public async void OnSldGroupMoved_Advanced()
        {
            // Nothing is refreshed while the recorded type is None.
            if (_currentOperationType == OperationType.None)
                return;

            // Being async void, the method returns to its caller at the first await, and the
            // caller cannot wait for the UI refresh to finish.
            await Utilities.StartOnUIThread(async () =>
            {
                // Each lookup step ends the refresh quietly if the dock pane is missing or the
                // layer's content is not a LayerSymbologyContentProvider.
                var symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                var content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
                var layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                await layerSymContentProvider.OnLayerSldGroupMoved_Advanced(_layer, _nameOfGroupToBeMoved, _currentOperationType != OperationType.Undo ? _newPosition : _oldPosition, _viewModelRefreshID, _currentOperationType == OperationType.Redo);
            });
        }

        /// <summary>
        /// Forwards the group list the caller supplies instead of a position; the redo flag is true
        /// only when the last run was Redo.
        /// </summary>
        public async void OnSldGroupMoved_Basic(ISLDGroupInfoInterop[] groupInterops)
        {
            await Utilities.StartOnUIThread(async () =>
            {
                var symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                var content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
                var layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                await layerSymContentProvider.OnLayerSldGroupMoved_Basic(_layer, groupInterops, _viewModelRefreshID, _currentOperationType == OperationType.Redo);
            });
        }

        public void OnSldRowsMoved()
        {
        }

        /// <summary>
        /// Uses the same Basic group-moved refresh as OnSldGroupMoved_Basic, so a draw-type change
        /// redraws the groups from groupInterops.
        /// </summary>
        public async void OnSldGroupDrawTypeChanged(ISLDGroupInfoInterop[] groupInterops)
        {
            if (_currentOperationType == OperationType.None)
                return;

            await Utilities.StartOnUIThread(async () =>
            {
                var symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                var content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
                var layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                await layerSymContentProvider.OnLayerSldGroupMoved_Basic(_layer, groupInterops, _viewModelRefreshID, _currentOperationType == OperationType.Redo);
            });
        }

        /// <summary>
        /// Refreshes the parent group layer's view, not _layer's. It finds the layer at
        /// parentLayerPath in _layer's map, requires it to be a GroupLayer, and has that layer's
        /// symbol level drawing view model regenerate its groups from layerInterop.
        /// </summary>
        public void OnSldRefreshParent(string parentLayerPath, ISLDLayerInfoInterop layerInterop)
        {
            Utilities.RunOnUIThread(() =>
            {
                var parentLayer = _layer.Map.FindLayer(parentLayerPath, true);
                if (parentLayer == null)
                    return;

                var groupLayer = parentLayer as GroupLayer;
                if (groupLayer == null)
                    return;

                var symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                var content = symProvider.GetLayerContent(new LayerContentIdentifier(groupLayer));
                var layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                // A missing piece anywhere along the chain (parent layer, GroupLayer type, dock
                // pane, content provider or view model) ends the refresh without error.
                var viewModel = layerSymContentProvider.GetSymbolLevelDrawingPageViewModel() as SymbolLevelDrawingViewModel;
                if (viewModel == null)
                    return;

                viewModel.ForceGenerateSldGroups(groupLayer, layerInterop);
            });
        }

        #endregion
    }

    #endregion
}
