using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Behaviors;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using static ArcGIS.Desktop.Internal.Framework.InternalCompatibilityShim;


namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
	/// <summary>
	/// View model behind the field group editor. Groups keep their edit state: new groups are
	/// removed outright when deleted, while existing groups stay in the list flagged Deleted so
	/// they can be restored.
	/// </summary>
	internal class FieldGroupControlViewModel : ViewModelBase, INewRowTemplateConsumer, IDragSource, IDropTarget
	{
		#region Fields
		/// <summary>
		/// A group holding fewer fields than this, including none or a null list, gets the
		/// insufficient-fields error from Validate.
		/// </summary>
		private const int _minFieldRequired = 1;
		private FieldGroupViewModel _selectedFieldGroup;
		private FieldGroupsFieldViewModel _selectedField;
		private string _key;
		private WorkspaceViewModel _parentWorkspace;
		private ObservableCollection<FieldGroupViewModel> _fieldGroupViews;
		private ObservableCollection<SelectableFieldViewModel> _selectableFields;
		private ICollectionView _selectableFieldCollectionView;
		private bool _isAddFieldPopUpOpen = false;
		private bool _isReadOnly = false;

		// display name
		private string _displayName;

		// commands and their backing fields
		private readonly RelayCommand _newFieldGroup;
		private readonly RelayCommand _deleteFieldGroup;
		private readonly RelayCommand _restoreDeleteFieldGroup;
		private readonly RelayCommand _addFieldToFieldGroup;
		private readonly RelayCommand _removeFieldFromFieldGroup;
		private readonly RelayCommand _restoreRemovedField;
		private readonly RelayCommand _selectAllFields;

		//Properties to be shown on the UI

		//on the main page
		private string _pageTitle = "";

		//on the right pane of the main page
		private string _fieldSearchString = "";

		#endregion

		#region Constructors
		public FieldGroupControlViewModel(CIMDataConnection dataConnection, IEnumerable<FieldGroupViewModel> fieldGroups, IEnumerable<FieldViewModel> availableFields, string displayName)
		{
			DataConnection = dataConnection;
			_displayName = displayName;
			_fieldGroupViews = new ObservableCollection<FieldGroupViewModel>();
			foreach (FieldGroupViewModel fgvm in fieldGroups)
			{
				fgvm.PropertyChanged += FieldGroup_PropertyChanged;
				_fieldGroupViews.Add(fgvm);
			}

			_selectableFields = new ObservableCollection<SelectableFieldViewModel>();
			foreach (FieldViewModel fvm in availableFields)
			{
				// Every entry starts unticked; UpdateSelectableFieldList later ticks the ones the
				// selected group already holds.
				_selectableFields.Add(new SelectableFieldViewModel(fvm, false));
			}

			_newFieldGroup = new RelayCommand(() => CreateNewFieldGroup(), () => CanCreateNewRow());
			_deleteFieldGroup = new RelayCommand(() => DeleteFieldGroup(), () => CanDeleteFieldGroup());
			_addFieldToFieldGroup = new RelayCommand(() => AddFieldToFieldGroup(), () => CanAddFieldToFieldGroup());
			_removeFieldFromFieldGroup = new RelayCommand(() => RemoveFieldFromFieldGroup(), () => CanRemoveFieldFromFieldGroup());
			_selectAllFields = new RelayCommand(() => SelectAllFields(), () => CanSelectAllFields());
			_restoreDeleteFieldGroup = new RelayCommand(() => RestoreDeletedFieldGroup(), () => CanRestoreDeletedFieldGroup());
			_restoreRemovedField = new RelayCommand(() => RestoreRemovedFieldFromFieldGroup(), () => CanRestoreRemovedFieldFromFieldGroup());

			// Setting the property here, not the backing field, runs the tick sync and the filter
			// before the view binds.
			if (_fieldGroupViews.Count > 0)
			{
				SelectedFieldGroup = _fieldGroupViews.FirstOrDefault();
			}

			SetCaption();
		}

		#endregion

		public void SetFieldGroupRibbonStates(bool canSave)
		{
		}


		/// <summary>
		/// Validate the design and set any validation errors.
		/// </summary>
		public void Validate()
		{
			// Rebuilds every group's error text from scratch, joining several messages with a
			// newline. Names are compared case-sensitively by the default string comparer, and
			// only later holders of a name are flagged: for groups A, B, A only the third gets
			// Duplicate.
			HashSet<string> names = new HashSet<string>();
			foreach (FieldGroupViewModel fgvm in _fieldGroupViews)
			{
				fgvm.ValidationError = string.Empty;
				if (fgvm.IsNameInvalid)
				{
					fgvm.ValidationError = DesignViewRes.ValidationInvalidName;
				}
				if (names.Contains(fgvm.Name))
				{
					if (fgvm.HasValidationError)
					{
						fgvm.ValidationError += "\n";
					}
					fgvm.ValidationError += DesignViewRes.Duplicate;
				}
				else
				{
					names.Add(fgvm.Name);
				}

				if (fgvm.SelectedFields == null || fgvm.SelectedFields.Count < _minFieldRequired)
				{
					if (fgvm.HasValidationError)
					{
						fgvm.ValidationError += "\n";
					}
					fgvm.ValidationError += DesignViewRes.ValidationErrorFieldGroupInsufficentFields;
				}
			}
			// Each pair (i, u) with i < u is compared once, as sets of field names, so order and
			// repeats are ignored: [X, Y] and [Y, X] count as identical. Pairs where either group
			// is Deleted are skipped.
			for (int i = 0; i < _fieldGroupViews.Count(); i++)
			{
				if (_fieldGroupViews[i].EditState == DesignViewEditState.Deleted)
				{
					continue;
				}
				HashSet<string> baseFgvmFieldNameSet = new HashSet<string>();
				foreach (FieldGroupsFieldViewModel field in _fieldGroupViews[i].SelectedFields)
				{
					baseFgvmFieldNameSet.Add(field.FieldVM.Name.Value as string);
				}
				for (int u = i + 1; u < _fieldGroupViews.Count(); u++)
				{
					if (_fieldGroupViews[u].EditState == DesignViewEditState.Deleted)
					{
						continue;
					}
					HashSet<string> comparingFgvmFieldNameSet = new HashSet<string>();
					foreach (FieldGroupsFieldViewModel field in _fieldGroupViews[u].SelectedFields)
					{
						comparingFgvmFieldNameSet.Add(field.FieldVM.Name.Value as string);
					}
					if (baseFgvmFieldNameSet.SetEquals(comparingFgvmFieldNameSet))
					{
						// The identical-fields message is added at most once per group, and never
						// to a group already short of fields. Two empty groups have equal sets but
						// are reported only as insufficient.
						if (!_fieldGroupViews[i].ValidationError.Contains(DesignViewRes.ValidationErrorFieldGroupInsufficentFields)
							&& !_fieldGroupViews[i].ValidationError.Contains(DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields))
						{
							if (_fieldGroupViews[i].HasValidationError)
							{
								_fieldGroupViews[i].ValidationError += "\n";
							}
							_fieldGroupViews[i].ValidationError += DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields;
						}
						if (!_fieldGroupViews[u].ValidationError.Contains(DesignViewRes.ValidationErrorFieldGroupInsufficentFields)
							&& !_fieldGroupViews[u].ValidationError.Contains(DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields))
						{
							if (_fieldGroupViews[u].HasValidationError)
							{
								_fieldGroupViews[u].ValidationError += "\n";
							}
							_fieldGroupViews[u].ValidationError += DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields;
						}
					}
				}
			}
		}

		/// <summary>
		/// check for validation errors
		/// </summary>
		/// <returns>Bool representing if any of the dataelements have validation errors</returns>
		internal bool HasValidationErrors()
		{
			// No groups means no errors, so OnOK may close the dialog.
			if (FieldGroupViews == null)
				return false;
			if (FieldGroupViews.Count == 0)
				return false;

			return FieldGroupViews.Any(fgvm => fgvm.HasValidationError);
		}

		/// <summary>
		/// Determines whether or not the model is dirty (has edits that may need to be saved).
		/// </summary>
		/// <returns>Whether or not the model is dirty.</returns>
		public bool IsDirty()
		{
			if (FieldGroupViews == null)
				return false;

			return HasEdits;
		}

		internal void RefreshCanApplyState()
		{
			// Pending project edits take precedence over this dialog's own dirty state.
			if (Project.Current.HasEdits == true)
			{//If there is an edit operation waiting to be committed/rollback, disable apply and save.
				SetFieldGroupRibbonStates(false);
			}
			else
			{
				SetFieldGroupRibbonStates(IsDirty());
			}
		}

		public bool CanCommitEdits()
		{
			return IsDirty();
		}

		#region Event Handlers

		/// <summary>
		/// Handle field group PropertyChanged events.
		/// </summary>
		/// <param name="sender">The field group.</param>
		/// <param name="e">The event arguments.</param>
		private async void FieldGroup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (!(sender is FieldGroupViewModel))
				return;
			if (e.PropertyName == "Name")
			{
				if (DataConnection == null)
					return;
				// The service is looked up before switching threads, so the worker lambda only
				// captures it.
				IDesignViewService designViewService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDesignViewService>();
				// The name check runs on the QueuedTask worker. Validate runs only after it
				// completes, so it reads the updated IsNameInvalid.
				await QueuedTask.Run(() =>
				{
					FieldGroupViewModel fgvm = (sender as FieldGroupViewModel);
					fgvm.IsNameInvalid = !designViewService.IsFieldGroupNameValid(DataConnection.ToXml(), fgvm.Name);
				});
				Validate();
			}
		}
		#endregion
		#region properties

		public ArcGIS.Core.CIM.CIMDataConnection DataConnection { get; set; }

		/// <summary>
		/// The list of all field groups in the design
		/// </summary>
		public ObservableCollection<FieldGroupViewModel> FieldGroupViews
		{
			get { return _fieldGroupViews; }
		}

		public bool ReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				// Groups are updated only when the value actually changes.
				if (SetProperty(ref _isReadOnly, value, () => ReadOnly))
				{
					foreach (FieldGroupViewModel fg in FieldGroupViews)
						fg.IsReadOnly = value;
				}
			}
		}

		public bool HasEdits
		{
			get
			{
				// New, Modified and Deleted groups all count as edits.
				if (FieldGroupViews.Count > 0)
					return FieldGroupViews.Any(fg => fg.EditState != DesignViewEditState.Unmodified);
				else
					return false;
			}
		}

		/// <summary>
		/// The title of the view
		/// </summary>
		public string PageTitle
		{
			get
			{
				return _pageTitle;
			}
			set
			{
				SetProperty(ref _pageTitle, value, () => PageTitle);

			}
		}

		//The collection of the object Fields

		/// <summary>
		/// A collection view over all of the fields contained on the viewmodel
		/// </summary>
		public ICollectionView SelectableFieldsCollectionView
		{
			get
			{
				// The field is assigned before UpdateFieldsFilter, which reads this property back.
				// Swapping the two lines would re-enter this branch and recurse.
				if (_selectableFieldCollectionView == null)
				{
					CollectionViewSource selectableFieldTemp = new CollectionViewSource() { Source = SelectableFieldList };
					_selectableFieldCollectionView = selectableFieldTemp.View;
					UpdateFieldsFilter();
				}
				return _selectableFieldCollectionView;
			}
		}

		/// <summary>
		/// The collection of all the fields in the view model
		/// </summary>
		public ObservableCollection<SelectableFieldViewModel> SelectableFieldList
		{
			get
			{
				return _selectableFields;
			}
		}

		public bool IsSelectedFieldGroupNull
		{
			get
			{
				return SelectedFieldGroup == null;
			}
		}

		/// <summary>
		/// The Name of Field Group currently selected by the user
		/// </summary>
		public FieldGroupViewModel SelectedFieldGroup
		{
			get
			{
				return _selectedFieldGroup;
			}
			set
			{
				// Changing groups resyncs the ticks and reapplies the filter.
				// IsSelectedFieldGroupNull is derived from this property, so it is raised by hand.
				if (SetProperty(ref _selectedFieldGroup, value, () => SelectedFieldGroup))
				{
					UpdateSelectableFieldList();
					UpdateFieldsFilter();

					//Need to update the dependency value
					NotifyPropertyChanged("IsSelectedFieldGroupNull");
				}
			}
		}

		/// <summary>
		/// The current selected field (used to remove the field from the field group)
		/// </summary>
		public FieldGroupsFieldViewModel SelectedField
		{
			get
			{
				return _selectedField;
			}
			set
			{
				SetProperty(ref _selectedField, value, () => SelectedField);
			}
		}

		/// <summary>
		/// Toggles the popup for adding fields to field group
		/// Displays the fields not previously added
		/// </summary>
		public bool IsAddFieldPopUpOpen
		{
			get
			{
				return _isAddFieldPopUpOpen;
			}
			set
			{
				if (SetProperty(ref _isAddFieldPopUpOpen, value, () => IsAddFieldPopUpOpen))
				{
					// Opening the popup resets the ticks to the group's current fields, discarding
					// ticks left from an earlier opening.
					if (value == true)
					{
						UpdateSelectableFieldList();
					}
				}
			}
		}

		/// <summary>
		/// The string to use if the shown fields need to be filtered
		/// </summary>
		public string FieldSearchString
		{
			get
			{
				return _fieldSearchString;
			}
			set
			{
				if (SetProperty(ref _fieldSearchString, value, () => FieldSearchString))
				{
					UpdateFieldsFilter();
				}
			}
		}
		#endregion

		#region Methods

		private void SetCaption()
		{
			this.PageTitle = DesignViewRes.FieldGroupDialogPrefix;
			// check for empty or null displayname
			if (!(string.IsNullOrEmpty(_displayName)))
			{
				this.PageTitle += " " + _displayName;
			}
		}

		/// <summary>
		/// returns true if this object can create a new row
		/// </summary>
		public bool CanCreateNewRow()
		{
			return (!ReadOnly);
		}

		/// <summary>
		/// Creates a new row on the current object
		/// </summary>
		public void CreateNewRow()
		{
			CreateNewFieldGroup();
		}

		/// <summary>
		/// Property needed for INewRowTemplateConsumer
		/// </summary>
		public int EditColumnNumber
		{
			get { return 0; }
		}

		/// <summary>
		/// Indicates which rule the ViewModel handles
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		internal WorkspaceViewModel ParentWorkspace
		{
			get { return _parentWorkspace; }
			set
			{
				_parentWorkspace = value;
			}
		}

		/// <summary>
		/// Handles the instance when the fields added/removed from the current field group
		/// </summary>
		private void UpdateFieldsFilter()
		{
			// Assigning Filter replaces any earlier predicate and refreshes the view. Fields
			// already in the group are not hidden; they show ticked.
			SelectableFieldsCollectionView.Filter = o =>
			{
				SelectableFieldViewModel sfvm = o as SelectableFieldViewModel;
				FieldViewModel fvm = sfvm.FieldVM;
				string fieldName = ((object)sfvm.FieldVM.Name).ToString();

				//Any field types that are system maintained would not be added as a field group type
				if (fvm.IsSystemMaintained ||
					fvm.IsKeyField ||
					fvm.IsTypeField ||
					fvm.IsTableTypeField ||
					fvm.IsShapeMetricField ||
					fvm.ReadOnly)
					return false;

				//Specifically reject OID, geometry, GUID, and global ID field types
				if (fvm.EsriFieldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID ||
					fvm.EsriFieldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry ||
					fvm.EsriFieldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID ||
					fvm.EsriFieldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID)
					return false;

				//Implement matching string search
				return String.IsNullOrEmpty(FieldSearchString) || (fieldName.ToLower().Contains(FieldSearchString.ToLower()));
			};
		}

		private void UpdateSelectableFieldList()
		{
			if (SelectedFieldGroup == null)
				return;

			//The only need to redo this logic when the currently selected field group changes
			foreach (var sfvm in SelectableFieldList)
			{
				// A field counts as selected when the group holds an entry wrapping the same
				// FieldViewModel.
				sfvm.IsSelected = SelectedFieldGroup.SelectedFields.Any(selectedField => selectedField.FieldVM == sfvm.FieldVM);
			}
			NotifyPropertyChanged("SelectableFieldList");
		}

		#endregion

		#region Commands
		#region New Field Group Command

		/// <summary>
		/// The command for adding a new field group
		/// </summary>
		public ICommand NewFieldGroupCmd
		{
			get
			{
				return _newFieldGroup;
			}
		}

		/// <summary>
		/// Create a new field group and use it as the target field group.
		/// </summary>
		private FieldGroupViewModel CreateNewFieldGroup()
		{
			FieldGroupViewModel newFieldGroupView = new FieldGroupViewModel();
			newFieldGroupView.EditState = DesignViewEditState.New;

			// The unique name is derived from the new group's default name and checked against the
			// groups present before it is added.
			string newFieldGroupName = FieldGroupViewModel.GenerateNewUniqueFieldGroupName(FieldGroupViews.ToList(), newFieldGroupView.Name);
			newFieldGroupView.Name = newFieldGroupName;

			// Renames then trigger the server-side name check and revalidation. DeleteFieldGroup
			// unsubscribes when it discards a new group.
			newFieldGroupView.PropertyChanged += FieldGroup_PropertyChanged;

			//This must be called at the end, as it is used to update the UpdateSelectfieldList
			SelectedFieldGroup = newFieldGroupView;
			FieldGroupViews.Add(newFieldGroupView);
			return newFieldGroupView;
		}
		#endregion

		#region Delete Field Group Command

		/// <summary>
		/// The command for deleteing a field group
		/// </summary>
		public ICommand DeleteFieldGroupCmd
		{
			get
			{
				return _deleteFieldGroup;
			}
		}

		/// <summary>
		/// Enforse the comditions necessary to allow a field group to be deleted
		/// </summary>
		/// <returns></returns>
		public bool CanDeleteFieldGroup()
		{
			return !ReadOnly && SelectedFieldGroup != null;
		}

		/// <summary>
		/// Remove the selected field group
		/// </summary>
		private void DeleteFieldGroup()
		{
			// A new group has nothing to remove in the database, so it is dropped. An existing one
			// stays flagged so saving can delete it and restore can undo it.
			if (SelectedFieldGroup.EditState == DesignViewEditState.New)
			{//If the field group is new when deleted, it just needs to be removed
				SelectedFieldGroup.PropertyChanged -= FieldGroup_PropertyChanged;
				FieldGroupViews.Remove(SelectedFieldGroup);
			}
			else
			{//Otherwise set the flag as deleted
				SelectedFieldGroup.EditState = DesignViewEditState.Deleted;
			}
		}

		#endregion

		#region Restore Delete Field Group Command

		/// <summary>
		/// The command to restore a deleted field group
		/// </summary>
		public ICommand RestoreDeleteFieldGroupCmd
		{
			get
			{
				return _restoreDeleteFieldGroup;
			}
		}

		/// <summary>
		/// Enforce the conditions to allow a deleted field group to be restored
		/// </summary>
		/// <returns></returns>
		public bool CanRestoreDeletedFieldGroup()
		{
			if (SelectedFieldGroup == null)
				return false;
			if (SelectedFieldGroup.EditState != DesignViewEditState.Deleted)
				return false;
			return true;
		}

		/// <summary>
		/// Restore the deleted field group
		/// </summary>
		private void RestoreDeletedFieldGroup()
		{
			if (SelectedFieldGroup != null)
				SelectedFieldGroup.RestoreDeleted();
		}

		#endregion

		#region Add Field to Field Group Command

		/// <summary>
		/// The Add field to field group command
		/// </summary>
		public ICommand AddFieldToFieldGroupCmd
		{
			get
			{
				return _addFieldToFieldGroup;
			}
		}

		/// <summary>
		/// Enforce the conditions to allow for a field to be added to a field group
		/// </summary>
		/// <returns></returns>
		private bool CanAddFieldToFieldGroup()
		{
			return !ReadOnly && _selectedFieldGroup != null;
		}

		/// <summary>
		/// Add a field to the field group based on the user selection of the multi select combo box
		/// </summary>
		private void AddFieldToFieldGroup()
		{
			//Adds in the "New" state for the field viewmodel
			//This represents a change in the ViewModel and thus will require a database update
			foreach (var sfvm in _selectableFields)
			{
				if (sfvm.IsSelected)
				{
					// Every ticked entry is passed on, including those ticked because the group
					// already holds them.
					_selectedFieldGroup.AddField(sfvm.FieldVM);
				}
			}

			//Close the popup
			IsAddFieldPopUpOpen = false;

			//Revalidate
			Validate();
		}

		#endregion

		#region Remove Field from Field Group Command

		/// <summary>
		/// The remove field from field group command
		/// </summary>
		public ICommand RemoveFieldFromFieldGroupCmd
		{
			get
			{
				return _removeFieldFromFieldGroup;
			}
		}

		/// <summary>
		/// Enforce the conditions to allow for a field to be removed
		/// </summary>
		/// <returns></returns>
		private bool CanRemoveFieldFromFieldGroup()
		{
			return !ReadOnly && SelectedField != null;
		}

		/// <summary>
		/// Remove the selected field from the selected field group
		/// </summary>
		private void RemoveFieldFromFieldGroup()
		{
			if (SelectedFieldGroup == null || SelectedField == null)
				return;

			//Remove a field to the current field group.
			//This represents a change in the ViewModel and thus will require a database update
			SelectedFieldGroup.RemoveField(SelectedField);

			// The ticks are resynced so the removed field shows unticked the next time the popup
			// opens.
			UpdateFieldsFilter();
			UpdateSelectableFieldList();

			//Revalidate
			Validate();
		}

		#endregion

		#region Restore Removed Field Command

		/// <summary>
		/// The command to restore a removed field
		/// </summary>
		public ICommand RestoreRemovedFieldCmd
		{
			get
			{
				return _restoreRemovedField;
			}
		}

		/// <summary>
		/// Enforce the conditions to allow a removed field to be restored
		/// </summary>
		/// <returns></returns>
		public bool CanRestoreRemovedFieldFromFieldGroup()
		{
			if (SelectedField == null)
				return false;
			if (SelectedField.EditState != DesignViewEditState.Deleted)
				return false;
			return true;
		}

		/// <summary>
		/// Restore the removed field
		/// </summary>
		private void RestoreRemovedFieldFromFieldGroup()
		{
			if (SelectedField != null)
				SelectedField.RestoreDeleted();
		}

		#endregion

		#region Select All Fields

		/// <summary>
		/// The select all fields command
		/// </summary>
		public ICommand SelectAllFieldsCmd
		{
			get
			{
				return _selectAllFields;
			}
		}

		/// <summary>
		/// Enforce the conditions needed to allow the select all fields command to be executed
		/// </summary>
		/// <returns></returns>
		public bool CanSelectAllFields()
		{
			return (_selectedFieldGroup != null && _selectableFields.Count > 0);
		}

		/// <summary>
		/// Select all of the fields from the SelectableFieldsCollectionView
		/// </summary>
		public void SelectAllFields()
		{
			// Only entries passing the current type filter and search text are ticked, not the
			// whole SelectableFieldList.
			foreach (var element in SelectableFieldsCollectionView)
				if (element is SelectableFieldViewModel)
					(element as SelectableFieldViewModel).IsSelected = true;
		}

		#endregion

		#endregion

		#region IDropTarget
		///<summary>
		/// Drop if you can drop.
		///</summary>
		public void OnDragOver(DropInfo dropInfo)
		{
			// Every drag is accepted as a move. OnDrop ignores items that are not group fields.
			dropInfo.Effects = DragDropEffects.Move;
			dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
		}
		///<summary>
		/// Move any fields we are dropped.
		///</summary>
		public void OnDrop(DropInfo dropInfo)
		{
			if (ReadOnly) return;

			if (dropInfo.Items.Count > 0)
			{
				foreach (DropDataItem data in dropInfo.Items)
				{
					if (data.Data is FieldGroupsFieldViewModel)
					{
						FieldGroupsFieldViewModel dropField = data.Data as FieldGroupsFieldViewModel;
						int srcIndex = SelectedFieldGroup.SelectedFields.IndexOf(dropField);
						// InsertIndex counts slots before the source is taken out. When moving
						// down, removing the source shifts the target by one, hence the -1, and
						// the result is clamped to the last index. With 4 fields, dragging 0 to
						// slot 4 gives min(3, 3) = 3; dragging 3 to slot 1 gives 1.
						int destIndex = Math.Min(((srcIndex < dropInfo.InsertIndex) ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex), SelectedFieldGroup.SelectedFields.Count - 1);
						if (srcIndex != destIndex)
						{
							SelectedFieldGroup.SelectedFields.Move(srcIndex, destIndex);
							if (srcIndex > destIndex)
								dropInfo.InsertIndex++;
							dropField.EditState = DesignViewEditState.Modified;
						}
					}
				}
				NotifyPropertyChanged("SelectedFields");
				// The group is flagged Modified whenever the drop carries items, even if no index
				// changed.
				SelectedFieldGroup.EditState = DesignViewEditState.Modified;
			}
		}

		public void StartDrag(DragInfo dragInfo)
		{
			FieldGroupsFieldViewModel fieldViewModel = dragInfo.SourceItem as FieldGroupsFieldViewModel;
			if (fieldViewModel == null)
				return;

			dragInfo.Effects = DragDropEffects.Move;
			ObservableCollection<FieldGroupsFieldViewModel> list = new ObservableCollection<FieldGroupsFieldViewModel>();
			// A null SourceItems means a single-item drag. Otherwise only group field entries are
			// kept, and Data stays unset when none qualify.
			if (dragInfo.SourceItems == null)
			{
				list.Add(fieldViewModel);
			}
			else
			{
				foreach (var fvm in dragInfo.SourceItems)
				{
					if (fvm is FieldGroupsFieldViewModel)
					{
						list.Add(fvm as FieldGroupsFieldViewModel);
					}
				}
			}

			if (list.Count > 0)
				dragInfo.Data = list;
		}

		#endregion
	}
}
