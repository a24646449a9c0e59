using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    #region SldMoveRowOperation class

    /// <summary>
    /// Operation to 'Move Row' for symbol level drawing (Basic and Advanced)...
    /// </summary>
    internal class SldMoveRowOperation : Operation, ISldUIOperationCallback
    {
        private Layer _layer;
        /// <summary>
        /// Holds the moved rows, read through GetChildren, and the name of the group they left,
        /// read through GetOldName.
        /// </summary>
        private ISldGroupInfoArgs _groupInfoWithMovedRow;
        private string _newGroupName = String.Empty;
        /// <summary>
        /// -1 in any index marks it unset and makes the operation invalid.
        /// </summary>
        private int _oldGroupIndex = -1;
        private int _newGroupIndex = -1;
        private int _indexOfMovedRowInOldGroup = -1;
        private int _insertIndexInNewGroup = -1;
        private string _viewModelRefreshID = String.Empty;
        private OperationType _currentOperationType;
		private SldViewType _sldViewType;

		/// <summary>
		/// Initializes a new instance of the <see cref="SldMoveRowOperation"/> class.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="groupInfoWithMovedRow">The group information that lost the moved row.</param>
		/// <param name="oldGroupIndex">The old index of the group object to which the moved row belonged to.</param>
		/// <param name="indexOfMovedRowInOldGroup">The index of the moved row inside the old group.</param>
		/// <param name="newGroupName">The name of the group to which moved row was relocated.</param>
		/// <param name="newGroupIndex">The index of the group object to where the moved row was relocated.</param>
		/// <param name="insertIndexInNewGroup">The insert index of the moved row inside the new group.</param>
		/// <param name="viewModelRefreshID">The view model refresh identifier.</param>
		public SldMoveRowOperation(Layer layer, ISldGroupInfoArgs groupInfoWithMovedRow, int oldGroupIndex, int indexOfMovedRowInOldGroup, string newGroupName, int newGroupIndex, int insertIndexInNewGroup, SldViewType sldViewType, string viewModelRefreshID)
        {
            _layer = layer;
            _groupInfoWithMovedRow = groupInfoWithMovedRow;
            _oldGroupIndex = oldGroupIndex;
            _indexOfMovedRowInOldGroup = indexOfMovedRowInOldGroup;

            _newGroupName = newGroupName;
            _newGroupIndex = newGroupIndex;
            _insertIndexInNewGroup = insertIndexInNewGroup;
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
                if (_layer != null)
                    return String.Format(SymbolizerRes.ChangeDrawOrderSLD, _layer.Name);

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
            if (!CanRedo)
                return Task.FromResult(0);

            _currentOperationType = OperationType.Do;

            // The move call takes an array of groups; here it holds only the group that lost the
            // rows, moved into _newGroupName at _newGroupIndex.
            List<ISldGroupInfoArgs> children = new List<ISldGroupInfoArgs> { _groupInfoWithMovedRow };
            return MappingModule.SldMoveLayersToNewGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, children.ToArray(), _newGroupName, _newGroupIndex, _viewModelRefreshID, this, Progressor.None);
        }

        /// <summary>
        /// Called to redo the primary operation
        /// </summary>
        protected override async Task RedoAsync()
        {
            if (!CanRedo)
                return;

            _currentOperationType = OperationType.Redo;

	        // Redo and Undo first return the open view to the view type the edit was made in,
	        // since the view may have been changed meanwhile; Do runs without this switch.
	        await SwitchSldViewType();

			List<ISldGroupInfoArgs> children = new List<ISldGroupInfoArgs> { _groupInfoWithMovedRow };
			await MappingModule.SldMoveLayersToNewGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, children.ToArray(), _newGroupName, _newGroupIndex, _viewModelRefreshID, this, Progressor.None);
		}

        /// <summary>
        /// Called on worker thread to do core logic of undo
        /// </summary>
        protected override async Task UndoAsync()
        {
            if (!CanUndo)
                return;

            _currentOperationType = OperationType.Undo;

	        await SwitchSldViewType();

			// On undo the moved rows sit in _newGroupName, so they are wrapped as a group under
			// that name and moved back to the old group at _oldGroupIndex.
			SldGroupInfoArgs groupWorkingRows = new SldGroupInfoArgs(_groupInfoWithMovedRow.GetChildren(), _newGroupName, string.Empty);

            List<ISldGroupInfoArgs> children = new List<ISldGroupInfoArgs>();
            children.Add(groupWorkingRows);
			await MappingModule.SldMoveLayersToNewGroup(_layer.ProjectID, _layer.Map.URI, _layer.URI, children.ToArray(), _groupInfoWithMovedRow.GetOldName(),
															_oldGroupIndex, _viewModelRefreshID, this, Progressor.None);
		}

		#endregion
		#region Helper methods...

		private bool IsOperationValid()
        {
            bool valid = true;
            
            if (_layer == null)
                valid = false;

            // Every index must be set and the target group named; -1 is the only value treated as
            // unset.
            if (string.IsNullOrEmpty(_newGroupName) || _newGroupIndex == -1 || _oldGroupIndex == -1 || _indexOfMovedRowInOldGroup == -1 || _insertIndexInNewGroup == -1)
                valid = false;

            // The null test comes first, so GetOldName is never called on a null group; || stops
            // at the first true operand.
            if (_groupInfoWithMovedRow == null || string.IsNullOrEmpty(_groupInfoWithMovedRow.GetOldName()))
                valid = false;

            if (!(_layer is FeatureLayer) && !(_layer is GroupLayer))
                valid = false;

            return valid;
        }

        /// <summary>
        /// Only row moves and the parent refresh are handled; the other callbacks stay empty.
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

        public void OnSldGroupMoved_Advanced()
        {
        }

        public void OnSldGroupMoved_Basic(ISLDGroupInfoInterop[] groupInterops)
        {
        }

        /// <summary>
        /// Brings the symbol-level drawing page to _sldViewType. Auto never forces a switch, nor
        /// does a page already showing that type. A closed pane or a missing page leaves the view
        /// as it is.
        /// </summary>
        private async System.Threading.Tasks.Task SwitchSldViewType()
        {
            SymbologyDockPaneContentProvider symProvider = SymbolizerUtils.FindSymbologyDockPane();
            if (symProvider == null)
                return;

            IDockPaneContentsProvider content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
            LayerSymbologyContentProvider layerSymContentProvider = content as LayerSymbologyContentProvider;
            if (layerSymContentProvider == null)
                return;

            SymbolLevelDrawingViewModel viewModel = layerSymContentProvider.GetSymbolLevelDrawingPageViewModel() as SymbolLevelDrawingViewModel;
            if (viewModel == null)
                return;

			if (_sldViewType != SldViewType.Auto && viewModel.SelectedSldViewType != _sldViewType)
			{
				// The selection is changed while ViewModelInitialized is false, then the flag goes
				// back to its previous value rather than being forced true. The switch itself then
				// runs once through SwitchSldViewTypeAsync.
				var modelInitialized = viewModel.ViewModelInitialized;
				viewModel.ViewModelInitialized = false;
				viewModel.SelectedSldViewType = _sldViewType;
				viewModel.ViewModelInitialized = modelInitialized;

				await viewModel.SwitchSldViewTypeAsync();
			}
        }

        /// <summary>
        /// Refreshes the open view after rows move; the row count passed is the number of moved
        /// rows.
        /// </summary>
        public async void OnSldRowsMoved()
        {
            if (_currentOperationType == OperationType.None)
                return;

            await Utilities.StartOnUIThread(async () =>
            {
                SymbologyDockPaneContentProvider symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                IDockPaneContentsProvider content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
                LayerSymbologyContentProvider layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                // Do and Redo report the move from the old group and row index into the new group at
                // the insert index. Undo reports the reverse, from the new group back to the old
                // one. The redo flag is false either way.
                if (_currentOperationType == OperationType.Redo || _currentOperationType == OperationType.Do)
                    await layerSymContentProvider.OnLayerSldRowMoved(_layer, _groupInfoWithMovedRow.GetOldName(), _indexOfMovedRowInOldGroup, _groupInfoWithMovedRow.GetChildren().Count(), _newGroupName, _newGroupIndex, _insertIndexInNewGroup, _viewModelRefreshID, false, _sldViewType);
                else
                    await layerSymContentProvider.OnLayerSldRowMoved(_layer, _newGroupName, _insertIndexInNewGroup, _groupInfoWithMovedRow.GetChildren().Count(), _groupInfoWithMovedRow.GetOldName(), _oldGroupIndex, _indexOfMovedRowInOldGroup, _viewModelRefreshID, false, _sldViewType);
            });
        }

        public void OnSldGroupDrawTypeChanged(ISLDGroupInfoInterop[] groupInterops)
        {
        }

        /// <summary>
        /// Regenerates the parent group layer's symbol-level groups on the UI thread; it does
        /// nothing if the parent, the pane or the page view model is missing.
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
