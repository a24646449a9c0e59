/*
 * Builds and manages a checkable tree of field-type filter items for a tree view. CreateItems
 * assembles a fixed hierarchy of one root, group nodes and leaves, where each leaf is tied to an
 * esriFieldType, and then wires the parent links. Checking a node pushes its state down to all
 * descendants and asks the parent to recompute a tri-state value from its children.
 * PropertyChanged is raised for each node whose value changes. IsFilterSelected searches the tree
 * breadth-first to report whether a given field type is checked. Initialize must run after the
 * tree is built, or upward updates never happen.
 */
using System;
using System.Collections.Generic;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataEngineering
{
    public class FieldTypeViewItem : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns a one-element list holding the root, and only the root starts expanded.
        /// </summary>
        public static List<FieldTypeViewItem> CreateItems()
        {
            // Group nodes get no field type, so their FType is null and only leaves carry one; the
            // Date label serves both a group and one of its leaves.
            var _dataTypeViewItems = new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.AllFields)
            {
                Children =
                {
                    new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Numeric)
                    {
                        // Children has a private setter, so this collection initializer adds to
                        // the list the constructor created rather than assigning a new one.
                        Children =
                        {
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Short, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Long, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.BigInteger, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBigInteger),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Float, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Double, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble)
                        }
                    },
                    new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Date)
                    {
                        Children =
                        {
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Date, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDate),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.DateOnly, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDateOnly),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.TimeOnly, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimeOnly),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.TimestampOffset, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimestampOffset),
                        }
                    },
                    new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Text, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString),
                    new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.OtherTypes)
                    {
                        Children =
                        {
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.OID, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Geometry, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Guid, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.GlobalID, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Blob, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBlob),
                            new FieldTypeViewItem(ArcGIS.Desktop.DataEngineering.LocalResources.DEResources.Raster, ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster)
                        }
                    }
                },
                IsExpanded = true,
            };

            // Sets _parent on every descendant; without this, checking a leaf would never update
            // its group's tri-state value.
            _dataTypeViewItems.Initialize();

            return new List<FieldTypeViewItem> { _dataTypeViewItems };
        }

        #region TreeView Specific
        /// <summary>
        /// New items start checked because _isChecked defaults to true.
        /// </summary>
        public FieldTypeViewItem(string name, ArcGIS.Core.CIM.esriFieldType? _fieldType = null)
        {
            FieldName = name;
            FType = _fieldType;
            Children = new List<FieldTypeViewItem>();
            IsExpanded = false;
        }

        /// <summary>
        /// Breadth-first walk that uses items as a queue, so the result holds this node first and
        /// then each level in order; from the root that is root, Numeric, Date, Text, OtherTypes,
        /// then Short, Long and so on.
        /// </summary>
        public List<FieldTypeViewItem> GetAllChildren()
        {
            var items = new List<FieldTypeViewItem>() { this };
            var results = new List<FieldTypeViewItem>();

            while (items.Count > 0)
            {
                var item = items[0];
                results.Add(item);

                foreach (var c in item.Children)
                {
                    items.Add(c);
                }

                items.RemoveAt(0);
            }

            return results;
        }

        /// <summary>
        /// Returns true if the given type is visible/checked in this treeview
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public bool IsFilterSelected(ArcGIS.Core.CIM.esriFieldType _type)
        {
            // Uses the same breadth-first queue as GetAllChildren but stops at the first node
            // whose FType equals _type.
            var items = new List<FieldTypeViewItem>() { this };

            while(items.Count > 0)
            {
                var item = items[0];

                // Group nodes have a null FType and never match, and a matching node whose state
                // is null counts as not selected.
                if (item.FType == _type)
                    return item.IsChecked == true;

                foreach (var c in item.Children)
                {
                    items.Add(c);
                }

                items.RemoveAt(0);
            }

            // A type that is not in the tree counts as selected, so unknown types pass the filter.
            return true;
        }

        /// <summary>
        /// Synchronize other fields. Like _parent
        /// </summary>
        private void Initialize()
        {
            // Recursive and depth-first, so each child also initializes its own subtree.
            foreach (var child in Children)
            {
                child._parent = this;

                child.Initialize();
            }
        }

        /// <summary>
        /// item's children
        /// </summary>
        public List<FieldTypeViewItem> Children { get; private set; }

        public bool IsExpanded { get; set; }

        /// <summary>
        /// Specifies if the current treeviewitem is selected
        /// Not label per se
        /// </summary>
        public bool IsSelected { get; set; }
        #endregion

        #region Result Related Props
        /// <summary>
        /// Field Name
        /// </summary>
        public string FieldName { get; private set; }

        /// <summary>
        /// FIeld type
        /// </summary>
        public ArcGIS.Core.CIM.esriFieldType? FType { get; private set; }

        /// <summary>
        /// Gets or setes if this control is checked
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            // A set from outside cascades both down to the children and up to the parent.
            set { SetIsChecked(value, true, true); }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// recursive
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateChildren"></param>
        /// <param name="updateParent"></param>
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // This early return also ends the upward chain once a recomputed ancestor state is
            // unchanged.
            if (value == _isChecked)
                return;

            // The value is stored before cascading so the parent's VerifyCheckState reads it
            // through the getter. A null value is not pushed to the children. Children are updated
            // with updateParent false, so the parent is verified once afterwards instead of once
            // per child.
            _isChecked = value;

            // update all children
            if (updateChildren && _isChecked.HasValue)
                Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

            // update the parent
            if (updateParent && _parent != null)
                _parent.VerifyCheckState();

            // Raised last, after descendants and ancestors have been updated and have raised their
            // own events.
            OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Yields true or false when all children agree and null when any differ; for example,
        /// Numeric with Short unchecked and the rest checked becomes null.
        /// </summary>
        private void VerifyCheckState()
        {
            bool? state = null;

            for (int i = 0; i < Children.Count; ++i)
            {
                bool? current = Children[i].IsChecked;

                if (i == 0)
                    state = current;
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }

            // updateChildren is false so the derived state does not overwrite the children, and
            // updateParent is true so the recompute climbs to the grandparent.
            SetIsChecked(state, false, true);
        }
        /// <summary>
        /// Null for the root and set only by Initialize.
        /// </summary>
        private FieldTypeViewItem _parent;

        /// <summary>
        /// Every node starts checked, so IsFilterSelected passes all types until something is
        /// unchecked.
        /// </summary>
        private bool? _isChecked = true;

        /// <summary>
        /// The null check covers the case where no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion Implementation
    }
}
