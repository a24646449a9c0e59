/*
 * Holds the flat, observable list of row view models shown in the S-100 attributes grid: the S-101
 * feature's attribute instances flattened depth-first, each complex instance directly followed by
 * its sub-attribute rows, then one row per system attribute. Because list position stands for tree
 * position, insert and delete work out row offsets from descendant counts and instance indexes
 * from earlier siblings with the same attribute code. Model instances and list rows change
 * together under _collectionLock. Each public edit detaches the row change handlers, edits,
 * reattaches them and recomputes the IsValid and IsDirty flags. Null placeholder instances are
 * added so that every attribute keeps at least one row.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Maritime.S101;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Maritime
{
	internal class S100AttributesGridVM : PropertyChangedBase
	{
		private ObservableCollection<IS100AttributeRowVM> _attributeRows = new ObservableCollection<IS100AttributeRowVM>();
		/// <summary>
		/// Guards every change to _attributeRows and is passed to the binding helper with the
		/// read-only wrapper each time S100AttributeRows is read.
		/// </summary>
		private object _collectionLock = new object();
		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
		private S101.Feature _s101FeatureModel;
		private FlatAttributesModel _systemAttributes;
		/// <summary>
		/// Created once in the constructor around _attributeRows.
		/// </summary>
		private S100AttributeRowVMCollectionRO _attributeRowsRO;

		internal S100AttributeRowVMCollectionRO S100AttributeRows
		{
			get
			{
				_collectionBindingHelper.EnableCollectionSynchronization(_attributeRowsRO, _collectionLock);
				return _attributeRowsRO;
			}
		}

		internal S100AttributesGridVM()
		{
			_attributeRowsRO = new S100AttributeRowVMCollectionRO(_attributeRows);
		}

		internal S101.Feature FeatureModel
		{
			get { return _s101FeatureModel; }
		}

		/// <summary>
		/// Both arguments are dereferenced, so neither may be null; Flatten may also add null
		/// instances to the feature model for attributes that have none.
		/// </summary>
		internal void Load(S101.Feature featureModel, FlatAttributesModel systemAttributes)
		{
			_s101FeatureModel = featureModel;
			_systemAttributes = systemAttributes;

			lock (_collectionLock)
			{
				UnsubscribeAllRowsChanges();
				_attributeRows.Clear();
				var instanceRows = Flatten(featureModel.Attributes, null);
				// Level 0 limits expansion to top-level complex rows, and ExpandRows recurses
				// below them.
				ExpandRows(instanceRows, 0);
				instanceRows.ForEach(x => _attributeRows.Add(x));
				foreach (var sysAtt in systemAttributes.Attributes)
				{
					var systemRow = new S100SystemRowVM(sysAtt);
					_attributeRows.Add(systemRow);
				}
				// Flags are computed before handlers are attached, so this recomputation raises no
				// row events.
				UpdateDirtyAndValidFlags();
				UnsubscribeAllRowsChanges();
				SubscribeAllRowsChanges();
			}
		}

		internal void RefreshProperties()
		{
			foreach (var iRow in _attributeRows)
			{
				if (iRow is S100InstanceRowVM instRow)
				{
					instRow.RefreshProperties();
				}
			}
		}

		/// <summary>
		/// The row at currentRowIndex must be an instance row, because the Impl method casts it.
		/// </summary>
		internal void AddInstanceFromRowAt(int currentRowIndex)
		{
			UnsubscribeAllRowsChanges();
			AddInstanceFromRowAtImpl(currentRowIndex);
			SubscribeAllRowsChanges();
			UpdateDirtyAndValidFlags();
		}

		private void AddInstanceFromRowAtImpl(int currentRowIndex)
		{
			lock (_collectionLock)
			{
				//make sure it is worth adding a new row here
				var currentRow = (S100InstanceRowVM)_attributeRows[currentRowIndex];
				if (currentRow.IsPlaceholderRow)
				{
					//Don't create a new row, because the current row is a placeholder row
					return;
				}

				// Example: an attribute has sibling rows at 2 and 5, and row 5 has two descendant
				// rows; the instance index is 1 + 1 = 2 and the new row goes to 5 + 2 + 1 = 8,
				// just after row 5's block.
				int indexToInsertInstance = GetInstanceIndex(currentRowIndex) + 1;
				int rowIndexToInsert = currentRowIndex + CountChildrenRows(currentRow) + 1;

				//create new instance, new row and insert them in the right position
				InsertRowFromReferenceRow(currentRow, rowIndexToInsert, indexToInsertInstance, true, false);
			}
		}

		internal void DeleteRowAt(int rowIndex)
		{
			UnsubscribeAllRowsChanges();
			DeleteRowAtImpl(rowIndex);
			// The row that now sits at the deleted position gets focus; nothing is focused if the
			// last row was deleted.
			if (rowIndex < _attributeRows.Count && _attributeRows[rowIndex] is S100InstanceRowVM instRow)
			{
				instRow.HasFocus = true; //try to focus on the row at the position of the deleted row
				instRow.RefreshProperties();//Focus will not allow this row's row style to update.
			}
			SubscribeAllRowsChanges();
			UpdateDirtyAndValidFlags();
		}

		private void DeleteRowAtImpl(int rowIndex)
		{
			lock (_collectionLock)
			{
				// System rows cannot be deleted and are left as they are.
				if (!(_attributeRows[rowIndex] is S100InstanceRowVM selectedRow)) { return; }

				// The instance index is taken before the row is removed, because GetInstanceIndex
				// reads current list positions.
				selectedRow.DeleteModelInstance(GetInstanceIndex(rowIndex));
				//INSTANCE DELETED
				_attributeRows.RemoveAt(rowIndex); //Remove selected row and all its children

				selectedRow.ParentRow?.ChildrenRows.Remove(selectedRow);

				// A row's descendants sit directly after it, so each removal at rowIndex takes the
				// next descendant.
				for (int count = 0; count < CountChildrenRows(selectedRow); count++)
				{
					_attributeRows.RemoveAt(rowIndex);
				}

				// When the last instance is gone, a null placeholder takes the same row and
				// instance index 0, so the attribute still shows a row.
				if (selectedRow.Attribute.CountInstancesInclNulls == 0)
				{
					InsertRowFromReferenceRow(selectedRow, rowIndex, 0, selectedRow.IsExpanded, false);
				}
				else
				{
					if (selectedRow.Attribute.CountInstancesInclNulls - selectedRow.Attribute.CountInstancesExclNulls >= 1)//We deleted an instance while the attribute still has null instances (which will be at the end of the childrenRows list).
					{
						var index = GetRowIndexOfFirstAttribute(selectedRow.ParentRow, selectedRow.AttributeBindingDefinition.RefAttributeCode);
						var firstAttributeRow = (S100InstanceRowVM)_attributeRows[index];
						firstAttributeRow.RefreshAllSiblingsAndParents();
					}
				}

				// If the parent instance is now marked Deleted, a null replacement parent is
				// inserted just after the parent's block and the parent is deleted recursively,
				// which moves the replacement up to indexOfParent; this can repeat up the ancestor
				// chain.
				if (selectedRow.ParentRow?.InstanceEditState == Desktop.Maritime.S101.EditState.Deleted)
				{
					var parentRow = selectedRow.ParentRow;
					var indexOfParent = GetRowIndexOfAttribute(parentRow);
					var instanceIndexOfParent = GetInstanceIndex(indexOfParent);
					var indexOfGrandParent = indexOfParent + CountChildrenRows(parentRow) + 1;
					//DELETED PARENT 
					InsertRowFromReferenceRow(parentRow, indexOfGrandParent, instanceIndexOfParent, true, false); //This will make sure we have a null parent
					DeleteRowAtImpl(indexOfParent);
					var firstAttributeRow = (S100InstanceRowVM)_attributeRows[indexOfParent];
					firstAttributeRow.RefreshAllSiblingsAndParents();
				}
			}
		}

		/// <summary>
		/// Walks from the end so that removals at i leave the lower indexes that are still
		/// unvisited in place.
		/// </summary>
		internal void CleanupNullRows()
		{
			UnsubscribeAllRowsChanges();
			for (int i = _attributeRows.Count - 1; i >= 0; i--)
			{
				if (_attributeRows[i] is S100InstanceRowVM instRow && instRow.IsPlaceholderRow)
				{
					DeleteRowAtImpl(i);
				}
			}
			SubscribeAllRowsChanges();
			UpdateDirtyAndValidFlags();
		}

		/// <summary>
		/// Reloads from the reverted model, so Load must have run before.
		/// </summary>
		internal void RevertChanges()
		{
			_s101FeatureModel.RevertChanges();
			Load(_s101FeatureModel, _systemAttributes);
		}

		/// <summary>
		/// The feature's own row comes first, then each instance row's non-null row in grid order.
		/// </summary>
		internal IReadOnlyCollection<object> UnderlyingDBRows
		{
			get
			{
				var list = new List<object>();
				list.Add(_s101FeatureModel.DBRow);
				foreach (var iRow in _attributeRows)
				{
					if (iRow is S100InstanceRowVM instRow && instRow.UnderlyingDBRow != null)
					{
						list.Add(instRow.UnderlyingDBRow);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Handlers attach only to rows that are in the list at call time, so edits to the list are
		/// bracketed by this method and SubscribeAllRowsChanges.
		/// </summary>
		private void UnsubscribeAllRowsChanges()
		{
			foreach (var iRow in _attributeRows)
			{
				if (iRow is S100InstanceRowVM instRow)
				{
					instRow.PropertyChanged -= Row_PropertyChanged;
				}
				else if (iRow is S100SystemRowVM sysRow)
				{
					sysRow.PropertyChanged -= Row_PropertyChanged;
				}
			}
		}

		private void SubscribeAllRowsChanges()
		{
			foreach (var iRow in _attributeRows)
			{
				if (iRow is S100InstanceRowVM instRow)
				{
					instRow.PropertyChanged += Row_PropertyChanged;
				}
				else if (iRow is S100SystemRowVM sysRow)
				{
					sysRow.PropertyChanged += Row_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// System rows trigger recomputation on IsDirty or IsValid, instance rows only on IsDirty;
		/// the names are matched as strings against this class's property names.
		/// </summary>
		private void Row_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var iRow = (IS100AttributeRowVM)sender;
			if (sender is S100SystemRowVM)
			{
				if (e.PropertyName == nameof(IsDirty))
				{
					UpdateDirtyAndValidFlags();
				}
				if (e.PropertyName == nameof(IsValid))
				{
					UpdateDirtyAndValidFlags();
				}
			}
			else if (sender is S100InstanceRowVM)
			{
				if (e.PropertyName == nameof(IsDirty))
				{
					UpdateDirtyAndValidFlags();
				}
			}
		}

		/// <summary>
		/// Produces rows in pre-order and skips instances marked Deleted; any attribute that is not
		/// a simple one is cast as complex. Example: complex attribute A with one instance holding
		/// sub-attributes b and c yields rows A, b, c.
		/// </summary>
		private List<S100InstanceRowVM> Flatten(List<S101.IAttribute> attributes, S100InstanceRowVM parentRow)
		{
			var instanceRows = new List<S100InstanceRowVM>();

			foreach (var attribute in attributes)
			{
				if (attribute.CountInstancesInclNulls == 0)
				{
					//Construct and insert a null instance at logical index 0 if this attribue has no instances.
					attribute.InsertInstanceAtLogicalIndex(0, Instance.CreateANullInstance(attribute));
				}
				if (attribute is S101.Attribute<SimpleInstance> simpleAttribute)
				{
					foreach (var inst in simpleAttribute.Instances)
					{
						if (inst.EditState == Desktop.Maritime.S101.EditState.Deleted) { continue; } //deleted instance
						instanceRows.Add(new S100InstanceRowVM(inst, parentRow));
					}
				}
				else //complex attribute
				{
					var complexAttribute = (S101.Attribute<ComplexInstance>)attribute;
					foreach (var inst in complexAttribute.Instances)
					{
						if (inst.EditState == Desktop.Maritime.S101.EditState.Deleted) { continue; } //deleted instance
						instanceRows.Add(new S100InstanceRowVM(inst, parentRow));
						// The row just added is the complex instance's row and becomes the parent
						// of its sub-rows.
						var subrows = Flatten(inst.SubAttributes, instanceRows.LastOrDefault());
						instanceRows.AddRange(subrows);
					}
				}
			}
			return instanceRows;
		}

		/// <summary>
		/// Expands this row unconditionally; its descendants follow the ExpandRows rule.
		/// </summary>
		private void ExpandRow(S100InstanceRowVM row)
		{
			row.IsExpanded = true;
			ExpandRows(row.ChildrenRows, row.Level + 1);
		}

		/// <summary>
		/// The list may hold deeper rows, as in Load, so only complex rows at the given level are
		/// handled; a row expands when it has errors or is a placeholder for a required attribute
		/// (MultiplicityLower &gt; 0).
		/// </summary>
		private void ExpandRows(List<S100InstanceRowVM> attributeInstanceRows, int level)
		{
			foreach (var row in attributeInstanceRows)
			{
				if (!row.IsComplex) { continue; }

				if (row.Level != level) { continue; }

				if (row.HasErrors || (row.IsPlaceholderRow && row.Attribute.AttributeBindingDefinition.MultiplicityLower > 0))
				{
					row.IsExpanded = true;
					ExpandRows(row.ChildrenRows, level + 1);
				}
			}
		}

		/// <summary>
		/// Counts earlier rows in list order with the same parent and attribute code. Example:
		/// siblings with codes X, Y, X, X where the row is the third X gives 2.
		/// </summary>
		private int GetInstanceIndex(int currentRowIndex)
		{
			var me = (S100InstanceRowVM)_attributeRows[currentRowIndex];

			//Get the siblings of this row that are instance rows
			var siblings = _attributeRows.Where(x => x is S100InstanceRowVM instRow && instRow.ParentRow == me.ParentRow);

			int indexOfInstBeingInserted = 0;
			foreach (S100InstanceRowVM sibling in siblings)
			{
				//run through the rows, incrementing our index to find the corresponding instance for the new instance we will transfer to.
				if (sibling.AttributeBindingDefinition.RefAttributeCode == me.AttributeBindingDefinition.RefAttributeCode) //adding an instance to an exisiting binded attribute
				{
					if (sibling == me)
					{
						break;
					}
					indexOfInstBeingInserted++;
				}
			}
			return indexOfInstBeingInserted;
		}

		/// <summary>
		/// Returns -1 when no row under that parent has the code.
		/// </summary>
		private int GetRowIndexOfFirstAttribute(S100InstanceRowVM parent, string attributeCode)
		{
			int rowIndexOfFirstSibling = -1;
			for (int i = 0; i < _attributeRows.Count; i++)
			{
				//Find the first sibling instance row of the given attribute
				if (_attributeRows[i] is S100InstanceRowVM siblingAttrRow && 
					siblingAttrRow.ParentRow == parent &&
					attributeCode == siblingAttrRow.AttributeBindingDefinition.RefAttributeCode)
				{
					rowIndexOfFirstSibling = i;
					break;
				}
			}
			return rowIndexOfFirstSibling;
		}

		/// <summary>
		/// Matches by reference and returns -1 when the row is not in the list.
		/// </summary>
		private int GetRowIndexOfAttribute(S100InstanceRowVM row)
		{
			int rowIndex = -1;
			for (int i = 0; i < _attributeRows.Count; i++)
			{
				if (row != _attributeRows[i])
				{
					continue;
				}
				rowIndex = i;
				break;
			}
			return rowIndex;
		}

		/// <summary>
		/// Counts all descendants at any depth; a row with two children that each have one child
		/// gives 2 × (1 + 1) = 4.
		/// </summary>
		private int CountChildrenRows(S100InstanceRowVM instRow)
		{
			int count = 0;
			foreach (var child in instRow.ChildrenRows)
			{
				count += CountChildrenRows(child) + 1;
			}
			return count;
		}

		/// <summary>
		/// The new null instance belongs to the same attribute and parent as the reference row; for
		/// a complex row its flattened sub-rows are inserted in order directly after it, which the
		/// pre-increment of index keeps contiguous.
		/// </summary>
		private void InsertRowFromReferenceRow(S100InstanceRowVM referenceRow, int index, int instanceIndex, bool expand, bool populateUnknown)
		{
			lock (_collectionLock)
			{
				var newInstance = Instance.CreateANullInstance(referenceRow.Attribute);
				var newRow = new S100InstanceRowVM(newInstance, referenceRow.ParentRow);
				newRow.InsertModelInstance(instanceIndex); //INSTANCE INSERTED

				_attributeRows.Insert(index, newRow);

				if (newRow.IsComplex)
				{
					var instChildrenRows = Flatten((newInstance as ComplexInstance).SubAttributes, newRow);
					if (expand) { ExpandRow(newRow); }
					instChildrenRows.ForEach(r => _attributeRows.Insert(++index, r));
				}
			}
		}

		private bool _isSystemAttributeDirty;
		public bool IsSystemAttributeDirty
		{
			get { return _isSystemAttributeDirty; }
			set { SetProperty(ref _isSystemAttributeDirty, value); }
		}

		private bool _isS100AttributeDirty;
		public bool IsS100AttributeDirty
		{
			get { return _isS100AttributeDirty; }
			set { SetProperty(ref _isS100AttributeDirty, value); }
		}

		private bool _isValid;
		public bool IsValid
		{
			get { return _isValid; }
			set { SetProperty(ref _isValid, value); }
		}

		private bool _isDirty;
		public bool IsDirty
		{
			get { return _isDirty; }
			set { SetProperty(ref _isDirty, value); }
		}

		/// <summary>
		/// Validity fails on the first instance row with errors or the first invalid system row,
		/// and with no models loaded it stays true and nothing is dirty. The S-101 part counts as
		/// dirty when the feature is New, Modified or Deleted.
		/// </summary>
		private void UpdateDirtyAndValidFlags()
		{
			var isValid = true;

			if (_s101FeatureModel is not null || _systemAttributes is not null)
			{
				foreach (var iRow in _attributeRows)
				{
					if (iRow is S100InstanceRowVM instRow)
					{
						if (instRow.HasErrors)
						{
							isValid = false;
							break;
						}
					}
					else if (iRow is S100SystemRowVM sysRow)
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

			IsSystemAttributeDirty = _systemAttributes is not null
				? _systemAttributes.IsDirty
				: false;

			IsS100AttributeDirty = _s101FeatureModel is not null
				? _s101FeatureModel.EditState is Desktop.Maritime.S101.EditState.New 
												 or Desktop.Maritime.S101.EditState.Modified 
												 or Desktop.Maritime.S101.EditState.Deleted
				: false;

			IsDirty = IsSystemAttributeDirty || IsS100AttributeDirty;
		}

		/// <summary>
		/// Each complex sibling, the clicked row included, is set to the opposite of the clicked
		/// row's current state; top-level siblings are complex instance rows with no parent.
		/// Example: clicking an expanded row collapses all of them.
		/// </summary>
		internal void ToggleSiblings(int rowIndex)
		{
			var row = (S100InstanceRowVM)_attributeRows[rowIndex];
			var shouldExpand = row.IsExpanded;

			var parent = row.ParentRow;
			var siblingVMs = parent?.ChildrenRows.Where(x => x.IsComplex) ?? _attributeRows.Where(x => x is S100InstanceRowVM instRow && instRow.IsComplex && instRow.ParentRow == null);
			foreach (S100InstanceRowVM sibVM in siblingVMs)
			{
				sibVM.IsExpanded = !shouldExpand;
			}
		}
	}
}
