/*
 * Holds the rows of an S-57 attribute grid. Load rebuilds the row list under a lock, and the rows
 * are exposed as a read-only wrapper registered for collection synchronization on that same lock.
 * Row dirty and valid changes are re-raised here, and the aggregate IsDirty and IsValid take the
 * lock too. Group expanded state is shared through a dictionary the caller passes to each load.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Maritime
{
    internal class S57AttributesGridVM : PropertyChangedBase
    {
        public S57Object S57Object { get; private set; }

        private FlatAttributesCollectionRO _attributesRO;
        /// <summary>
        /// The read-only wrapper is created over this same instance, so Clear and Add here show
        /// through AttributeRows.
        /// </summary>
        private ObservableCollection<FlatAttributeVM> _attributes = new ObservableCollection<FlatAttributeVM>();
        private object _collectionLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        public S57AttributesGridVM()
        {
            _attributesRO = new FlatAttributesCollectionRO(_attributes);
        }

        internal FlatAttributesCollectionRO AttributeRows
        {
            get
            {
                // Registers synchronization on every read, using the lock that Load holds while it
                // changes the list.
                _collectionBindingHelper.EnableCollectionSynchronization(_attributesRO, _collectionLock);
                return _attributesRO;
            }
        }

        internal void Load(FlatAttributesModel fam, bool isTemplate, Dictionary<string, bool> attributeGroupToExpandedState)
        {
            lock (_collectionLock)
            {
                S57Object = fam.S57Object;
                _attributes.Clear();

                foreach (var fa in fam.Attributes)
                {
                    FlatAttributeVM vm = new FlatAttributeVM(fa);
                    // Every attribute has prompting turned off, including those the template
                    // filter then leaves out.
                    fa.Attribute.SetPrompt(false);      // make sure the attribute is not prompted
                    // Template loads keep only editable rows; feature loads keep every row.
                    if (!isTemplate || vm.IsEditable)
                    {
                        _attributes.Add(vm);
                    }
                }

                foreach (var vm in _attributes)
                {
                    // Subscribed after filtering, so only rows shown in the grid feed the IsDirty
                    // and IsValid relays.
                    vm.PropertyChanged += Attr_PropertyChanged;
                }

                foreach (var vm in _attributes)
                {
                    if (vm.IsS57Attribute)
                    {
                        // Only S-57-bound rows get an error message; the others keep the empty
                        // default.
                        vm.RefreshError();
                    }
                }

                foreach (var vm in _attributes)
                {
                    // A group's state comes from the dictionary when it is present. Otherwise the
                    // first row in that group stores its own state, which is true by default, and
                    // later rows and loads adopt it. For example, {"A": false} collapses every row
                    // of group A.
                    if (attributeGroupToExpandedState.TryGetValue(vm.AttributeGroup.Name, out var expanded))
                        vm.IsAttributeGroupExpanded = expanded;
                    else
                        attributeGroupToExpandedState[vm.AttributeGroup.Name] = vm.IsAttributeGroupExpanded;
                }
            }
            // Raised after the lock is released.
            NotifyPropertyChanged("S57Object");
        }

        private void Attr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDirty")
            {
                NotifyPropertyChanged("IsDirty");
            }
            else if (e.PropertyName == "IsValid")
            {
                NotifyPropertyChanged("IsValid");
            }
        }

        public bool IsDirty
        {
            get
            {
                lock (_collectionLock)
                {
                    // An empty grid is not dirty.
                    return _attributes.Any(x => x.IsDirty);
                }
            }
        }

        public bool IsValid
        {
            get
            {
                lock (_collectionLock)
                {
                    // An empty grid counts as valid, since All holds for no rows.
                    return _attributes.All(x => x.IsValid);
                }
            }
        }
    }
}
