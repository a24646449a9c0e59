/*
 * Tracks the feature being visited during visual review: its layer, object ID, an index, its
 * geometry and the current part of that geometry. Setting Geometry recomputes the part count that
 * bounds PartIndex. Setting TreeViewItem moves the tree's shared selection to the matching feature
 * node, undoing only a selection this object made itself.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class SelectionLocation
    {
        private MapMember _layer;
        private long _featureID;
        private int _index;
        private int _partIndex;
        private int _partCount;
        private Geometry _geometry;
        private EvaluateFeaturesFeatureTreeViewItem _treeViewItem;
        private bool _bSetSelection;

        /// <summary>
        /// Index defaults to -1 and the part count to 1; the part index always starts at 0.
        /// </summary>
        internal SelectionLocation(MapMember layer, long featureID, int index = -1, int partCount = 1)
        {
            _layer = layer;
            _featureID = featureID;
            _index = index;
            _partIndex = 0;
            _partCount = partCount;
        }

        /// <summary>
        /// Fields are copied directly, so the part count is taken over as-is rather than
        /// recomputed; the tree view item and the selection flag are not copied.
        /// </summary>
        internal SelectionLocation(SelectionLocation other)
        {
            _layer = other.Layer;
            _featureID = other.FeatureID;
            _index = other.Index;
            _partIndex = other.PartIndex;
            _partCount = other.PartCount;
            _geometry = other.Geometry;
        }

        internal MapMember Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }
        internal long FeatureID
        {
            get { return _featureID; }
            set { _featureID = value; }
        }
        internal int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        internal int PartIndex
        {
            get { return _partIndex; }
            set
            {
                // Valid values run from 0 to PartCount - 1; with a part count of 3, setting -1 or
                // 3 throws.
                if (0 > value || value >= _partCount)
                {
                    throw new IndexOutOfRangeException(String.Format("Part index {0} is out of range. Part count is {1}", value, _partCount));
                }
                _partIndex = value;
            }
        }

        internal int PartCount
        {
            get { return _partCount; }
        }

        internal Geometry Geometry
        {
            get { return _geometry; }
            set
            {
                _geometry = value;
                // A polygon with 2 rings yields 2, a multipoint with 5 points yields 5, and
                // anything else, including null, yields 1.
                if (_geometry != null)
                {
                    Multipart multiPart = _geometry as Multipart;
                    Multipoint multiPoint = _geometry as Multipoint;
                    if (multiPart != null)
                    {
                        _partCount = multiPart.PartCount;
                        return;
                    }
                    else if (multiPoint != null)
                    {
                        _partCount = multiPoint.PointCount;
                        return;
                    }
                }

                _partCount = 1;
            }
        }

        internal EvaluateFeaturesFeatureTreeViewItem TreeViewItem
        {
            get { return _treeViewItem; }
            set
            {
                // Only a node this object selected itself is deselected, and the anchor cleared; a
                // node that was already selected when assigned stays selected.
                if (_treeViewItem != null && _bSetSelection)
                {
                    (_treeViewItem.Parent.Root as IMultiSelectTreeViewModel).ItemSelection.SelectItem(_treeViewItem, false);
                    (_treeViewItem.Parent.Root as IMultiSelectTreeViewModel).ItemSelection.AnchorItem = null;
                }

                _bSetSelection = false;
                _treeViewItem = value;
                if (_treeViewItem != null)
                {
                    // A node that is not yet selected is added to the selection and becomes the
                    // anchor, and the flag records that this object made that selection.
                    if (!_treeViewItem.IsSelected)
                    {
                        (_treeViewItem.Parent.Root as IMultiSelectTreeViewModel).ItemSelection.SelectItem(_treeViewItem, true);
                        (_treeViewItem.Parent.Root as IMultiSelectTreeViewModel).ItemSelection.AnchorItem = _treeViewItem;
                        _bSetSelection = true;
                    }

                    // When the parent is collapsed, the item's own IsExpanded is set to true.
                    if (!_treeViewItem.Parent.IsExpanded)
                        _treeViewItem.IsExpanded = true;
                }
            }
        }
    }
}
