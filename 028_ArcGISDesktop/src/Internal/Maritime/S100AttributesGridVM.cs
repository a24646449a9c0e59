/*
 * Turns one feature's stored attribute values into a flat, ordered list of editable grid rows and
 * writes edits back to the feature. Load parses each attribute: comma-joined text for multi-valued
 * simple attributes, JSON arrays of objects for complex ones. It appends rows depth-first, so
 * every complex row is directly followed by all its descendants, and then appends the system
 * attribute rows. Add, delete and cleanup edits change that list under _collectionLock, with row
 * change handlers detached during the edit and reattached afterwards, and then recompute IsValid
 * and IsDirty. UpdateAttributeModels goes the other way: it serializes the top-level rows through
 * GetUpdatedValueForAttributeModel and CreateComplexAttributesJSON and writes any changed value to
 * the feature. Load must run before any other call, because FeatureModel is only set there.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.S100;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.Maritime
{
    /// <summary>
    /// Row order in the list is also tree order: each complex instance row is followed by its whole
    /// subtree, and the index arithmetic in the add and delete paths (row index plus
    /// CountChildrenRows plus one) depends on that layout.
    /// </summary>
    internal class S100AttributesGridVM:PropertyChangedBase
    {
        /// <summary>
        /// The only mutable store of rows; the bindable read-only wrapper views this same list, so
        /// rows are added and removed here and the list is never replaced.
        /// </summary>
        private ObservableCollection<IS100AttributeRowVM> _attributeRows = new ObservableCollection<IS100AttributeRowVM>();

        /// <summary>
        /// Kept from Load so that UpdateDirtyAndValidFlags can tell whether anything has been
        /// loaded yet.
        /// </summary>
        private FlatAttributesModel _systemAttributes;

        // ReadOnly (bindable) collection for attribute rows
        private S100AttributeRowVMCollectionRO _attributeRowsRO;
        // Property to bind the changes. RO because we only create and add/remove items from the source collection as needed,
        // typically we don't replace/fill the collection
        internal S100AttributeRowVMCollectionRO S100AttributeRows
        {
            get
            {
                // Pairs the bindable view with _collectionLock on each read; every writer in this
                // class locks that same object, so the lock instance must not be swapped.
                _collectionBindingHelper.EnableCollectionSynchronization(_attributeRowsRO, _collectionLock);
                return _attributeRowsRO;
            }
        }

        internal S100AttributesGridVM()
        {
            // The wrapper is built once over the backing list, so it stays valid when Load clears
            // and refills that list.
            _attributeRowsRO = new S100AttributeRowVMCollectionRO(_attributeRows);
        }

        private object _collectionLock = new object();

        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        /// <summary>
        /// Set only by Load; UpdateAttributeModels and UpdateDirtyAndValidFlags read it without a
        /// null check, so they need a prior Load.
        /// </summary>
        internal S100FeatureModel FeatureModel { get; private set; }

        /// <summary>
        /// Converts one textual element to a typed value according to the definition's value type.
        /// Boolean, Integer and Enumeration all parse as int, Real as double and DateTime as a
        /// date, all with invariant culture; any other type returns the text unchanged. For
        /// example, "3" as Integer gives 3 and "2.5" as Real gives 2.5. Unparsable text such as
        /// "abc" as Integer sets the error flag and is returned as the raw string, so the row still
        /// shows what was stored.
        /// </summary>
        object StringToValueObject(string strVal, SimpleAttributeDefinition attrDefn, out bool hasJsonParsingError)
        {
            hasJsonParsingError = false;
            // Compared by string form, before any type check, so the unknown sentinel becomes an
            // UnknownValue marker for every value type; the write-back paths turn it back with
            // GdbDataSource.GetUnknownValue.
            if (strVal == GdbDataSource.Unknown.ToString())
                return new UnknownValue();

            switch (attrDefn.ValueType)
            {
                case AttrValueTypes.Boolean:
                case AttrValueTypes.Integer:
                case AttrValueTypes.Enumeration:
                    {
                        int val;
                        if (int.TryParse(strVal.ToString(), System.Globalization.CultureInfo.InvariantCulture, out val))
                            return val;
                        else
                        {
                            hasJsonParsingError = true;
                        }
                        break;
                    }
                case AttrValueTypes.Real:
                    {
                        double val;
                        if (double.TryParse(strVal.ToString(), System.Globalization.CultureInfo.InvariantCulture, out val))
                            return val;
                        else
                        {
                            hasJsonParsingError = true;
                        }
                        break;
                    }
                case AttrValueTypes.DateTime:
                    {
                        DateTime val;
                        if (DateTime.TryParse(strVal.ToString(), System.Globalization.CultureInfo.InvariantCulture, out val))
                            return val;
                        else
                        {
                            hasJsonParsingError = true;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Reached both by types that are not parsed and after a failed parse; in both cases
            // the caller gets the original text.
            return strVal;
        }

        /// <summary>
        /// Rebuilds all rows from the feature model: instance rows for each attribute in model
        /// order, then system rows, then flags and change subscriptions. A DBNull simple value
        /// gives a single row with a null value.
        /// </summary>
        public void Load(S100FeatureModel fm, FlatAttributesModel systemAttributes)
        {
            FeatureModel = fm;
            _systemAttributes = systemAttributes;

            // The whole rebuild runs under the collection lock, so a binding reader never sees a
            // half-filled list.
            lock (_collectionLock)
            {
                _attributeRows.Clear();

                foreach (var attrModel in fm.Attributes)
                {
                    var attrVal = attrModel.GDBAttribute.CurrentValue;

                    // Simple attributes become one row per value. A null value gives one empty
                    // row, and a non-null value is split or converted below.
                    if (attrModel.IsSimple)
                    {
                        // simple and null value
                        if (attrVal is System.DBNull)
                            _attributeRows.Add(new S100InstanceRowVM(null, attrModel.AttributeBindingDefinition, null, this));

                        // simple and not null value
                        else
                        {
                            // The simple definition supplies the value type that
                            // StringToValueObject parses by.
                            var refAttrDefn = (SimpleAttributeDefinition)attrModel.AttributeBindingDefinition.RefAttributeDefinition;

                            // Any upper multiplicity other than 1 (including 0) means the value is
                            // stored as comma-joined text. For example, "1,4,7" on an Integer
                            // attribute yields three sibling rows holding 1, 4 and 7, each flagged
                            // separately if its element fails to parse.
                            if (attrModel.AttributeBindingDefinition.MultiplicityUpper != 1)
                            {
                                var attrValVector = attrVal.ToString().Split(',');

                                foreach (var attrValElem in attrValVector)
                                {
                                    var val = StringToValueObject(attrValElem, refAttrDefn, out bool hasJsonParsingError);
                                    _attributeRows.Add(new S100InstanceRowVM(val, attrModel.AttributeBindingDefinition, null, this)
                                    {
                                        HasJsonParsingError = hasJsonParsingError
                                    });
                                }
                            }
                            else
                            {
                                // Converting with invariant culture first makes a stored double
                                // such as 2.5 come back as "2.5", which the invariant parse in
                                // StringToValueObject reads back correctly.
                                var val = StringToValueObject(Convert.ToString(attrVal, System.Globalization.CultureInfo.InvariantCulture), refAttrDefn, out bool hasJsonParsingError);
                                _attributeRows.Add(new S100InstanceRowVM(val, attrModel.AttributeBindingDefinition, null, this)
                                {
                                    HasJsonParsingError = hasJsonParsingError
                                });
                            }
                        }
                    }
                    else
                    {
                        // Complex attributes hold a JSON array of objects. A null or DBNull value
                        // leaves jToken null, which CreateRowsFromComplexAttribute turns into one
                        // empty instance with empty sub-rows.
                        JToken jToken = null;

                        try
                        {
                            if (attrVal != null && !(attrVal is System.DBNull))
                                jToken = Newtonsoft.Json.Linq.JToken.Parse(attrVal.ToString().Trim());

                            CreateRowsFromComplexAttribute(jToken, attrModel.AttributeBindingDefinition, fm.FeatureCatalog, null);
                        }
                        catch (JsonReaderException)
                        {
                            // Text that is not valid JSON becomes a single flagged row holding the
                            // raw text, with no child rows.
                            _attributeRows.Add(new S100InstanceRowVM(attrVal.ToString(), attrModel.AttributeBindingDefinition, null, this) { HasJsonParsingError = true });
                        }
                    }
                }

                #region System attributes
                // System rows always come after every feature attribute row, so index-based edits
                // on instance rows never have to step over them.
                foreach (var sysAttr in systemAttributes.Attributes)
                {
                    _attributeRows.Add(new S100SystemRowVM(sysAttr));
                }
                #endregion

                // Unsubscribing before subscribing leaves each row with exactly one handler;
                // removing a handler that was never attached is a no-op.
                UpdateDirtyAndValidFlags();
                UnsubscribeAllRowsChanges();
                SubscribeAllRowsChanges();
            }

            // Runs after the lock is released and after every row exists, so each row can refresh
            // against its complete sibling and parent set.
            foreach (var row in _attributeRows)
            {
                var instRow = row as S100InstanceRowVM;

                if (instRow != null)
                    instRow.RefreshAllSiblingsAndParents();
            }
        }

        /// <summary>
        /// Appends rows for one complex attribute in depth-first order. For each instance object it
        /// adds the instance row, then the rows for each sub-attribute binding in definition order,
        /// recursing for nested complex ones. For example, [{"a":[1,2]}] with a simple
        /// sub-attribute a and a complex sub-attribute b gives the instance row, rows a=1 and a=2,
        /// then an empty b instance with its own empty sub-rows.
        /// </summary>
        void CreateRowsFromComplexAttribute(JToken jToken, AttributeBindingDefinition complexAttrBindingDefn, FeatureCatalog featureCatalog, S100InstanceRowVM parentRow)
        {
            var listJTokens = new List<JToken>();

            // A token that is not an array becomes one flagged row holding its text, and no child
            // rows are built.
            if (jToken != null && !(jToken is JArray))
            {
                _attributeRows.Add(new S100InstanceRowVM(jToken.ToString(), complexAttrBindingDefn, parentRow, this) { HasJsonParsingError = true });
                return;
            }

            // A missing or empty array is treated as one null element, so the attribute still
            // shows one empty instance to fill in.
            if (jToken == null || ((JArray)jToken).Count == 0)
                listJTokens.Add(null);
            else
            {
                foreach (var elem in ((JArray)jToken))
                    listJTokens.Add(elem);

                // Exceeding the upper multiplicity only writes a debug line; every element is
                // still given rows, and an upper bound of 0 skips the check.
                if (complexAttrBindingDefn.MultiplicityUpper != 0)
                {
                    var actualMultiplicity = listJTokens.Count;
                    var upperMultiplicity = complexAttrBindingDefn.MultiplicityUpper;

                    if (actualMultiplicity > upperMultiplicity)
                        System.Diagnostics.Debug.WriteLine($"complex attribute: {complexAttrBindingDefn.RefAttributeCode}, actualMultiplicity: {actualMultiplicity}, upperMultiplicity: {upperMultiplicity}");
                }
            }

            var complexAttrDefn = (ComplexAttributeDefinition)complexAttrBindingDefn.RefAttributeDefinition;

            foreach (var listElem in listJTokens)
            {
                // A non-object element inside the array, such as a bare number, becomes a flagged
                // row with no children.
                if (!(listElem is JObject) && listElem != null)
                {
                    _attributeRows.Add(new S100InstanceRowVM(listElem.ToString(), complexAttrBindingDefn, parentRow, this) { HasJsonParsingError = true });
                    continue;
                }

                // A null element casts to a null JObject, which gives an empty instance; the null
                // check below then sends every sub-attribute to the empty branch.
                var jObjectThis = (JObject)listElem;
                // The instance row keeps the parsed JObject as its value, which is what
                // GetUpdatedValueForAttributeModel later reads back.
                var complexRowInstance = new S100InstanceRowVM(jObjectThis, complexAttrBindingDefn, parentRow, this);
                _attributeRows.Add(complexRowInstance);

                foreach (var subAttrBindingDefn in complexAttrDefn.AttributeBindings)
                {
                    var attrCode = subAttrBindingDefn.RefAttributeCode;

                    JToken jToken2;
                    // Sub-attribute values are looked up by the attribute code as the JSON
                    // property name, with an exact-case key match.
                    if (jObjectThis != null && jObjectThis.TryGetValue(attrCode, out jToken2))
                    {
                        // Simple sub-attribute values must be JSON arrays, even when there is only
                        // one value.
                        if (featureCatalog.IsSimple(attrCode))
                        {
                            // simple and not null value
                            // simple and null value
                            var jArray = jToken2 as JArray;

                            // A non-array value becomes one flagged row holding its text, and an
                            // empty array becomes one empty row.
                            if (jArray == null)
                            {
                                _attributeRows.Add(new S100InstanceRowVM(jToken2.ToString(), subAttrBindingDefn, complexRowInstance, this) { HasJsonParsingError = true });
                            }
                            else if (jArray.Count == 0)
                                _attributeRows.Add(new S100InstanceRowVM(null, subAttrBindingDefn, complexRowInstance, this));
                            else
                            {
                                foreach (var val in jArray)
                                {
                                    // Each element is rendered to invariant text and parsed again
                                    // by StringToValueObject, so nested values get the same typing
                                    // and error flags as top-level ones.
                                    string strVal = ((JValue)val).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    var elementValue = StringToValueObject(strVal, (SimpleAttributeDefinition)subAttrBindingDefn.RefAttributeDefinition, out bool hasJsonParsingError);
                                    _attributeRows.Add(new S100InstanceRowVM(elementValue, subAttrBindingDefn, complexRowInstance, this) { HasJsonParsingError = hasJsonParsingError });
                                }
                            }
                        }
                        else
                        {
                            // A nested complex sub-attribute recurses, with the current instance
                            // row as its parent.
                            CreateRowsFromComplexAttribute(jToken2, subAttrBindingDefn, featureCatalog, complexRowInstance);
                        }
                    }
                    else
                    {
                        // A sub-attribute absent from the object still gets a row: an empty simple
                        // row, or an empty complex subtree.
                        if (featureCatalog.IsSimple(attrCode))
                        {
                            _attributeRows.Add(new S100InstanceRowVM(null, subAttrBindingDefn, complexRowInstance, this));
                        }
                        else
                        {
                            CreateRowsFromComplexAttribute(null, subAttrBindingDefn, featureCatalog, complexRowInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order matters: handlers come off before the list changes and go back on afterwards,
        /// so the newly inserted rows get handlers too, and the flags are recomputed last against
        /// the final list.
        /// </summary>
        internal void AddInstanceFromRowAt(int currentRowIndex)
        {
            UnsubscribeAllRowsChanges();
            AddInstanceFromRowAtImpl(currentRowIndex);
            SubscribeAllRowsChanges();
            UpdateDirtyAndValidFlags();
        }
        void AddInstanceFromRowAtImpl(int currentRowIndex)
        {
            lock (_collectionLock)
            {
                // The index must point at an instance row; system rows are not S100InstanceRowVM
                // and would fail this cast.
                var currentAttributeInstanceRow = (S100InstanceRowVM)_attributeRows[currentRowIndex];

                if (currentAttributeInstanceRow.IsPlaceholderRow)
                {
                    // Don't do anything if we're on a placeholder row that doesn't represent a real instance value
                }
                else
                {
                    // The new instance goes right after the current instance's whole subtree. For
                    // example, an instance at index 4 with 3 descendant rows gets its sibling
                    // inserted at index 8.
                    var newRowIndex = currentRowIndex + CountChildrenRows(currentAttributeInstanceRow) + 1;
                    InsertRowFromReferenceRow(currentAttributeInstanceRow, newRowIndex, true);
                }
            }
        }

        /// <summary>
        /// Deletes the instance at rowIndex with its subtree, focuses whatever row then sits at
        /// that index, and writes the result back to the feature.
        /// </summary>
        internal void DeleteRowAt(int rowIndex)
        {
            UnsubscribeAllRowsChanges();
            DeleteRowAtImpl(rowIndex, true);
            // After the delete, this index holds the row that followed the deleted subtree, or the
            // empty replacement that DeleteRowAtImpl inserted when the last instance was removed.
            var instRow = _attributeRows[rowIndex] as S100InstanceRowVM;
            if (instRow != null)
            {
                // Set a flag so that the control can focus on the row
                instRow.HasFocus = true;
                // Flat attributes uses column binding with conditional formats,
                // so we need to notify these bindings otherwise the color doesn't update
                instRow.RefreshProperties();
            }
            SubscribeAllRowsChanges();
            // Writes the changed attribute values back to the feature before the flags are
            // refreshed from the inspector.
            UpdateAttributeModels();
            UpdateDirtyAndValidFlags();
        }

        /// <summary>
        /// Removes an instance row and its descendants. If it is the last instance of its
        /// attribute, an empty replacement is inserted first so that the attribute keeps a row.
        /// </summary>
        private void DeleteRowAtImpl(int rowIndex, bool updateParentRows)
        {
            lock (_collectionLock)
            {
                var instRow = _attributeRows[rowIndex] as S100InstanceRowVM;
                if (instRow == null)
                    return;

                // The replacement is inserted after the subtree so that the removals below shift
                // it into place. For example, a row at 5 with 2 descendants gets its replacement
                // at 8, and removing rows 5 to 7 moves it to 5.
                if (instRow.CountInstancesInclNulls == 1)
                {
                    var newRowIndex = rowIndex + CountChildrenRows(instRow) + 1;
                    InsertRowFromReferenceRow(instRow, newRowIndex, false);
                }

                // The row is also detached from its parent's ChildrenRows, so later subtree counts
                // and JSON rebuilds of the parent leave it out.
                _attributeRows.RemoveAt(rowIndex);
                instRow.ParentRow?.ChildrenRows.Remove(instRow);

                // Descendants are removed at the same index, because each removal shifts the next
                // descendant down. The bound stays constant because the deleted row's own
                // ChildrenRows is not touched.
                for (int i = 0; i < CountChildrenRows(instRow); i++)
                    _attributeRows.RemoveAt(rowIndex); // intentional

                // Bulk cleanup passes false and skips updating the parents' JSON and refreshing
                // siblings for each row.
                if (updateParentRows)
                {
                    instRow.UpdateParentsJSONValue();
                    instRow.RefreshAllSiblingsAndParents();
                }
            }
        }

        /// <summary>
        /// Removes empty rows, walking from the end so that the indexes of rows not yet visited
        /// stay valid after each deletion.
        /// </summary>
        internal void CleanupNullRows()
        {
            UnsubscribeAllRowsChanges();

            for (int i = _attributeRows.Count - 1; i >= 0; i--)
            {
                var instRow = _attributeRows[i] as S100InstanceRowVM;
                if (instRow != null && instRow.IsPlaceholderRow)
                    DeleteRowAtImpl(i, false);
            }

            SubscribeAllRowsChanges();
            UpdateDirtyAndValidFlags();
        }

        /// <summary>
        /// Detaches the shared handler from both instance and system rows; other row types are
        /// skipped.
        /// </summary>
        private void UnsubscribeAllRowsChanges()
        {
            foreach (var row in _attributeRows)
            {
                var instRow = row as S100InstanceRowVM;
                if (instRow != null)
                {
                    instRow.PropertyChanged -= Row_PropertyChanged;
                }

                var sysRow = row as S100SystemRowVM;
                if (sysRow != null)
                {
                    sysRow.PropertyChanged -= Row_PropertyChanged;
                }

            }
        }

        /// <summary>
        /// Attaches the same handler to every instance and system row currently in the list, so
        /// rows added later are covered only by calling this again.
        /// </summary>
        private void SubscribeAllRowsChanges()
        {
            foreach (var row in _attributeRows)
            {
                var instRow = row as S100InstanceRowVM;
                if (instRow != null)
                {
                    instRow.PropertyChanged += Row_PropertyChanged;
                }

                var sysRow = row as S100SystemRowVM;
                if (sysRow != null)
                {
                    sysRow.PropertyChanged += Row_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// System rows trigger a flag update on IsDirty or IsValid changes, and instance rows only
        /// on IsDirty changes; instance errors are picked up when the edit methods recompute the
        /// flags.
        /// </summary>
        private void Row_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var row = (IS100AttributeRowVM)sender;

            var sysRow = sender as S100SystemRowVM;
            if (sysRow != null)
            {
                if (e.PropertyName == "IsDirty")
                {
                    UpdateDirtyAndValidFlags();
                }

                if (e.PropertyName == "IsValid")
                {
                    UpdateDirtyAndValidFlags();
                }
            }


            var instRow = sender as S100InstanceRowVM;
            if (instRow != null)
            {
                if (e.PropertyName == "IsDirty")
                {
                    UpdateDirtyAndValidFlags();
                }
            }
        }

        /// <summary>
        /// Expands the given row and recursively expands its complex child rows that have errors or are required placeholders.
        /// </summary>
        /// <param name="row"></param>
        private void ExpandRow(S100InstanceRowVM row)
        {
            row.IsExpanded = true;
            // Only the direct children (one level deeper) are candidates, so deeper rows open only
            // when their own parent qualified.
            ExpandRows(row.ChildrenRows, row.Level+1);
        }

        /// <summary>
        /// Opens only complex rows at the given level that have errors, or that are empty while
        /// their binding requires at least one instance (lower multiplicity above 0), and recurses
        /// only into the rows it opened.
        /// </summary>
        private void ExpandRows(List<S100InstanceRowVM> attributeInstanceRows, int level)
        {
            foreach (var row in attributeInstanceRows)
            {
                if (row.IsComplex && row.Level == level)
                {
                    if (row.HasErrors || (row.IsPlaceholderRow && row.AttributeBindingDefinition.MultiplicityLower > 0))
                    {
                        row.IsExpanded = true;
                        ExpandRows(row.ChildrenRows, level + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the zero-based position of the row among rows that share its parent and
        /// attribute code, in list order. For example, sibling codes A, B, A, A with the current
        /// row as the third A give 2.
        /// </summary>
        private int GetInstanceIndex(int currentRowIndex)
        {
            var currentRow = (S100InstanceRowVM)_attributeRows[currentRowIndex];
            var siblings = _attributeRows.Where(x =>
            {
                var y = x as S100InstanceRowVM;
                return y != null && y.ParentRow == currentRow.ParentRow;
            });
            int instanceIndex = 0;
            foreach (S100InstanceRowVM sibling in siblings)
            {
                if (sibling.AttributeBindingDefinition.RefAttributeCode == currentRow.AttributeBindingDefinition.RefAttributeCode)
                {
                    if (sibling == currentRow)
                        break;
                    instanceIndex++;
                }
            }
            return instanceIndex;
        }

        /// <summary>
        /// Returns the list index of the first row with this parent and attribute code, or -1 if
        /// there is none; a null parent matches top-level rows.
        /// </summary>
        private int GetRowIndexOfFirstAttribute(S100InstanceRowVM parent, string attributeCode)
        {
            int firstAttributeIndex = -1;

            for (int i = 0; i < _attributeRows.Count; i++)
            {
                var instRow = _attributeRows[i] as S100InstanceRowVM;
                if (instRow != null && instRow.ParentRow == parent && attributeCode == instRow.AttributeBindingDefinition.RefAttributeCode)
                {
                    firstAttributeIndex = i;
                    break;
                }
            }

            return firstAttributeIndex;
        }

        /// <summary>
        /// Searches by reference and returns -1 when the row is not in the list.
        /// </summary>
        private int GetRowIndexOfAttribute(S100InstanceRowVM row)
        {
            int rowIndex = -1;

            for (int i = 0; i < _attributeRows.Count; i++)
            {
                if (row == _attributeRows[i])
                {
                    rowIndex = i;
                    break;
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Counts all descendants recursively, not only direct children. For example, two simple
        /// children plus a complex child with three children give 1 + 1 + (3 + 1) = 6.
        /// </summary>
        private int CountChildrenRows(S100InstanceRowVM instRow)
        {
            var ret = 0;

            foreach (var childRow in instRow.ChildrenRows)
            {
                ret += CountChildrenRows(childRow) + 1;
            }

            return ret;
        }

        /// <summary>
        /// Inserts an empty row with the reference row's binding and parent. For a complex binding
        /// it then inserts a full empty subtree right behind it, in the same depth-first order that
        /// Load produces.
        /// </summary>
        private void InsertRowFromReferenceRow(S100InstanceRowVM refRow, int rowInsertIndex, bool expand)
        {
            lock (_collectionLock)
            {
                var newRow = new S100InstanceRowVM(null, refRow.AttributeBindingDefinition, refRow.ParentRow, this);
                // The post-increment moves the insert position forward, so the subtree rows land
                // after the new row in order.
                _attributeRows.Insert(rowInsertIndex++, newRow);

                ComplexAttributeDefinition ca = refRow.AttributeBindingDefinition.RefAttributeDefinition as ComplexAttributeDefinition;
                if (ca != null)
                {
                    foreach (var row in CreateComplexAttributeRows(newRow, ca))
                    {
                        _attributeRows.Insert(rowInsertIndex++, row);
                    }
                }

                // Only user-added instances are expanded; the replacement created during a delete
                // stays collapsed.
                if (expand)
                {
                    ExpandRow(newRow);
                }
            }
        }

        /// <summary>
        /// Builds one empty row per sub-attribute binding at each level, recursing into complex
        /// bindings, and returns them already in depth-first order, regardless of any multiplicity.
        /// </summary>
        private List<S100InstanceRowVM> CreateComplexAttributeRows(S100InstanceRowVM parentRow, ComplexAttributeDefinition caDefn)
        {
            var ret = new List<S100InstanceRowVM>();

            foreach (var ab in caDefn.AttributeBindings)
            {
                var row = new S100InstanceRowVM(null, ab, parentRow, this);
                ret.Add(row);

                var caSubDefn = ab.RefAttributeDefinition as ComplexAttributeDefinition;
                if (caSubDefn != null)
                {
                    foreach (var row2 in CreateComplexAttributeRows(row, caSubDefn))
                    {
                        ret.Add(row2);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Bindable; SetProperty raises the change notification only when the value actually
        /// changes.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }
        private bool _isValid;

        public bool IsDirty
        {
            get { return _isDirty; }
            set { SetProperty(ref _isDirty, value); }
        }
        private bool _isDirty;

        /// <summary>
        /// Guards the editing flag that is set around each write in UpdateAttributeModels, so that
        /// IsEditing readers see a consistent value.
        /// </summary>
        private object _isEditingLock = new object();

        internal bool IsEditing { get { return _isEditing; } }

        private bool _isEditing;

        /// <summary>
        /// For each attribute, serializes its top-level rows and writes the result only if it
        /// differs from the current value. If the attribute then reports not dirty, its row trees
        /// re-cache their values, and once every attribute has been checked the empty rows are
        /// cleaned up.
        /// </summary>
        public void UpdateAttributeModels()
        {
            bool updateNeeded = false;

            foreach (var attrModel in FeatureModel.Attributes)
            {
                var attrValue = GetUpdatedValueForAttributeModel(attrModel);

                // Comparing both by Equals and by string form skips values that match only as
                // text. For example, an int 5 from the rows against a stored "5", or DBNull
                // against DBNull, counts as unchanged.
                if (attrValue.Equals(attrModel.GDBAttribute.CurrentValue) || attrValue.ToString() == attrModel.GDBAttribute.CurrentValue.ToString())
                {
                    continue;
                }

                var propName = attrModel.GDBAttribute.FieldName;

                lock (_isEditingLock)
                    _isEditing = true;

                System.Diagnostics.Debug.WriteLine("ABOUT TO UPDATE!!!: attrModel.GDBAttribute.AttributeName: " + attrModel.GDBAttribute.FieldName + ", attrModel.GDBAttribute.CurrentValue: " + attrModel.GDBAttribute.CurrentValue.DBNullIfNullOrEmpty() + ", attrValue: " + attrValue.DBNullIfNullOrEmpty());

                // Using Set Attribute Value instead of Set Attribute Value Async will make the ArcGIS UI jump all over the place when you navigate, highlight, zoom, etc from within the pane, so then
                // Feature model would not be able to find the feature after it had been updated and you'd get the "could not find inspected feature" exception.  
                // 
                // The drawback of using Async is that we only refresh the flat attribute grid through a OnShowEditOperationsOnStructureChangedEvent() and that happens if show geometry operations is on
                // but if it is off, you'd only see the update if you actually close the window and reopen/navigate, which is a bit wonky.
                attrModel.GDBAttribute.SetValueAsync(attrValue);

                lock (_isEditingLock)
                    _isEditing = false;

                // Only the top-level rows for this attribute's binding are re-cached, each
                // together with its whole subtree.
                if (!attrModel.GDBAttribute.IsDirty)
                {
                    updateNeeded = true;

                    foreach (var row in _attributeRows.Where(row =>
                    {
                        var instRow = row as S100InstanceRowVM;
                        return instRow != null && instRow.ParentRow == null && instRow.AttributeBindingDefinition == attrModel.AttributeBindingDefinition;
                    }).ToList())
                    {
                        UpdateCachedValues((S100InstanceRowVM)row);
                    }
                }
            }

            if (updateNeeded)
                CleanupNullRows();
        }

        /// <summary>
        /// Validity fails at the first instance row with errors or the first system row that is not
        /// valid; dirtiness simply mirrors the feature inspector.
        /// </summary>
        private void UpdateDirtyAndValidFlags()
        {
            bool isValid = true;
            if (FeatureModel != null || _systemAttributes != null)
            {
                foreach (var row in _attributeRows)
                {
                    var instRow = row as S100InstanceRowVM;
                    if (instRow != null)
                    {
                        if (instRow.HasErrors)
                        {
                            isValid = false;
                            break;
                        }
                    }

                    var sysRow = row as S100SystemRowVM;
                    if (sysRow != null)
                    {
                        if (!sysRow.IsValid)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }
            IsValid = isValid;
            IsDirty = FeatureModel.Inspector.IsDirty;
        }
        /// <summary>
        /// Sets every complex sibling (same parent, or top-level complex rows when there is no
        /// parent), including the selected row, to the opposite of the selected row's previous
        /// state. For example, if the selected row was expanded, all of them collapse.
        /// </summary>
        internal void ToggleSiblings(int rowIndex)
        {
            var selectedRow = (S100InstanceRowVM)_attributeRows[rowIndex];
            var isExpanded = selectedRow.IsExpanded;
            var siblings = selectedRow.ParentRow?.ChildrenRows.Where(x => x.IsComplex) ?? _attributeRows.Where(x =>
            {
                var y = x as S100InstanceRowVM;
                return y != null && y.IsComplex && y.ParentRow == null;
            });
            foreach (S100InstanceRowVM sibling in siblings)
            {
                sibling.IsExpanded = !isExpanded;
            }
        }

        /// <summary>
        /// Builds the JSON object for one complex instance from its child rows. Each sub-attribute
        /// code maps to an array of values, or of objects for nested complex ones, and
        /// sub-attributes whose first row is empty are left out. For example, children a=1 and a=2
        /// of type Integer with b empty give {"a":[1,2]}.
        /// </summary>
        public JObject CreateComplexAttributesJSON(S100InstanceRowVM complexRow)
        {
            var jObjectRoot = new JObject();

            // iterate over the sub-attributes i.e. the complex members
            foreach (var subAttrDefn in ((ComplexAttributeDefinition)complexRow.AttributeBindingDefinition.RefAttributeDefinition).AttributeBindings)
            {
                // We need the attribute code to create the value of the outer JObject
                string subAttrCode = subAttrDefn.RefAttributeCode;

                // Each complex attribute can have 0..n values of each sub-attribute
                var subAttrRows = complexRow.ChildrenRows.Where(row => row.AttributeBindingDefinition.RefAttributeCode == subAttrCode).ToList();

                // if we know the first row is a place holder, we're done, as all others are coming from the same ab
                if (subAttrRows[0].IsPlaceholderRow)
                    continue;

                // The definition type, not the row, decides whether the values become plain values
                // or recursive objects.
                var sad = subAttrDefn.RefAttributeDefinition as SimpleAttributeDefinition;
                if (sad != null) // subAttrDefn represents a simple
                {
                    var jArray = new JArray();
                    foreach (var subAttrRow in subAttrRows)
                    {
                        var val = subAttrRow.Value;

                        // if our attribute contains the "Unknown" value, we need to change the value to the format required by
                        // the attribute's JSON format:
                        if (val is UnknownValue)
                        {
                            // The unknown marker is written in the form that GdbDataSource gives
                            // for this value type, which is the reverse of the mapping in
                            // StringToValueObject.
                            val = GdbDataSource.GetUnknownValue(sad.ValueType);
                        }
                        else
                        {
                            // Newtonsoft is very strict about data types, which is good, but we prefer to
                            // cast bool|int and real values as such in the JSON
                            int nInt;
                            double dReal;

                            // Text that parses becomes a number, so that the JSON holds 7 rather
                            // than "7"; text that does not parse stays a string.
                            switch (sad.ValueType)
                            {
                                case AttrValueTypes.Boolean:
                                case AttrValueTypes.Enumeration:
                                case AttrValueTypes.Integer:
                                    if (int.TryParse(val.ToString(), out nInt))
                                        val = nInt;
                                    break;

                                case AttrValueTypes.Real:
                                    if (double.TryParse(val.ToString(), out dReal))
                                        val = dReal;
                                    break;
                            }
                        }

                        jArray.Add(new JValue(val));
                    }

                    jObjectRoot[subAttrCode] = jArray;
                }
                else // subAttrDefn represents a complex
                {
                    var jArray = new JArray();

                    foreach (var subAttrRow in subAttrRows)
                    {
                        // Nested instances serialize recursively, giving an array of objects under
                        // the sub-attribute code.
                        var jObj = CreateComplexAttributesJSON(subAttrRow);

                        jArray.Add(jObj);
                    }

                    jObjectRoot[subAttrCode] = jArray;
                }
            }

            // An instance whose sub-attributes are all empty yields null, which the complex branch
            // of GetUpdatedValueForAttributeModel drops.
            if (!jObjectRoot.HasValues)
                return null;

            return jObjectRoot;
        }

        /// <summary>
        /// Serializes the top-level rows of one attribute into its stored form. rows[0] must exist:
        /// Load creates at least one row per attribute, and deleting the last instance inserts a
        /// replacement. An empty first row without a parse error means DBNull.
        /// </summary>
        public object GetUpdatedValueForAttributeModel(S100AttributeModel attrModel)
        {
            var rows = _attributeRows.Where(row =>
            {
                var instRow = row as S100InstanceRowVM;
                return instRow != null && instRow.ParentRow == null && instRow.AttributeBindingDefinition == attrModel.AttributeBindingDefinition;
            }).ToList();

            // Totally empty attribute without JSON errors
            var firstRow = (S100InstanceRowVM)rows[0];
            if (firstRow.IsPlaceholderRow && !firstRow.HasJsonParsingError)
                return System.DBNull.Value;
            else
            {
                if (attrModel.IsSimple)
                {
                    // Single-valued: the first row's value is returned as is, except that the
                    // unknown marker is mapped back.
                    if (attrModel.AttributeBindingDefinition.MultiplicityUpper == 1)
                    {
                        var val = firstRow.Value;
                        if (val is UnknownValue)
                        {
                            val = GdbDataSource.GetUnknownValue(((SimpleAttributeDefinition)attrModel.AttributeBindingDefinition.RefAttributeDefinition).ValueType);
                        }

                        return val;
                    }
                    else
                    {
                        // Multi-valued: non-empty values are joined with commas, the same format
                        // Load splits. For example, rows 1, 4 and 7 give "1,4,7".
                        var valueString = new StringBuilder("");
                        foreach (S100InstanceRowVM row in rows)
                        {
                            if (!row.IsPlaceholderRow)
                            {
                                var rowValue = row.Value;
                                if (rowValue is UnknownValue)
                                {
                                    rowValue = GdbDataSource.GetUnknownValue(((SimpleAttributeDefinition)attrModel.AttributeBindingDefinition.RefAttributeDefinition).ValueType);
                                }

                                valueString.Append(rowValue.ToString() + ",");
                            }
                        }

                        // Remove any trailing commas (for readability and for the feature/attribute validation we have in the SE)
                        valueString.Remove(valueString.Length - 1, 1);

                        return valueString.ToString();
                    }
                }
                else
                {
                    JArray jArray = new JArray();
                    foreach (var row in rows)
                    {
                        var rowInst = ((S100InstanceRowVM)row);

                        // if a complex sub-attribute has JSON parsing errors, we want to wipe the whole sub-attribute and replace it with the unparsable JSON
                        if (rowInst.HasJsonParsingError)
                        {
                            // A row with a parse error is written back as its raw text in a JSON
                            // string, so the unparsable input is kept. For example, an instance
                            // {"a":[1]} plus an error row xyz give [{"a":[1]},"xyz"].
                            jArray.Add(new JValue(rowInst.Value.ToString()));
                        }
                        else
                        {
                            // Extract the JObject from each complex row box
                            var jObjCur = (JObject)((S100InstanceRowVM)row).Value;

                            // A null value (an empty instance) adds nothing to the array.
                            if (jObjCur != null)
                            {
                                jArray.Add(jObjCur);
                            }
                        }
                    }

                    // At the end, we insert the array of complex sub-attributes in a regular token and call ToString() on it, which gives us a precise 
                    // representation of "[{\"featureNam...}]" for the entire JSON array rather than stripping off the square brackets.  We do this to be
                    // consistent with how we show the badges on the S100 attributes pane.
                    return Newtonsoft.Json.Linq.JToken.FromObject(jArray).ToString(Newtonsoft.Json.Formatting.None);
                }
            }
        }

        /// <summary>
        /// Re-caches and refreshes every instance row; system rows are left alone.
        /// </summary>
        public void UpdateCachedValues()
        {
            foreach (var row in _attributeRows)
            {
                var instRow = row as S100InstanceRowVM;
                if (instRow != null)
                {
                    instRow.UpdateCachedValue();
                    instRow.RefreshProperties();
                }

            }
        }

        /// <summary>
        /// Re-caches one row and, for a complex row, every descendant recursively; it does not
        /// refresh the row's properties.
        /// </summary>
        public void UpdateCachedValues(S100InstanceRowVM row)
        {
            row.UpdateCachedValue();

            if (row.IsComplex)
                row.ChildrenRows.ForEach(r => this.UpdateCachedValues(r));

        }

    }
}
