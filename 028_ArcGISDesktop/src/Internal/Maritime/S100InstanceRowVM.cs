/*
 * Models one row in a tree of S-100 attribute instances shown in an attribute grid. A simple row
 * holds a raw value, while a complex row's value is a JSON object that the grid builds from its
 * child rows. Each row adds itself to its parent on construction, and that parent link plus
 * ChildrenRows form the tree that error checks, visibility and level walk. An edit to
 * InstanceValue runs on a queued task: the value is converted from its display form, validated and
 * stored, each ancestor's JSON is rebuilt by the grid, the grid's models are updated, and errors
 * and bound properties are refreshed up the chain. Multiplicity bounds from the binding definition
 * drive the required marker, the add and delete buttons and their tooltips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Maritime
{
    class S100InstanceRowVM : PropertyChangedBase, IS100AttributeRowVM
    {
        /// <summary>
        /// Owning grid: it supplies the feature catalog for the group name, the top-level row list
        /// for instance counts, and the JSON built for complex ancestors.
        /// </summary>
        private S100AttributesGridVM _parentGrid;
        private object _value;
        /// <summary>
        /// Baseline value set at construction and by UpdateCachedValue; IsDirty compares the
        /// current value against it by string form.
        /// </summary>
        private object _cachedValue;
        private bool _isExpanded;
        /// <summary>
        /// While true, a complex row is never a placeholder, and its parent reports a child error.
        /// </summary>
        private bool _hasJsonParsingError;
        /// <summary>
        /// Created once per row and named after the catalog's spec string; it uses order 0, while
        /// system rows use order 1.
        /// </summary>
        private AttributeGroup _s100AttributeGroup;

        /// <summary>
        /// Filled only by child constructors; it can hold rows of several attribute codes under
        /// this complex instance.
        /// </summary>
        public List<S100InstanceRowVM> ChildrenRows { get; set; } = new List<S100InstanceRowVM>();

        private List<string> _errorMessages = new List<string>();

        /// <summary>
        /// The row joins its parent's children before validation, so when RefreshErrorMessages
        /// walks upward at the end, the parent already sees this row.
        /// </summary>
        public S100InstanceRowVM(object value, AttributeBindingDefinition attributeBindingDefinition, S100InstanceRowVM parentRow, S100AttributesGridVM parentGrid)
        {
            ParentRow = parentRow;
            if( ParentRow is not null ) ParentRow.ChildrenRows.Add(this);

            AttributeBindingDefinition = attributeBindingDefinition;
            _parentGrid = parentGrid;
            _value = value;
            // Starting the baseline at the initial value means a new row is not dirty.
            _cachedValue = value;
            _s100AttributeGroup = new() { Name = _parentGrid.FeatureModel.FeatureCatalog.S100SpecString + " Attributes", Order = 0 };
            RefreshErrorMessages();
        }

        public bool IsSimple => AttributeBindingDefinition.RefAttributeDefinition is SimpleAttributeDefinition;
        public bool IsComplex => AttributeBindingDefinition.RefAttributeDefinition is ComplexAttributeDefinition;

        /// <summary>
        /// Rebuilds this row's messages from scratch, then recurses to every ancestor so a child's
        /// new error rises as the generic child-error message. It raises no change notifications,
        /// so callers follow it with RefreshProperties.
        /// </summary>
        private void RefreshErrorMessages()
        {
            _errorMessages.Clear();

            // Counts non-placeholder peers of the same attribute code. For example, with a lower
            // bound of 1 and only an empty row, 0 < 1 adds the message.
            if (CountInstancesExclNulls < AttributeBindingDefinition.MultiplicityLower)
            {
                this._errorMessages.Add($"At least {AttributeBindingDefinition.MultiplicityLower} instance is required.");
            }

            // Value checks apply only to simple attributes; a complex row's validity comes from
            // its children.
            if (IsSimple)
            {
                var valueError = GetValueError(_value);
                if (valueError != "")
                {
                    _errorMessages.Add(valueError);
                }
            }

            var childError = S100AttributeEditorRes.OneOrMoreChildrenHaveErrors;
            // The null-conditional with == true treats a missing child list as having no child
            // errors.
            if (ChildrenRows?.Any(x=>x.HasErrors || x.HasJsonParsingError) == true)
            {
                this._errorMessages.Add(childError);
            }

            ParentRow?.RefreshErrorMessages();
        }

        /// <summary>
        /// Walks from the direct parent up to the root and stores the grid's rebuilt JSON in each
        /// ancestor. The field is written directly, so no notification is raised here.
        /// </summary>
        public void UpdateParentsJSONValue()
        {
            S100InstanceRowVM row = this;
            while ((row = row.ParentRow) is not null)
            {
                var jObject = this._parentGrid.CreateComplexAttributesJSON(row);
                row._value = jObject;
            }
        }

        /// <summary>
        /// Refreshes this row, then at each ancestor level recomputes errors for all of that
        /// ancestor's children before raising properties on the ancestor and those children.
        /// Siblings are included because their counts and required markers depend on this row.
        /// </summary>
        public void RefreshAllSiblingsAndParents()
        {
            this.RefreshErrorMessages();
            this.RefreshProperties();
            S100InstanceRowVM row = this;
            while ((row = row.ParentRow) is not null)
            {
                row.ChildrenRows.ForEach(x=> x.RefreshErrorMessages());
                row.RefreshProperties();
                row.ChildrenRows.ForEach(x=>x.RefreshProperties());
            }
        }

        /// <summary>
        /// A simple row is a placeholder while its value is null. A complex row is one when every
        /// child is a placeholder, which includes having no children, unless its JSON failed to
        /// parse.
        /// </summary>
        public bool IsPlaceholderRow
        {
            get
            {
                if( IsSimple )
                {
                    return _value == null;
                }
                else if (!HasJsonParsingError)
                {
                    return ChildrenRows.All(x=> x.IsPlaceholderRow);
                }
                return false;
            }
        }

        /// <summary>
        /// Coded types become key/label pairs for a selection list. Null gives key -1 with no
        /// label, an unknown value gives the grid's Unknown key, a value matching a permitted code
        /// gives that code and its label, and an unmatched value is paired with itself. Other types
        /// pass through unchanged.
        /// </summary>
        private object ConvertAttributeValueToDisplayObject(object value)
        {
            if (AttributeBindingDefinition.RefAttributeDefinition is SimpleAttributeDefinition simpleAttr)
            {
                if (simpleAttr.ValueType == AttrValueTypes.Enumeration ||
                    simpleAttr.ValueType == AttrValueTypes.None ||
                    simpleAttr.ValueType == AttrValueTypes.S100_CodeList)
                {
                    if (value is null)
                    {
                        return new KeyValuePair<object, object>(-1, null);
                    }
                    if (value is UnknownValue)
                    {
                        return new KeyValuePair<object, object>(GdbDataSource.Unknown, value);
                    }
                    // Matching by text lets a stored value of another numeric type, or a string,
                    // still find its code.
                    var permittedValueForCurrentValue = (simpleAttr.PermittedValues.FirstOrDefault(item => item.Code.ToString() == value.ToString()));
                    if ( permittedValueForCurrentValue != null)
                    {
                        return new KeyValuePair<object, object>(permittedValueForCurrentValue.Code, permittedValueForCurrentValue.Label);
                    }
                    return new KeyValuePair<object, object>(value, value);
                }
            }
            return value;
        }

        /// <summary>
        /// Reverses the display conversion. Anything whose text equals the Unknown key becomes a
        /// new UnknownValue, and for coded types a key/label pair yields its key. Everything else,
        /// including booleans and typed text, is returned as given.
        /// </summary>
        private object ConvertDisplayObjectToAttributeValue(object value)
        {
            if (value.ToString() == GdbDataSource.Unknown.ToString())
            {
                return new UnknownValue();
            }
            else if (!(value is UnknownValue))
            {
                if (this.AttributeBindingDefinition.RefAttributeDefinition is SimpleAttributeDefinition simpleAttr)
                {
                    if (simpleAttr.ValueType == AttrValueTypes.Enumeration ||
                        simpleAttr.ValueType == AttrValueTypes.None ||
                        simpleAttr.ValueType == AttrValueTypes.S100_CodeList)
                    {
                        if (value is KeyValuePair<object,object> keyValuePair)
                        {
                            if (keyValuePair.Key.ToString() == GdbDataSource.Unknown.ToString())
                            {
                                return new UnknownValue();
                            }
                            return keyValuePair.Key;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Builds the choices offered on simple rows; complex rows get null. An Unknown entry comes
        /// first when the attribute allows it. When the binding restricts codes, the Join keeps
        /// only catalog values whose codes the binding lists, in catalog order, and a code the
        /// binding lists twice appears twice. Other value types get only the Unknown entry, if any.
        /// </summary>
        public List<KeyValuePair<object, object>> PermittedValuesForBoolAndEnums
        {
            get
            {
                if (IsComplex)
                {
                    return null;
                }

                var codeLabelList = new List<KeyValuePair<object, object>>();
                var simpleAttr = (SimpleAttributeDefinition)AttributeBindingDefinition.RefAttributeDefinition;

                if (simpleAttr.AllowUnknown == true)
                {
                    codeLabelList.Add(new KeyValuePair<object, object>(GdbDataSource.Unknown, new UnknownValue()));
                }

                // Booleans list the catalog's False/True codes 0 and 1, the form their values are held in.
                if (simpleAttr.ValueType == AttrValueTypes.Enumeration ||
                    simpleAttr.ValueType == AttrValueTypes.Boolean ||
                    simpleAttr.ValueType == AttrValueTypes.None ||
                    simpleAttr.ValueType == AttrValueTypes.S100_CodeList)
                {
                    if (AttributeBindingDefinition.PermittedValues.Any())
                    {
                        foreach (var code in simpleAttr.PermittedValues
                            .Join(AttributeBindingDefinition.PermittedValues
                            , simpleAttrEnum => simpleAttrEnum.Code
                                , permittedValueCode => permittedValueCode
                                    , (enumSimpleAttr, permittedCode) => new { code = enumSimpleAttr.Code, label = enumSimpleAttr.Label }))
                        {
                            codeLabelList.Add(new KeyValuePair<object, object>(code.code, code.label));
                        }
                    }
                    else
                    {
                        simpleAttr.PermittedValues.ForEach(item => codeLabelList.Add(new KeyValuePair<object, object>(item.Code, item.Label)));
                    }
                }

                return codeLabelList;
            }
        }

        /// <summary>
        /// Raises notifications for every derived property, since most are computed from the value,
        /// the children and the counts and have no setters of their own.
        /// </summary>
        public void RefreshProperties()
        {
            NotifyPropertyChanged(nameof(InstanceValue));
            NotifyPropertyChanged(nameof(IsPlaceholderRow));
            NotifyPropertyChanged(nameof(AddInstanceEnabled));
            NotifyPropertyChanged(nameof(DeleteInstanceEnabled));
            NotifyPropertyChanged(nameof(AddInstanceVisible));
            NotifyPropertyChanged(nameof(DeleteInstanceVisible));
            NotifyPropertyChanged(nameof(AddInstanceTooltip));
            NotifyPropertyChanged(nameof(DeleteInstanceTooltip));
            NotifyPropertyChanged(nameof(IsDirty));
            NotifyPropertyChanged(nameof(HasErrors));
            NotifyPropertyChanged(nameof(FormattedErrorMessages));
            NotifyPropertyChanged(nameof(ShowRequiredAsterisk));
            NotifyPropertyChanged(nameof(AttributeGroup));
            NotifyPropertyChanged(nameof(HasFocus));
            NotifyPropertyChanged(nameof(FormattedJSONString));
            NotifyPropertyChanged(nameof(UnformattedJSONString));
        }

        public object InstanceValue
        {
            get
            {
                // Complex rows show no value of their own; their content appears in the JSON
                // strings.
                if (IsComplex)
                {
                    return null;
                }
                return ConvertAttributeValueToDisplayObject(_value);
            }
            set
            {
                // The setter returns at once and the update runs on the queued task, so the getter
                // may still return the old value right after the assignment.
                _ = QueuedTask.Run(() =>
                {
                    if (IsComplex)
                    {
                        return;
                    }
                    // Compares against the current display form, so choosing the pair or value
                    // already shown does nothing.
                    if (value.Equals(InstanceValue))
                    {
                        return;
                    }
                    var attributeValue = ConvertDisplayObjectToAttributeValue(value);
                    // Invalid input is dropped: the stored value and its errors stay as they were.
                    if (GetValueError(attributeValue) != "")
                    {
                        return;
                    }
                    // The value is stored before errors are recomputed, because
                    // RefreshErrorMessages reads it for validation and placeholder counts.
                    SetProperty(ref _value, attributeValue, nameof(InstanceValue));
                    UpdateParentsJSONValue();
                    _parentGrid.UpdateAttributeModels();
                    RefreshAllSiblingsAndParents();
                });
            }
        }

        public object Value {
            get => _value;
        }

        /// <summary>
        /// Returns an empty string when the value is acceptable. Null, unknown and DBNull always
        /// pass, as do value types other than Boolean, Enumeration, Integer and Real. The cast
        /// requires a simple row, which both callers ensure.
        /// </summary>
        private string GetValueError(object value)
        {
            if (value is null || value is UnknownValue || value is DBNull)
            {
                return "";
            }

            var attrDef = (SimpleAttributeDefinition)AttributeBindingDefinition.RefAttributeDefinition;
            var message = "";
            switch (attrDef.ValueType)
            {
                case AttrValueTypes.Boolean:
                case AttrValueTypes.Enumeration:
                    {
                        // Matches by text against the offered list, so the Unknown entry counts
                        // too. For example, code 2 is valid only if some key prints as "2".
                        if (PermittedValuesForBoolAndEnums.Count(x => x.Key.ToString() == value.ToString()) == 0)
                        {
                            message = "Not a valid code value!";
                        }
                        break;
                    }
                case AttrValueTypes.Integer:
                    {
                        int i;
                        // A sign and the thousands separators of the current culture are allowed, so
                        // "1,000" is accepted in en-US while a decimal point is rejected.
                        if (!int.TryParse(value.ToString(), System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.CurrentCulture, out i))
                        {
                            message = "Not a valid integer value!";
                        }
                        break;
                    }
                case AttrValueTypes.Real:
                    {
                        double d;
                        // Uses the current culture's decimal and group separators, so "1,5" is a
                        // valid real in cultures that use a comma as the decimal separator.
                        if (!double.TryParse(value.ToString(), out d))
                        {
                            message = "Not a valid real value!";
                        }
                        break;
                    }
            }
            return message;
        }

        public string FormattedJSONString
        {
            get
            {
                // Only complex rows with a stored value serialize it; indentation suits a
                // multi-line display.
                if (!IsComplex)
                {
                    return "";
                }
                if (this._value == null)
                {
                    return "";
                }
                return JToken.FromObject(this._value).ToString(Formatting.Indented);
            }
        }

        public string UnformattedJSONString
        {
            get
            {
                // Same content as FormattedJSONString, written on a single line.
                if (!IsComplex)
                {
                    return "";
                }
                if (this._value == null)
                {
                    return "";
                }
                return JToken.FromObject(this._value).ToString(Formatting.None);
            }
        }

        /// <summary>
        /// Compares string forms, so int 1 and string "1" count as unchanged, and null against null
        /// is clean.
        /// </summary>
        public bool IsDirty => _cachedValue?.ToString() != _value?.ToString();

        /// <summary>
        /// Makes the current value the new baseline and refreshes properties so IsDirty clears.
        /// </summary>
        public void UpdateCachedValue()
        {
            _cachedValue = _value;
            RefreshProperties();
        }

        public S100InstanceRowVM ParentRow { get; }

        /// <summary>
        /// Only direct children are told to recompute; each child's IsVisible setter then passes
        /// the change further down.
        /// </summary>
        public bool IsExpanded { 
            get => _isExpanded; 
            set { 
                _isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
                foreach (var child in ChildrenRows)
                {
                    child.IsVisible = _isExpanded;
                }
            } 
        }

        /// <summary>
        /// A row is visible when it is a root or its parent is both visible and expanded.
        /// </summary>
        public bool IsVisible
        {
            get => ParentRow is null || (ParentRow.IsVisible && ParentRow.IsExpanded);
            // Assigning only raises the notification and pushes the recomputed state to children;
            // the getter decides the actual value.
            private set {
                NotifyPropertyChanged(nameof(IsVisible));
                foreach (var child in ChildrenRows)
                {
                    child.IsVisible = IsVisible && IsExpanded;
                }
            }
        }
        /// <summary>
        /// Depth in the tree, counted by walking parents on each read: 0 for a top-level row, 1 for
        /// its children, and so on.
        /// </summary>
        public int Level { 
            get 
            {
                var level = 0;
                var parent = ParentRow;
                while (parent != null)
                {
                    parent = parent.ParentRow;
                    level++;
                }
                return level;
            }
        }

        /// <summary>
        /// Setting this raises no change notification; bindings see the new value only at the next
        /// RefreshProperties.
        /// </summary>
        public bool HasFocus { get; set; }

        public string FormattedErrorMessages
        {
            get
            {
                // Messages are joined with newlines, and the result is empty whenever HasErrors
                // suppresses them.
                if (!HasErrors) return "";
                return String.Join("\n", _errorMessages);
            }
        }

        public bool HasErrors
        {
            get
            {
                // Errors stay hidden while the parent is an empty placeholder, so the children of
                // an unfilled complex attribute are not flagged.
                if(ParentRow != null && ParentRow.IsPlaceholderRow ) return false;
                return _errorMessages.Count > 0;
            }
        }

        public bool HasJsonParsingError
        {
            get => _hasJsonParsingError;
            set
            {
                SetProperty(ref _hasJsonParsingError, value);
            }
        }

        public int CountInstancesExclNulls
        {
            get 
            {
                // Peers are the grid's root rows for a top-level row, or the parent's children
                // otherwise; the row counts itself when it is filled.
                if (ParentRow == null)
                {
                    return _parentGrid.S100AttributeRows.Count(row => row is S100InstanceRowVM instance && instance.ParentRow == null && !instance.IsPlaceholderRow && instance.AttributeBindingDefinition.RefAttributeCode == AttributeBindingDefinition.RefAttributeCode);
                }
                else
                {
                    return ParentRow.ChildrenRows.Count(row => !row.IsPlaceholderRow && row.AttributeBindingDefinition.RefAttributeCode == AttributeBindingDefinition.RefAttributeCode);
                }
            }
        }

        public int CountInstancesInclNulls
        {
            get
            {
                // Counts the same peers but includes placeholders. For example, two filled rows
                // and one empty row of a code give 3 here and 2 in CountInstancesExclNulls.
                if (ParentRow == null)
                {
                    return _parentGrid.S100AttributeRows.Count(row => row is S100InstanceRowVM instance && instance.ParentRow == null && instance.AttributeBindingDefinition.RefAttributeCode == AttributeBindingDefinition.RefAttributeCode);
                }
                else
                {
                    return ParentRow.ChildrenRows.Count(row => row.AttributeBindingDefinition.RefAttributeCode == AttributeBindingDefinition.RefAttributeCode);
                }
            }
        }

        public bool ShowRequiredAsterisk
        {
            get
            {
                // Marks only an empty row, and only while fewer filled instances exist than the
                // lower bound.
                return IsPlaceholderRow && CountInstancesExclNulls < AttributeBindingDefinition.MultiplicityLower;
            }
        }

        public AttributeBindingDefinition AttributeBindingDefinition { get; }

        public bool AddInstanceVisible
        {
            get
            {
                // Adding is offered only from a filled row.
                return !IsPlaceholderRow;
            }
        }

        public bool DeleteInstanceVisible
        {
            get
            {
                // A filled row can always be deleted, and an empty row only when its code has
                // other rows. A lone empty row has a count of 1, so the button is hidden.
                return CountInstancesInclNulls > 1 || !IsPlaceholderRow;
            }
        }

        public bool AddInstanceEnabled
        {
            get
            {
                // An upper bound of 0 sets no limit. Otherwise adding stays possible while fewer
                // rows exist than the bound, placeholders included; for example, an upper bound of
                // 2 with 2 rows disables it.
                return AttributeBindingDefinition.MultiplicityUpper == 0 || AttributeBindingDefinition.MultiplicityUpper > CountInstancesInclNulls;
            }
        }

        public bool DeleteInstanceEnabled
        {
            get
            {
                // This mirrors visibility, so a shown delete button is never disabled.
                return DeleteInstanceVisible;
            }
        }

        public string AddInstanceTooltip
        {
            get
            {
                if (!AddInstanceEnabled)
                {
                    // When the limit is reached, the tooltip states the upper bound instead of the
                    // plain add text.
                    return String.Format(S100AttributeEditorRes.UpperMultiplicityEquals, AttributeBindingDefinition.MultiplicityUpper);
                }
                return S100AttributeEditorRes.AddInstance;
            }
        }

        public string DeleteInstanceTooltip
        {
            get
            {
                if (!DeleteInstanceEnabled)
                {
                    return String.Format(S100AttributeEditorRes.LowerMultiplicityEquals, AttributeBindingDefinition.MultiplicityLower);
                }
                return S100AttributeEditorRes.DeleteInstance;
            }
        }

        public AttributeGroup S100AttributeGroup
        {
            get
            {
                return _s100AttributeGroup;
            }
        }

        public AttributeGroup AttributeGroup
        {
            get
            {
                // The grid reads grouping through the row interface; this returns the same object
                // as S100AttributeGroup.
                return S100AttributeGroup;
            }
        }

        /// <summary>
        /// This is true for every instance row; whether an Unknown choice is actually offered is
        /// decided per attribute in PermittedValuesForBoolAndEnums.
        /// </summary>
        public bool SupportsUnknownValue => true;
    }
}
