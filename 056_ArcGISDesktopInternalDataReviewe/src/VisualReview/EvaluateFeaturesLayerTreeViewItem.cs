/*
 * Represents a map layer as a selectable node in the evaluate-features tree, holding its MapMember
 * and display name. A top-level node gets a root that wraps the tree view model, while nested
 * nodes inherit their parent's root, so every node reaches the same selection. Selection
 * compatibility mirrors the feature nodes: layers and features are never mixed.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesLayerTreeViewItem : TreeViewItemViewModel
    {
        #region Members
        private MapMember _layer;
        private string _layerName;
        #endregion

        #region Constructor
        internal EvaluateFeaturesLayerTreeViewItem(EvaluateFeaturesTreeViewModel viewmodel, TreeViewItemViewModel parent, MapMember layer, bool lazyLoadChildren)
            : base(getRoot(viewmodel, parent), parent, lazyLoadChildren)
        {
            base.CanSelect = true;
            _layer = layer;
            // A null layer gives an empty display name instead of a failure.
            this.LayerName = _layer != null ? _layer.Name : "";
        }
        
        #endregion
        #region Properties
        public string LayerName
        {
            get { return this._layerName; }
            // Raises a change notification so bound views refresh the shown name.
            set { this.SetProperty(ref this._layerName, value, () => this.LayerName); }
        }
        protected override void ItemSelected()
        {
            base.ItemSelected();
        }
        #region ITreeViewItem
        public override bool IsCompatibleWithSelection
        {
            get
            {
                // Any selected feature makes this layer incompatible, so a selection holds either
                // features or layers.
                IEnumerable<EvaluateFeaturesFeatureTreeViewItem> selectedFeatures = (Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesFeatureTreeViewItem).Cast<EvaluateFeaturesFeatureTreeViewItem>();
                if (selectedFeatures.Count() > 0)
                {
                    return false;
                }

                IEnumerable<EvaluateFeaturesLayerTreeViewItem> selectedLayers = (Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesLayerTreeViewItem).Cast<EvaluateFeaturesLayerTreeViewItem>();
                // The flag is true when some selected layer node holds a different MapMember than
                // this one, compared by reference, and that rejects this layer; only nodes of the
                // same layer can share a selection.
                bool isLayerMatch = selectedLayers.Any(item => (item as EvaluateFeaturesLayerTreeViewItem).Layer != _layer);
                if (isLayerMatch)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion
        internal MapMember Layer
        {
            get { return _layer; }
        }
        #endregion

        #region Helper
        /// <summary>
        /// With a null parent, RootNode builds a new root node around the view model on each call;
        /// otherwise the parent's root is reused so children share it.
        /// </summary>
        private static ITreeViewRootNode getRoot(EvaluateFeaturesTreeViewModel viewmodel, TreeViewItemViewModel item)
        {
            if (item != null)
                return item.Root;
            return EvaluateFeaturesTreeViewRootNode.RootNode(viewmodel);
        }
        #endregion


    }
}
