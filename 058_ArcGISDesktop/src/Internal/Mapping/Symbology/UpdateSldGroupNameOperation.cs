/*
 * Renames a symbol level drawing group of a feature or group layer as an undoable operation.
 * DoAsync and RedoAsync send MappingModule.SldGroupRenamed an SldGroupInfoArgs holding the
 * children with the old name first and the new one second, and UndoAsync sends the names swapped.
 * Each first checks IsOperationValid and records the current operation type. OnSldGroupNameChanged
 * later reads that type on the UI thread to update the layer's symbology content provider.
 * OnSldRefreshParent regenerates the groups of a parent group layer's view model.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    #region UpdateSldGroupNameOperation class

    /// <summary>
    /// Operation to update SLD group name...
    /// </summary>
    internal class UpdateSldGroupNameOperation : Operation, ISldUIOperationCallback
    {
        private Layer _layer;
        private string _oldGroupName = String.Empty;
        private string _newGroupName = String.Empty;
        /// <summary>
        /// Holds the caller's list reference, not a copy, so later changes to that list are seen
        /// here; the same list goes into every SldGroupInfoArgs, and a null or empty list makes the
        /// operation invalid.
        /// </summary>
        private List<ISldInfoArgs> _children;
        private string _viewModelRefreshID = string.Empty;
        /// <summary>
        /// Set before each MappingModule call and read by OnSldGroupNameChanged to pick the name
        /// order and the redo flag.
        /// </summary>
        private OperationType _currentOperationType;
		/// <summary>
		/// The rename calls do not use it; it is only passed on to OnLayerSldGroupNameUpdated.
		/// </summary>
		private SldViewType _sldViewType;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateSldGroupNameOperation"/> class.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="children">The children.</param>
		/// <param name="oldGroupName">Old name of the group.</param>
		/// <param name="newGroupName">New name of the group.</param>
		/// <param name="viewModelRefreshID">The view model refresh identifier</param>
		public UpdateSldGroupNameOperation(Layer layer, List<ISldInfoArgs> children, string oldGroupName, string newGroupName, SldViewType sldViewType, string viewModelRefreshID)
        {
            // Values are stored without checks; CanRedo and CanUndo judge validity later.
            _layer = layer;
            _children = children;

            _oldGroupName = oldGroupName;
            _newGroupName = newGroupName;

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
                // Formats the layer name into the group-rename resource string for the undo list;
                // with no layer the name is empty.
                if (_layer != null)
                    return String.Format(SymbolizerRes.UpdateGroupNameSLD, _layer.Name);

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
                // CanRedo and CanUndo share one check, so the rename is reversible in both
                // directions or in neither.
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
            // An invalid rename returns an already completed task and leaves the recorded
            // operation type unchanged.
            if (!CanRedo)
                return Task.FromResult(0);

            _currentOperationType = OperationType.Do;

            SldGroupInfoArgs info = new SldGroupInfoArgs(_children, _oldGroupName, _newGroupName);
            return MappingModule.SldGroupRenamed(_layer.ProjectID, _layer.Map.URI, _layer.URI, info, _viewModelRefreshID, this, Progressor.None);
        }

        /// <summary>
        /// Called to redo the primary operation
        /// </summary>
        protected override Task RedoAsync()
        {
            if (!CanRedo)
                return Task.FromResult(0);

            _currentOperationType = OperationType.Redo;

			SldGroupInfoArgs info = new SldGroupInfoArgs(_children, _oldGroupName, _newGroupName);
			return MappingModule.SldGroupRenamed(_layer.ProjectID, _layer.Map.URI, _layer.URI, info, _viewModelRefreshID, this, Progressor.None);
		}

        /// <summary>
        /// Called on worker thread to do core logic of undo
        /// </summary>
        protected override Task UndoAsync()
        {
            if (!CanUndo)
                return Task.FromResult(0);

            _currentOperationType = OperationType.Undo;

			// Swapping the names reverses the rename: renaming 'A' to 'B' is undone by sending 'B'
			// to 'A' with the same children.
			SldGroupInfoArgs info = new SldGroupInfoArgs(_children, _newGroupName, _oldGroupName);
			return MappingModule.SldGroupRenamed(_layer.ProjectID, _layer.Map.URI, _layer.URI, info, _viewModelRefreshID, this, Progressor.None);
		}

        #endregion

        #region Helper methods...

        /// <summary>
        /// Any single failed check gives false. The name comparison is exact and case-sensitive, so
        /// 'Roads' to 'roads' counts as a change, while 'Roads' to 'Roads' fails. A layer that is
        /// neither a FeatureLayer nor a GroupLayer, null included, also fails.
        /// </summary>
        private bool IsOperationValid()
        {
            bool valid = true;
            
            if (_layer == null)
                valid = false;

            // Null is tested first, so Count() is never called on a null list.
            if (_children == null || _children.Count() == 0)
                valid = false;

            if (string.IsNullOrEmpty(_oldGroupName) || string.IsNullOrEmpty(_newGroupName))
                valid = false;

            if (_oldGroupName == _newGroupName)
                valid = false;

            if (!(_layer is FeatureLayer) && !(_layer is GroupLayer))
                valid = false;

            return valid;
        }

        /// <summary>
        /// Only OnSldGroupNameChanged and OnSldRefreshParent act for this operation; the other
        /// callbacks are empty.
        /// </summary>
        public void OnSldUseFlagChanged()
        {
        }

        public void OnSldRefresh()
        {
        }

        public async void OnSldGroupNameChanged()
        {
            // Returns early while the recorded type is None; Do, Redo and Undo each set a type
            // before calling MappingModule.
            if (_currentOperationType == OperationType.None)
                return;

            await Utilities.StartOnUIThread(async () =>
            {
                // The refresh stops quietly if the dock pane is missing or the layer's content is
                // not a LayerSymbologyContentProvider.
                var symProvider = SymbolizerUtils.FindSymbologyDockPane();
                if (symProvider == null)
                    return;

                var content = symProvider.GetLayerContent(new LayerContentIdentifier(_layer));
                var layerSymContentProvider = content as LayerSymbologyContentProvider;
                if (layerSymContentProvider == null)
                    return;

                // Do and Redo pass the names in old-to-new order, with the redo flag true only for
                // Redo; Undo passes them reversed with the flag false.
                if (_currentOperationType == OperationType.Redo || _currentOperationType == OperationType.Do)
                    await layerSymContentProvider.OnLayerSldGroupNameUpdated(_layer, _oldGroupName, _newGroupName, _viewModelRefreshID, _currentOperationType == OperationType.Redo, _sldViewType);
                else
                    await layerSymContentProvider.OnLayerSldGroupNameUpdated(_layer, _newGroupName, _oldGroupName, _viewModelRefreshID, _currentOperationType == OperationType.Redo, _sldViewType);
            });
        }

        public void OnSldGroupMoved_Advanced()
        {
        }

        public void OnSldGroupMoved_Basic(ISLDGroupInfoInterop[] groupInterops)
        {
        }

        public void OnSldRowsMoved()
        {
        }

        public void OnSldGroupDrawTypeChanged(ISLDGroupInfoInterop[] groupInterops)
        {
        }

        /// <summary>
        /// Works on the parent group layer found at parentLayerPath in _layer's map, not on _layer,
        /// and has that layer's view model rebuild its groups from layerInterop.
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
