/*
 * Builds a tree of row view models over S-100 attribute instances for an attribute grid; each row
 * keeps its parent and adds itself to the parent's ChildrenRows. Visibility cascades down from
 * expanded ancestors. Error messages are gathered from the instance and bubble upward, so a parent
 * reports when any child has errors, and RefreshAllSiblingsAndParents walks to the root re-raising
 * notifications. Simple instances expose an editable value converted to and from display objects
 * such as code/label pairs and UnknownValue; complex instances have none. Placeholder rows
 * (EditState.Null) become real instances through CreateFromPlaceholder, add and delete button
 * states follow the binding's multiplicity bounds, and S100SystemRowVM reuses the flat attribute
 * row under a second group.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Maritime.S101;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ArcGIS.Desktop.Maritime.Resources.S100AttributeEditorRes;

namespace ArcGIS.Desktop.Maritime
{
    /// <summary>
    /// The <a type="S100InstanceRowVM" /> is responsible for handling and displaying information for one hierarchial level of <a type="IAttribute" />
    /// of the same type. It is a VM that relays information to the <a type="S100AttributeDataGrid" />.
    /// </summary>
    internal class S100InstanceRowVM : PropertyChangedBase, IS100AttributeRowVM
    {
        /// <summary>
        /// A single static group shared by every instance row; Order 0 against Order 1 for
        /// S100SystemRowVM's group.
        /// </summary>
        public static AttributeGroup S101AttributeGroup = new AttributeGroup() { Name = "S-101 Attributes", Order = 0 };
        public List<S100InstanceRowVM> ChildrenRows { get; set; } = new List<S100InstanceRowVM>();
        public S100InstanceRowVM ParentRow { get; }
        private Instance _attributeInstance;
        private bool _isExpanded = false;

        /// <summary>
        /// The row joins its parent before computing errors, so RefreshErrorMessages also rebuilds
        /// the parent and each ancestor, letting a newly added erroneous child mark them; parents
        /// must therefore exist before their children.
        /// </summary>
        public S100InstanceRowVM(Instance instance, S100InstanceRowVM parentRow)
        {
            _attributeInstance = instance;
            ParentRow = parentRow;
            parentRow?.ChildrenRows.Add(this);
            RefreshErrorMessages();
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            // Pushes visibility to the direct children; the value given to their IsVisible setter
            // is ignored, since visibility is computed from ancestors and the setter only raises
            // notifications and recurses.
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged();
                foreach (var child in ChildrenRows)
                {
                    child.IsVisible = _isExpanded;
                }
            }
        }
        public bool IsVisible
        {
            get
            {
                // A root is always visible; a child is visible only while its parent is visible
                // and expanded, so collapsing any ancestor hides the whole subtree.
                return ParentRow == null || 
                        (ParentRow.IsVisible && ParentRow.IsExpanded);
            }
            private set
            {
                NotifyPropertyChanged();
                foreach (var child in ChildrenRows)
                {
                    // Recurses so every descendant re-raises its computed IsVisible.
                    child.IsVisible = IsVisible && IsExpanded;
                }
            }
        }
        /// <summary>
        /// Counts ancestors: a root is level 0, its child 1, a grandchild 2.
        /// </summary>
        public int Level
        {
            get
            {
                int level = 0;
                S100InstanceRowVM levelRower = ParentRow;
                while (levelRower != null)
                {
                    levelRower = levelRower.ParentRow;
                    ++level;
                }
                return level;
            }
        }

        public object UnderlyingDBRow => (_attributeInstance as ComplexInstance)?.DBRow;
        public bool IsComplex => _attributeInstance is ComplexInstance;
        public bool IsNew => _attributeInstance.EditState == EditState.New;
        public bool IsModified => _attributeInstance.EditState == EditState.Modified;
        /// <summary>
        /// Deleted and Null (placeholder) states don't count as dirty here.
        /// </summary>
        public bool IsDirty => IsNew || IsModified;
        public bool IsPlaceholderRow => _attributeInstance.EditState == EditState.Null;
        public EditState InstanceEditState => _attributeInstance.EditState;
        public bool HasFocus { get; set; }

        private List<string> _errorMessages = new List<string>();
        public string FormattedErrorMessages
        {
            get
            {
                if (!HasErrors)
                {
                    return "";
                }
                return String.Join("\n", _errorMessages);
            }
        }
        public bool HasErrors
        {
            get
            {
                //Exclude any error messages that shouldn't be displayed
                if (ParentRow != null && ParentRow.IsPlaceholderRow)
                {
                    // Rows whose parent is a placeholder report no errors, though their messages
                    // stay in the list.
                    return false;
                }
                else
                {
                    return _errorMessages.Count > 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the messages from the attribute's errors and, for simple instances, the value's
        /// errors, adds one summary message if any child reports HasErrors, then recurses upward so
        /// each ancestor rebuilds from its children's current state.
        /// </summary>
        private void RefreshErrorMessages()
        {
            //Populate errors from underlying instance
            _errorMessages.Clear();
            _errorMessages.AddRange(_attributeInstance.Attribute.Errors);
            if (_attributeInstance is SimpleInstance simpleInstance)
            {
                _errorMessages.AddRange(simpleInstance.Errors);
            }
            string childHasError = OneOrMoreChildrenHaveErrors;
            if (ChildrenRows?.Any(x => x.HasErrors) == true)
            {
                _errorMessages.Add(childHasError);
            }
            ParentRow?.RefreshErrorMessages();
        }
        /// <summary>
        /// Climbs the ancestors: at each level every child of that ancestor rebuilds its errors,
        /// and the ancestor and its children re-raise their properties; for a grandchild, the first
        /// level covers its parent's children, the next the root's children.
        /// </summary>
        public void RefreshAllSiblingsAndParents()
        {
            RefreshErrorMessages();
            RefreshProperties();
            S100InstanceRowVM parentRow = this;
            while ((parentRow = parentRow.ParentRow) != null)
            {
                //Update all sibling rows to get the latest of their parent's error messages.
                parentRow.ChildrenRows.ForEach(x => x.RefreshErrorMessages());
                parentRow.RefreshProperties(); //Take new error messages
                //Update sibling properties (necessary b/c parent's error messages influence whether or not the add/delete buttons are visible)
                parentRow.ChildrenRows.ForEach(x => x.RefreshProperties());
            }

        }

        public IAttribute Attribute => _attributeInstance.Attribute;

        /// <summary>
        /// The model delete is skipped for instances already deleted, but the refresh always runs
        /// so button and error states follow the model.
        /// </summary>
        public void DeleteModelInstance(int index)
        {
            if (InstanceEditState != EditState.Deleted) //Skip instances that are already deleted.
            {
                Attribute.DeleteInstanceAtLogicalIndex(index);
            }
            RefreshAllSiblingsAndParents();
        }

        /// <summary>
        /// Inserts this row's own instance at the logical index; unlike DeleteModelInstance, no
        /// refresh runs here.
        /// </summary>
        public void InsertModelInstance(int index)
        {
            Attribute.InsertInstanceAtLogicalIndex(index, _attributeInstance);
        }

        /// <summary>
        /// Renders this instance row child as a placeholderRow ROOT. That is, goes from an isPlaceholder child
        /// to the parent that's not a placeholder, and renders THAT the placeholder row.
        /// </summary>
        public void CreateFromPlaceholder()
        {
            // Climbs to the highest placeholder ancestor; for a leaf under a placeholder parent
            // and placeholder grandparent below a real row, the grandparent is chosen.
            S100InstanceRowVM placeholderRow = this;
            while (placeholderRow.ParentRow != null && placeholderRow.ParentRow.IsPlaceholderRow)
            {
                placeholderRow = placeholderRow.ParentRow;
            }
            // Both the top placeholder and this row are filled; when this row is itself the top,
            // the same instance is populated twice.
            Instance.PopulateUnknownValues(placeholderRow._attributeInstance);
            Instance.PopulateUnknownValues(_attributeInstance); //Ensure this row is populated...
            RefreshProperties(); //...populate the actual object, so express request for property change.
            placeholderRow.RefreshProperties();
            // Declared as null first so the lambda can call itself; it re-raises properties for
            // the whole subtree under the top placeholder.
            Action<S100InstanceRowVM> updateAllChildren = null;
            updateAllChildren = (x) =>
            {
                x.RefreshProperties();
                foreach (S100InstanceRowVM child in x.ChildrenRows)
                {
                    updateAllChildren(child);
                }
            };
            updateAllChildren(placeholderRow);
        }

        public object InstanceValue
        {
            get
            {
                //If not an editable row, return null.
                if (IsComplex)
                {
                    return null;
                }
                return ConvertAttributeValueToDisplayObject(((SimpleInstance)_attributeInstance).Value);
            }
            set
            {
                if (IsComplex)
                {
                    return;
                }
                // Picking the value already shown does nothing; display objects are compared, so
                // two pairs with equal key and label count as equal.
                if (value.Equals(InstanceValue))
                {
                    return;
                }
                SimpleInstance si = _attributeInstance as SimpleInstance;
                si.Value = ConvertDisplayObjectToAttributeValue(value);
                // A value with errors is reverted at once, leaving the stored value as it was and
                // skipping the refresh.
                if (si.Errors.Count > 0)
                {
                    //Revert changes if it's an error state.
                    si.RevertChanges();
                }
                else
                {
                    RefreshAllSiblingsAndParents();
                }
            }
        }

        /// <summary>
        /// Maps only enumeration and boolean simple attributes: null becomes (-1, null), an
        /// UnknownValue becomes (-32767, marker), and a permitted code becomes (code, label), e.g.
        /// 2 labelled "b" gives (2, "b"); anything else passes through unchanged.
        /// </summary>
        private object ConvertAttributeValueToDisplayObject(object value)
        {

            if (AttributeBindingDefinition.RefAttributeDefinition is SimpleAttributeDefinition simpleAttrDef)
            {
                if (simpleAttrDef.ValueType == AttrValueTypes.Enumeration || simpleAttrDef.ValueType == AttrValueTypes.Boolean)
                {
                    // Null
                    if (value == null)
                    {
                        return new KeyValuePair<object, object>(-1, null);
                    }
                    // Unknown
                    if (value is UnknownValue)
                    {
                        return new KeyValuePair<object, object>(-32767, value);
                    }
                    // Other domain
                    SimpleAttributeEnumeration pair = simpleAttrDef.PermittedValues.FirstOrDefault((item) => item.Code.ToString() == value.ToString());
                    if (pair != null)
                    {
                        return new KeyValuePair<object, object>(value, pair.Label);
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Unknown is resolved before the type checks; a selected pair (-32767, UnknownValue)
        /// reaches the key test below and also yields UnknownValue, while (2, "b") yields 2.
        /// </summary>
        private object ConvertDisplayObjectToAttributeValue(object value)
        {
            // Unknown (not being stored as a keyValuePair)
            if (value.ToString() == "-32767") //Edge case handling b/c 'as' will cast "-32767" to null (since value is string)...
            {
                return new UnknownValue();
            }
            // Unknown value is passed through unchanged
            if (value is UnknownValue)
            {
                return value;
            }

            if (AttributeBindingDefinition.RefAttributeDefinition is SimpleAttributeDefinition simpleAttrDef)
            {
                if (simpleAttrDef.ValueType == AttrValueTypes.Enumeration || simpleAttrDef.ValueType == AttrValueTypes.Boolean)
                {
                    if (value is KeyValuePair<object, object>)
                    {
                        var pair = (KeyValuePair<object, object>)value;
                        // Unknown value inside of domain (typically for S57 attributes)
                        if (pair.Key.ToString() == "-32767")
                        {
                            return new UnknownValue();
                        }
                        return pair.Key;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Unlike the flat row, the list opens with an Unknown (-32767) entry and has no null
        /// entry; non-enumeration simple types get only that entry.
        /// </summary>
        public List<KeyValuePair<object, object>> PermittedValuesForBoolAndEnums
        {
            get
            {
                //Not a coded value or list
                if (IsComplex)
                {
                    return null;
                }

                List<KeyValuePair<object, object>> codeLabelList = new List<KeyValuePair<object, object>>();
                codeLabelList.Add(new KeyValuePair<object, object>(-32767, new UnknownValue()));
                var attrDef = (SimpleAttributeDefinition)(AttributeBindingDefinition.RefAttributeDefinition);
                if (attrDef.ValueType == AttrValueTypes.Enumeration || attrDef.ValueType == AttrValueTypes.Boolean)
                {
                    // Restrict to the permitted codes when any are given. Otherwise, just use all values.
                    if (AttributeBindingDefinition.PermittedValues.Any())
                    {
                         // The join keeps the definition's order and drops codes the binding
                         // doesn't permit: definition [1, 2, 3] with permitted [3, 1] gives 1 then
                         // 3.
                         var orderedEnums =
                                from simpleAttrEnum in attrDef.PermittedValues
                                join permittedCode in AttributeBindingDefinition.PermittedValues on simpleAttrEnum.Code equals permittedCode
                                select new { simpleAttrEnum.Code, simpleAttrEnum.Label };

                        foreach (var enums in orderedEnums)
                        {
                            codeLabelList.Add(new KeyValuePair<object, object>(enums.Code, enums.Label));
                        }
                    }
                    else 
                    {
                        attrDef.PermittedValues.ForEach(item => 
                            codeLabelList.Add(new KeyValuePair<object, object>(item.Code, item.Label)));
                    }
                }
                return codeLabelList;
            }
        }

        public AttributeGroup AttributeGroup => S101AttributeGroup;

        /// <summary>
        /// Raises every bound name at once because these values are computed from the instance and
        /// the attribute's instance counts and raise no notifications of their own.
        /// </summary>
        public void RefreshProperties()
        {
            NotifyPropertyChanged("InstanceValue");
            NotifyPropertyChanged("IsPlaceholderRow");
            NotifyPropertyChanged("AddInstanceEnabled");
            NotifyPropertyChanged("DeleteInstanceEnabled");
            NotifyPropertyChanged("AddInstanceVisible");
            NotifyPropertyChanged("DeleteInstanceVisible");
            NotifyPropertyChanged("AddInstanceTooltip");
            NotifyPropertyChanged("DeleteInstanceTooltip");
            NotifyPropertyChanged("IsDirty");
            NotifyPropertyChanged("HasErrors");
            NotifyPropertyChanged("FormattedErrorMessages");
            NotifyPropertyChanged("ShowRequiredAsterisk");
            NotifyPropertyChanged("AttributeGroup");
            NotifyPropertyChanged("HasFocus");
        }

        /// <summary>
        /// Shown on a placeholder while non-null instances are fewer than the lower bound, e.g.
        /// lower bound 1 with none filled.
        /// </summary>
        public bool ShowRequiredAsterisk => IsPlaceholderRow && Attribute.CountInstancesExclNulls < AttributeBindingDefinition.MultiplicityLower;

        public AttributeBindingDefinition AttributeBindingDefinition => Attribute.AttributeBindingDefinition;

        public bool AddInstanceVisible => !IsPlaceholderRow;
        /// <summary>
        /// Delete is offered on any real row, and on a placeholder only when the attribute has more
        /// than one instance counting nulls.
        /// </summary>
        public bool DeleteInstanceVisible {
            get { 
                return Attribute.CountInstancesInclNulls > 1 ||
                     !IsPlaceholderRow;
            }
        }
        /// <summary>
        /// An upper bound of 0 means no limit; otherwise adding stays enabled below the bound, e.g.
        /// upper 2 with 2 instances disables it.
        /// </summary>
        public bool AddInstanceEnabled => Attribute.AttributeBindingDefinition.MultiplicityUpper == 0 ||
                                            Attribute.AttributeBindingDefinition.MultiplicityUpper > Attribute.CountInstancesInclNulls;
        public bool DeleteInstanceEnabled => DeleteInstanceVisible;
        public string AddInstanceTooltip
        {
            get
            {
                if (!AddInstanceEnabled)
                {
                    // The tooltip names the reached upper bound when adding is disabled.
                    return string.Format(UpperMultiplicityEquals, Attribute.AttributeBindingDefinition.MultiplicityUpper);
                }
                return AddInstance;
            }
        }
        public string DeleteInstanceTooltip
        {
            get
            {
                if (!DeleteInstanceEnabled)
                {
                    // When deleting is disabled, the tooltip gives the lower bound.
                    return string.Format(LowerMultiplicityEquals, Attribute.AttributeBindingDefinition.MultiplicityLower);
                }
                return DeleteInstance;
            }
        }
    }

    /// <summary>
    /// An <a type="IS100AttributeRowVM" /> specifically for S100 system attributes; it DOES NOT
    /// do ErrorMessage or placeholderrow overriding, but is an editable attribute.
    /// </summary>
    internal class S100SystemRowVM : FlatAttributeVM, IS100AttributeRowVM
    {
        /// <summary>
        /// System attributes keep the flat row's error and value handling; a new group object is
        /// created on every read of AttributeGroup.
        /// </summary>
        public S100SystemRowVM(FlatAttribute attr) : base(attr) { }
        public AttributeGroup AttributeGroup => new AttributeGroup() { Name = "System Attributes", Order = 1 };
    }

    /// <summary>
    /// Read-only view over a mixed list of instance rows and system rows.
    /// </summary>
    internal class S100AttributeRowVMCollectionRO : ReadOnlyObservableCollection<IS100AttributeRowVM>
    {
        public S100AttributeRowVMCollectionRO(ObservableCollection<IS100AttributeRowVM> list) : base(list) 
        {
        }
    }
}
