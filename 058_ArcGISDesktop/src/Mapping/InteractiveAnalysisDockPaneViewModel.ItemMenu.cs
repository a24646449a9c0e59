using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// What the view's context menu on an analysis item and the ribbon's slice and clear commands
    /// do through the pane.
    /// </summary>
    internal partial class InteractiveAnalysisDockPaneViewModel
    {
        private bool _sliceMoveRotate;

        /// <summary>The id of the item the view's context menu was opened on (-1: none).</summary>
        internal int ItemMenuId { get; set; } = -1;

        /// <summary>The selected slice is moved.</summary>
        public bool SliceMove { get => _sliceMove; set => SetSliceEditMode(ref _sliceMove, value, nameof(SliceMove)); }

        /// <summary>The selected slice is turned.</summary>
        public bool SliceRotate { get => _sliceRotate; set => SetSliceEditMode(ref _sliceRotate, value, nameof(SliceRotate)); }

        /// <summary>The selected slice is moved and turned.</summary>
        public bool SliceMoveRotate { get => _sliceMoveRotate; set => SetSliceEditMode(ref _sliceMoveRotate, value, nameof(SliceMoveRotate)); }

        /// <summary>The selected slice is scaled.</summary>
        public bool SliceScale { get => _sliceScale; set => SetSliceEditMode(ref _sliceScale, value, nameof(SliceScale)); }

        /// <summary>The view edits the selected slice as the four choices say.</summary>
        private void SetSliceEditMode(ref bool field, bool value, string propertyName)
        {
            field = value;
            var mode = (_sliceMove || _sliceMoveRotate ? ExploratoryAnalysisSliceEditMode.Move : 0)
                | (_sliceRotate || _sliceMoveRotate ? ExploratoryAnalysisSliceEditMode.Rotate : 0)
                | (_sliceScale ? ExploratoryAnalysisSliceEditMode.Scale : 0);
            MappingModule.ActiveMapViewInternal?.Controls.SetExploratoryAnalysisSliceEditMode(mode);
            NotifyPropertyChanged(propertyName);
        }

        /// <summary>The kinds that type names: the kind itself, or with None every kind the pane lists.</summary>
        private static ExploratoryAnalysisType[] KindsOf(ExploratoryAnalysisType type) => type != ExploratoryAnalysisType.None
            ? new[] { type }
            : Enum.GetValues(typeof(ExploratoryAnalysisType)).Cast<ExploratoryAnalysisType>().Where(kind => kind != ExploratoryAnalysisType.None).ToArray();

        /// <summary>The active view holds items of the kind (None: of any kind).</summary>
        internal bool CanClearItems(ExploratoryAnalysisType type)
        {
            var controls = MappingModule.ActiveMapViewInternal?.Controls;
            return controls != null && KindsOf(type).Any(kind => ItemsListOf(kind) != null && controls.GetInteractiveAnalysisItems(kind).Length > 0);
        }

        /// <summary>Removes the active view's items of the kind (None: of every kind).</summary>
        internal void DoClearItems(ExploratoryAnalysisType type)
        {
            var controls = MappingModule.ActiveMapViewInternal?.Controls;
            if (controls == null)
                return;
            foreach (var kind in KindsOf(type).Where(kind => ItemsListOf(kind) != null))
                foreach (int id in controls.GetInteractiveAnalysisItems(kind))
                    controls.RemoveExploratoryAnalysis(id);
            SelectedItemId = -1;
            GetExistingItems(true);
        }

        /// <summary>Removes the item from the active view.</summary>
        internal void DoDeleteItem(int id)
        {
            if (id >= 0)
                MappingModule.ActiveMapViewInternal?.Controls.RemoveExploratoryAnalysis(id);
        }

        /// <summary>
        /// Takes the item out of the lists of the view's items (and out of the selection); with
        /// <paramref name="addExisting"/> the lists then take the view's items again.
        /// </summary>
        internal void RemoveItemId(int id, bool addExisting)
        {
            foreach (var kind in KindsOf(ExploratoryAnalysisType.None))
                ItemsListOf(kind)?.Remove(id);
            if (SelectedItemId == id)
                SelectedItemId = -1;
            if (addExisting)
                GetExistingItems(false);
        }

        /// <summary>Removes the selected items from the active view.</summary>
        internal void DeleteItem()
        {
            foreach (int id in GetSelectionItemsList(true)?.ToList() ?? new System.Collections.Generic.List<int>())
            {
                DoDeleteItem(id);
                RemoveItemId(id, false);
            }
        }

        /// <summary>
        /// Hit-tests the active view under the mouse for an analysis item: the item hit becomes the
        /// menu's item (ItemMenuId) and its kind is returned (None: no item there).
        /// </summary>
        internal ExploratoryAnalysisType MenuHitTest()
        {
            ItemMenuId = -1;
            var view = MappingModule.ActiveMapViewInternal;
            var element = (view?.ViewerPane as ViewerPaneViewModel)?.PaneContent;
            var source = element == null ? null : System.Windows.PresentationSource.FromVisual(element);
            if (source?.CompositionTarget == null)
                return ExploratoryAnalysisType.None;
            var point = source.CompositionTarget.TransformToDevice.Transform(System.Windows.Input.Mouse.GetPosition(element));
            int id = view.Controls.HitTestExploratoryAnalysis(new ArcGIS.Desktop.Internal.DesktopService.WKSPoint { X = point.X, Y = point.Y });
            if (id < 0)
                return ExploratoryAnalysisType.None;
            ItemMenuId = id;
            return KindsOf(ExploratoryAnalysisType.None).FirstOrDefault(kind => ItemsListOf(kind)?.Contains(id) == true);
        }

        /// <summary>The camera of the active view moves to the item.</summary>
        internal void GoToItem(int id)
        {
            if (id >= 0)
                MappingModule.ActiveMapViewInternal?.Controls.GoToExploratoryAnalysis(id);
        }

        /// <summary>The slice rectangle goes with the camera of the active view.</summary>
        internal void AttachSlicePlaneToCamera(int id)
        {
            if (id >= 0)
                MappingModule.ActiveMapViewInternal?.Controls.AttachSlicePlaneToCamera(id);
        }

        /// <summary>
        /// The kind selected in the gallery becomes the pane's tool; when the user chose it, the
        /// pane's values start from the tool's defaults.
        /// </summary>
        internal void OnInteractiveToolChanged(bool userChanged)
        {
            LatestToolType = InteractiveAnalysisGallery.Instance.SelectedType;
            GetIsValidView(MappingModule.ActiveMapViewInternal);
            if (userChanged)
                SetDefaults();
        }
    }
}
