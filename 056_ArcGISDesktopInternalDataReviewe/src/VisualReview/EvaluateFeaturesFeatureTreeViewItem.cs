/*
 * Represents one feature, by its object ID, as a selectable child under a layer node in the
 * evaluate-features tree. It also decides whether the feature may join the current
 * multi-selection. The check reads the shared selection through the parent layer node's root, so a
 * feature can only be selected together with other features of the same layer.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesFeatureTreeViewItem : TreeViewItemViewModel
    {
        #region Members
        private long _featureId;
        #endregion

        #region Constructor
        public EvaluateFeaturesFeatureTreeViewItem(EvaluateFeaturesLayerTreeViewItem parent, long featureId)
            : base(parent.Root, parent, false)
        {
            this.CanSelect = true;
            _featureId = featureId;
        }
       
        #endregion

        #region Properties
        public long ID
        { get { return _featureId; } }

        public override bool IsCompatibleWithSelection
        {
            get
            {
                // Any selected layer node blocks this feature, so layer nodes and feature nodes
                // never end up in one selection.
                bool bLayersAreSelected = (Parent.Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesLayerTreeViewItem).Any();
                if (bLayersAreSelected)
                {
                    return false;
                }

                // The layer of each selected feature's parent is compared by reference with this
                // feature's layer; with nothing selected, the result is true.
                MapMember thisLayer = (Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

                IEnumerable<EvaluateFeaturesFeatureTreeViewItem> selectedFeatures = (Parent.Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesFeatureTreeViewItem).Cast<EvaluateFeaturesFeatureTreeViewItem>();
                bool bLayerMismatch = selectedFeatures.Any(item => (((item as EvaluateFeaturesFeatureTreeViewItem).Parent as EvaluateFeaturesLayerTreeViewItem).Layer != thisLayer));
                if (bLayerMismatch)
                {
                    return false;

                }

                return true;
            }
        }
        #endregion

        protected override void ItemSelected()
        {
            base.ItemSelected();
        }
    }
}
