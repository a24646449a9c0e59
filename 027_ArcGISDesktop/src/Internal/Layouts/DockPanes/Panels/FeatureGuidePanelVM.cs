/*
 * Backs a layout panel that edits a feature guide element: its map frame, polygon layer, title
 * text, category code field and an ordered list of table fields. Query reads each value from the
 * element while _querying is set, so the setters and CommitFields do not write anything back
 * during loading. After loading, each setter calls a Set...Async method that writes one value and
 * commits it under the feature guides operation name. InitMap resolves the frame and layer and
 * caches the layer's fields, which feed AvailableFields and InitFields. The add, remove and move
 * commands all end in CommitFields, which rebuilds the CIM field array and writes it together with
 * the grid reference and the ID number field name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class FeatureGuidePanelVM : TopoSurroundPanelVM
	{
		#region private members
		/// <summary>
		/// While true, every Set...Async method and CommitFields return without writing, so the
		/// values Query loads are not written straight back to the element.
		/// </summary>
		private bool _querying = false;
		private string _mapFrameName;
		/// <summary>
		/// Set during SetMapFrameNameAsync so that layer, title and category writes made while the
		/// map reloads skip their own commit. The single commit at the end of that method covers
		/// them.
		/// </summary>
		private bool _settingMapFrameName = false;
		private string _mapUri;
		private Map _map;
		private string _mapMemberUri;
		private string _titleText;
		/// <summary>
		/// Fields the category picker leaves out.
		/// </summary>
		private List<string> _ignoredFieldNames = new List<string>()
		{
			"SHAPE_Length",
			"SHAPE_Area"
		};

		#region for named fields
		private string _categoryFieldName = "";
		private ObservableDictionary<string, eFeatureGuideFieldType> _fieldTypes = new ObservableDictionary<string, eFeatureGuideFieldType>();
		private FieldsPickerProperties _categoryFieldPickerProps;

		/// <summary>
		/// Rows of the field grid. A row's position becomes its FieldOrder when CommitFields runs.
		/// </summary>
		private ObservableCollection<FeatureGuideFieldItem> _fieldItems = new ObservableCollection<FeatureGuideFieldItem>();
		private FeatureGuideFieldItem _selectedFieldItem;

		private bool _popupOpen = false;
		private RelayCommand _addFieldCommand;
		#endregion

		#endregion

		// Called only by container, after constructor, when bound by container to a real container element
		internal override void Create()
		{
			base.Create();
			// The command parameter is cast to AddFieldArgs. Any other parameter becomes null, and
			// AddFieldAsync then returns without doing anything.
			_addFieldCommand = new RelayCommand((args) => Util.NonAwaitCall(() => AddFieldAsync(args as AddFieldArgs)), () => true, addDefaultHotKey: true, addDefaultDisplay: true);
			RemoveFieldCmd = new RelayCommand(() => OnRemoveField(), () => CanRemoveField(), addDefaultHotKey: true, addDefaultDisplay: true);
			MoveFieldUpCmd = new RelayCommand(() => OnMoveFieldUp(), () => CanMoveFieldUp(), addDefaultHotKey: true, addDefaultDisplay: true);
			MoveFieldDownCmd = new RelayCommand(() => OnMoveFieldDown(), () => CanMoveFieldDown(), addDefaultHotKey: true, addDefaultDisplay: true);
			// Keys are the labels offered for choosing a row's type. The empty label maps to None.
			_fieldTypes.Add("", eFeatureGuideFieldType.None);
			_fieldTypes.Add(TopographicRes.StreetIndexGridReferenceFieldType, eFeatureGuideFieldType.GridReferenceField);
			_fieldTypes.Add(TopographicRes.StreetIndexIDNumberFieldType, eFeatureGuideFieldType.IDNumberField);
			_fieldTypes.Add(Properties.Resources.Name, eFeatureGuideFieldType.NameField);
		}

		// Called only by container, when it is done with this
		internal override void Dispose()
		{
			// Each command is disconnected and cleared before base disposal, so a second Dispose
			// call skips them.
			if (_addFieldCommand != null)
			{
				_addFieldCommand.Disconnect();
				_addFieldCommand = null;
			}
			if (RemoveFieldCmd != null)
			{
				RemoveFieldCmd.Disconnect();
				RemoveFieldCmd = null;
			}
			if (MoveFieldUpCmd != null)
			{
				MoveFieldUpCmd.Disconnect();
				MoveFieldUpCmd = null;
			}
			if (MoveFieldDownCmd != null)
			{
				MoveFieldDownCmd.Disconnect();
				MoveFieldDownCmd = null;
			}
			base.Dispose();
		}

		internal override async Task Query()
		{
			// With no bound elements there is nothing to read, and base.Query is skipped too.
			if (_elements == null || _elements.Length < 1)
				return;
			_querying = true;
			_mapFrameName = InitialValue<string>("MapFrame", string.Empty);
			NotifyPropertyChanged(() => MapFrameName);

			//drop down for connected featuresclass
			//list of available cim fields for connected features class
			_mapMemberUri = InitialValue<string>("LayerURI", string.Empty);
			NotifyPropertyChanged(() => MapMemberURI);
			// Must come after the MapFrame and LayerURI reads, because InitMap looks up both the
			// frame and the layer through them.
			await InitMap();

			
			_titleText = InitialValue<string>("TitleText", string.Empty);
			NotifyPropertyChanged(() => TitleText);

			// Depends on IsLayerSelected and CategoryFieldPickerProps, which InitMap has just
			// rebuilt.
			InitFields();
			NotifyPropertyChanged(() => AvailableFields);
			NotifyPropertyChanged(() => CanAddField);
			NotifyPropertyChanged(() => HasAutoCalculateGridReference);
			_querying = false;

			await base.Query();
		}

		#region Properties

		private IReadOnlyList<Field> LayerFields { get; set; }

		internal override string Caption
		{
			get
			{
				return Properties.Resources.TableOptions;
			}
		}

		public bool IsLicensed
		{
			get
			{
				return Utilities.LicenseUtil.IsTopographicLicensed();
			}
		}

		public override string MapFrameName
		{
			get
			{
				return _mapFrameName;
			}
			set
			{
				// Only a real change writes and commits. Assigning the same name does nothing.
				if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
				{
					_ = SetMapFrameNameAsync(value);
				}
			}
		}

		internal override async Task SetMapFrameNameAsync(string name)
		{
			if (_querying)
				return;

			// A layer or category change raised while the map reloads writes its value but leaves
			// the commit to the end of this method.
			_settingMapFrameName = true;
			await InitMap();

			WriteValue("MapFrame", name);
			await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, alterNames: false);
			_settingMapFrameName = false;
		}

		private async Task InitMap()
		{
			// With no container, no matching element, or an element that is not a MapFrame, _map,
			// MapURI and the layer all become null, and IsLayerSelected ends up false.
			var mf = _container?.FindElement(_mapFrameName, true) as MapFrame;
			_map = mf?.Map;
			MapURI = mf?.Map?.URI;

			var mapMember = mf?.FindLayer(MapMemberURI);
			CategoryFieldPickerProps = new FieldsPickerProperties(mapMember);
			// The category code can only be a string, integer or small integer field.
			CategoryFieldPickerProps.FieldTypesToDisplay = new List<esriFieldType> { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger };
			CategoryFieldPickerProps.FieldNamesToIgnore = _ignoredFieldNames;
			IsLayerSelected = mapMember != null;
			// Cleared first, so a frame or layer that is not found leaves no fields from an
			// earlier lookup.
			LayerFields = null;
			if (mapMember != null)
			{
				var featureLayer = mapMember as FeatureLayer;
				// The feature class and its definition are read inside QueuedTask.Run. The result
				// is null when the member is not a feature layer or has no definition.
				LayerFields = await QueuedTask.Run(() =>
				{
					using (var featClass = featureLayer?.GetFeatureClass())
					using (var featClassDef = featClass?.GetDefinition())
					{
						if (featClassDef == null)
							return null;
						return featClassDef.GetFields();
					}
				});

			}


			NotifyPropertyChanged(() => IsMapEnabled);
		}

		/// <summary>
		/// Always false. The notification at the end of InitMap only makes bindings re-read this
		/// constant.
		/// </summary>
		public bool IsMapEnabled { get { return false; } }
		/// <summary>
		/// A plain auto-property that raises no change notification. Readers see its value once
		/// InitMap has set it.
		/// </summary>
		public bool IsLayerSelected { get; set; }

		public string MapURI
		{
			get { return _mapUri; }
			set
			{
				SetProperty(ref _mapUri, value, () => MapURI);
			}
		}

		public string MapMemberURI
		{
			get
			{
				return _mapMemberUri;
			}
			set
			{
				if (SetProperty(ref _mapMemberUri, value, () => MapMemberURI))
				{
					_ = SetMapMemberURIAsync(_mapMemberUri);
				}

			}
		}
		internal async Task SetMapMemberURIAsync(string uri)
		{
			if (_querying)
				return;

			WriteValue("LayerURI", uri);
			// During a map frame change the commit is left to SetMapFrameNameAsync.
			if (!_settingMapFrameName)
				await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, alterNames: false);
		}

		public Func<MapMember, bool> MapMemberFilter
		{
			get
			{
				return new Func<MapMember, bool>(MapMemberFilterFunc);
			}
		}

		/// <summary>
		/// A feature layer passes only if it is connected and its ShapeType is
		/// mitaDorType.mitaDorPolygon. A group layer passes if any layer nested inside it passes,
		/// checked recursively, so an empty group fails. Every other member type fails.
		/// </summary>
		public bool MapMemberFilterFunc(MapMember layer)
		{
			var ft = layer as FeatureLayer;
			if (ft != null)
			{
				if (layer.ConnectionStatus == ConnectionStatus.Connected
					&& ft.ShapeType == mitaDorType.mitaDorPolygon)
				{
					return true;
				}
				return false;
			}

			var grpLyr = layer as GroupLayer;
			if (grpLyr != null)
			{
				foreach (var lyr in grpLyr.Layers)
				{
					if (MapMemberFilterFunc(lyr))
					{
						return true;
					}
				}
			}
			return false;
		}

		public string TitleText
		{
			get { return _titleText; }
			set
			{
				if (SetProperty(ref _titleText, value, () => TitleText))
				{
					_ = SetTitleTextAsync(_titleText);
				}
			}
		}

		internal async Task SetTitleTextAsync(string title)
		{
			if (_querying)
				return;

			WriteValue("TitleText", title);
			if (!_settingMapFrameName)
				await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, alterNames: false);
		}

		public FieldsPickerProperties CategoryFieldPickerProps
		{
			get { return _categoryFieldPickerProps; }
			set
			{
				// The handler is detached from the old picker before it is replaced, so the old
				// picker can no longer change CategoryFieldName.
				if (CategoryFieldPickerProps != null)
					CategoryFieldPickerProps.PropertyChanged -= CategoryFieldPickerProps_PropertyChanged;
				if (SetProperty(ref _categoryFieldPickerProps, value, () => CategoryFieldPickerProps))
				{
					if (CategoryFieldPickerProps != null)
						CategoryFieldPickerProps.PropertyChanged += CategoryFieldPickerProps_PropertyChanged;
				}
			}
		}

		private void CategoryFieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FieldsPickerProperties fieldProps = sender as FieldsPickerProperties;
			if (fieldProps == null || e == null || string.IsNullOrEmpty(e.PropertyName))
				return;
			// Only a change of selection in the picker is passed on to the category field.
			if (e.PropertyName == "SelectedFieldName")
			{
				CategoryFieldName = fieldProps.SelectedFieldName;
			}
		}

		public string CategoryFieldName
		{
			get
			{
				return _categoryFieldName;
			}
			set
			{
				if (SetProperty(ref _categoryFieldName, value, () => CategoryFieldName))
				{
					_ = SetCategoryFieldNameAsync(_categoryFieldName);
					// The category name is also stored in slot 0 of the Fields array, so the array
					// is rebuilt too.
					CommitFields();
				}
			}
		}

		internal async Task SetCategoryFieldNameAsync(string field)
		{
			if (_querying)
				return;

			WriteValue("CategoryCodeFieldName", field);
			if (!_settingMapFrameName)
				await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, alterNames: false);
		}

		#region (Fields) Add/Remove/Move Commands/ObservableCollections
		public RelayCommand RemoveFieldCmd { get; private set; }
		internal bool CanRemoveField() { return SelectedFieldItem != null; }
		internal void OnRemoveField() => _ = RemoveFieldAsync();
		internal async Task RemoveFieldAsync()
		{
			if (!CanRemoveField())
				return;

			// After removal, the first remaining row is selected, or no row when the list is now
			// empty.
			FieldItems.Remove(SelectedFieldItem);

			SelectedFieldItem = FieldItems?.FirstOrDefault();

			await CommitFields();
		}

		public RelayCommand MoveFieldUpCmd { get; private set; }
		internal bool CanMoveFieldUp()
		{
			if (FieldItems == null || SelectedFieldItem == null)
				return false;
			// IndexOf returns -1 for an item that is not in the list, so an unknown item cannot
			// move up. The first row cannot move up either.
			return 0 < FieldItems.IndexOf(SelectedFieldItem);
		}
		internal void OnMoveFieldUp() => _ = MoveFieldUpAsync();
		internal async Task MoveFieldUpAsync()
		{
			if (!CanMoveFieldUp())
				return;

			int idx = FieldItems.IndexOf(SelectedFieldItem);
			FieldItems.Move(idx, idx - 1);
			await CommitFields();
		}

		public RelayCommand MoveFieldDownCmd { get; private set; }
		internal bool CanMoveFieldDown()
		{
			if (FieldItems == null || SelectedFieldItem == null)
				return false;
			// For example, with 3 rows and the selection at index 2, 2 < 2 is false, so the last
			// row cannot move down.
			return FieldItems.IndexOf(SelectedFieldItem) < (FieldItems.Count - 1);
		}
		internal void OnMoveFieldDown() => _ = MoveFieldDownAsync();
		internal async Task MoveFieldDownAsync()
		{
			if (!CanMoveFieldDown())
				return;

			int idx = FieldItems.IndexOf(SelectedFieldItem);
			FieldItems.Move(idx, idx + 1);
			await CommitFields();
		}
		#endregion

		public ObservableCollection<FeatureGuideFieldItem> AvailableFields
		{
			get
			{
				// A new collection is built on every read. Its items have order -1 and get their
				// position only once added to FieldItems.
				ObservableCollection<FeatureGuideFieldItem> fieldItems = new ObservableCollection<FeatureGuideFieldItem>();
				if (LayerFields == null || LayerFields?.Count == 0)
					return fieldItems;

				//add grid reference auto calculated field and id number auto calculated field
				if (!FieldItems.Any(item => item.IsAutoGenerateGridRef))
					fieldItems.Add(new FeatureGuideFieldItem("<Auto Calculate Grid Reference>", TopographicRes.FeatureGuideGridReferenceDisplayName, this, eFeatureGuideFieldType.GridReferenceField, -1, true));
				if (!FieldItems.Any(item => item.FieldType == eFeatureGuideFieldType.IDNumberField))
					fieldItems.Add(new FeatureGuideFieldItem("<Auto Generate ID Number>", TopographicRes.FeatureGuideIDNumberDisplayName, this, eFeatureGuideFieldType.IDNumberField, -1, true));

				// Layer fields already used by a row, or used as the category field, are not
				// offered.
				foreach (var @field in LayerFields)
				{
					// Ignore the Category Code field and fields already "taken"
					if (!FieldItems.Any(item => item.Name == @field.Name) && _categoryFieldName != @field.Name)
						fieldItems.Add(new FeatureGuideFieldItem(@field.Name, @field.AliasName, this, eFeatureGuideFieldType.None, -1, false));
				}
				return fieldItems;
			}
		}

		public bool PopupOpen
		{
			get { return _popupOpen; }
			set
			{
				// AvailableFields is computed and has no change event of its own, so opening the
				// popup raises one to rebuild the list.
				_popupOpen = value;
				if (_popupOpen)
				{
					NotifyPropertyChanged(() => AvailableFields);
				}
				NotifyPropertyChanged(() => PopupOpen);
			}
		}

		public ICommand AddFieldCommand => _addFieldCommand;
		public bool CanAddField
		{
			get
			{
				// True only when there is at least one candidate to add and the topographic
				// license check passes.
				return AvailableFields?.Count > 0 && IsLicensed;
			}
		}

		internal async Task AddFieldAsync(AddFieldArgs addFieldArgs)
		{
			if (addFieldArgs == null)
				return;
			FieldItems.Add(addFieldArgs.FieldItem);
			// Selecting the new row before committing lets CommitFields treat it as the owner of
			// its type, so other rows with that type are reset to None.
			SelectedFieldItem = addFieldArgs.FieldItem;
			await CommitFields();

			// Focus moves to the first cell of the last row, which is where Add put the new item.
			SymbolizerUtils.SymbolizerDataGridSetFocus(addFieldArgs.DataGridContext, FieldItems.Count - 1, 0, false);
		}

		/// <summary>
		/// These two flags are re-notified after each load and commit, because editing a row does
		/// not update them by itself.
		/// </summary>
		public bool HasAutoCalculateGridReference => FieldItems.Any(item => item.IsAutoGenerateGridRef);

		public bool HasAutoGenerateIdNumber => FieldItems.Any(item => item.IsAutoGenerateID);

		public ObservableDictionary<string, eFeatureGuideFieldType> FieldTypes
		{
			get { return _fieldTypes; }
			set
			{
				SetProperty(ref _fieldTypes, value, "FieldTypes");
			}
		}

		public ObservableCollection<FeatureGuideFieldItem> FieldItems
	{
		get
		{
			return _fieldItems;
		}
		set
		{
			SetProperty(ref _fieldItems, value, () => FieldItems);
		}
	}

		public FeatureGuideFieldItem SelectedFieldItem
	{
		get
		{
			return _selectedFieldItem;
		}
		set
		{
			SetProperty(ref _selectedFieldItem, value, () => SelectedFieldItem);
		}
	}
		#endregion

		/// <summary>
		/// Turns stored CIM fields into grid rows. The array position decides each row's role: 1 is
		/// the grid reference, 2 the ID number, 3 the name, and any other position has no role.
		/// </summary>
		private ObservableCollection<FeatureGuideFieldItem> GetVisibleFields(CIMTableField[] fields)
		{
			ObservableCollection<FeatureGuideFieldItem> fieldItems = new ObservableCollection<FeatureGuideFieldItem>();
			// Counts the enum values minus one. An array shorter than this yields no rows.
			int types = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1;
			if (fields != null && fields.Length < types)
				return fieldItems;

			string[] autoCalc = { "<Auto Calculate Grid Reference>", "<Auto Generate ID Number>" };
			foreach ((var field, int index) in fields.WithIndex())
			{
				if (field != null)
				{
					// A field is skipped if it is hidden, has a negative FieldOrder, or matches
					// the category field name, ignoring case. This is how slot 0 normally drops
					// out.
					if (string.Compare(_categoryFieldName, field?.Name, true) != 0 && field.IsVisible && field.FieldOrder >= 0)
					{
						var isAutoField = autoCalc.Any(item => item.Equals(field.Name, StringComparison.OrdinalIgnoreCase));
						if (index == 1)
						{
							fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.GridReferenceField,
								field.FieldOrder, isAutoField));
						}
						else if (index == 2)
						{
							FeatureGuideFieldItem fgItem = new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.IDNumberField,
								field.FieldOrder, isAutoField);
							// The ID number row shows the auto-generate label as its Name,
							// whatever name is stored.
							fgItem.Name = TopographicRes.FeatureGuideAutoGenerateIDNumberLabel;
							fieldItems.Add(fgItem);
						}
						else if (index == 3)
						{
							fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.NameField,
								field.FieldOrder, false));
						}
						else
						{
							fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.None,
								field.FieldOrder, false));
						}
					}
				}
			}
			// Rows are returned in stored FieldOrder, not array order.
			return new ObservableCollection<FeatureGuideFieldItem>(fieldItems.OrderBy(item => item.FieldOrder));
		}

		internal void InitFields()
		{
			// Assigned to the backing field, so no write or commit is triggered. The value is then
			// pushed into the picker so it shows the saved choice.
			_categoryFieldName = InitialValue<string>("CategoryCodeFieldName", string.Empty);
			if (CategoryFieldPickerProps != null)
				CategoryFieldPickerProps.SelectedFieldName = _categoryFieldName;
			NotifyPropertyChanged(() => CategoryFieldPickerProps);

			//get fields
			var fields = InitialValue<CIMTableField[]>("Fields", null);
			// With no layer the grid is emptied. Stored fields are only read when at least 4
			// entries exist.
			if (!IsLayerSelected)
			{
				_fieldItems.Clear();
			}
			else if (IsLayerSelected && fields != null && fields != null && fields.Length >= 4)
			{
				var newFieldItems = GetVisibleFields(fields);
				// When the row count is unchanged, the existing row objects are updated in place
				// with SetValues, so the same instances stay in the grid. Otherwise the list is
				// rebuilt.
				if (_fieldItems.Count != newFieldItems.Count)
				{
					_fieldItems.Clear();
					foreach (var newFieldItem in newFieldItems)
					{
						_fieldItems.Add(newFieldItem);
					}
				}
				else
				{
					foreach (var fgItem in newFieldItems.WithIndex())
					{
						int idx = fgItem.Item2;
						_fieldItems[idx].SetValues(newFieldItems[idx]);
					}

				}
			}
			NotifyPropertyChanged(() => FieldItems);

			//update the selected row (if possible)
			var selectedItemName = SelectedFieldItem?.FieldName;
			// The selection is matched again by field name and becomes null if that field is gone.
			if (!string.IsNullOrWhiteSpace(selectedItemName))
			{
				SelectedFieldItem = FieldItems.Where(item => item.FieldName == selectedItemName)?.FirstOrDefault();
			}
			NotifyPropertyChanged(() => HasAutoCalculateGridReference);
			NotifyPropertyChanged(() => HasAutoGenerateIdNumber);

		}

		internal async Task CommitFields()
		{
			if (_querying)
				return;

			// The whole rebuild runs inside QueuedTask.Run, which the write and the commit are
			// awaited in.
			await QueuedTask.Run(async () =>
			{
				//Setting the field types - reset all of the others to none
				if (SelectedFieldItem != null && SelectedFieldItem.FieldType > eFeatureGuideFieldType.None)
				{
					// At most one row may hold a given type, and the selected row wins. For
					// example, setting the selected row to IDNumberField resets any other
					// IDNumberField row to None.
					FieldItems.Where(item => item.FieldName != SelectedFieldItem.FieldName && item.FieldType == SelectedFieldItem.FieldType)?.ToList().ForEach(item =>
					{
						item.FieldType = eFeatureGuideFieldType.None;
					});
				}
				NotifyPropertyChanged(() => FieldItems);
				NotifyPropertyChanged(() => HasAutoCalculateGridReference);
				NotifyPropertyChanged(() => HasAutoGenerateIdNumber);

				CIMMapProductGridReference gridReference = null;
				string idNumberFieldName = string.Empty;

				var fields = InitialValue<CIMTableField[]>("Fields", null);
				var fieldArray = new List<CIMTableField>();
				int types = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1;
				// The first entries are kept as reserved slots, one per counted enum value. Each
				// is cleared to hidden, order -1 and no name, so a role that no row claims is left
				// empty.
				for (int i = 0; i < types; i++)
				{
					var field = (CIMTableField)fields[i];
					field.IsVisible = false;
					field.FieldOrder = -1;
					field.Name = null;
					fieldArray.Add(field);
				}
				// Slot 0 always holds the category code field name.
				var categoryFieldToUpdate = fieldArray[0];
				categoryFieldToUpdate.Name = _categoryFieldName;
				// A row's FieldOrder is its position in the grid, counted from 0.
				foreach (var fieldItem in _fieldItems.WithIndex())
				{
					eFeatureGuideFieldType fieldType = fieldItem.Item1.FieldType;
					int fieldOrder = fieldItem.Item2;
					// get the item at that row -- assumes fields order (as in the enum) in the dataGridView matches how we keep them in our array!!!
					if ((int)fieldType >= 0 && (int)fieldType < types)
					{
						// A type whose integer value falls inside the reserved range overwrites
						// its slot.
						var variableField = fieldArray[(int)fieldType];  // Auto calc grid ref will appear as None eFeatureGuideFieldType "-1"
						variableField.Name = fieldItem.Item1.FieldName;
						variableField.DisplayName = fieldItem.Item1.DisplayName;
						variableField.FieldOrder = fieldOrder;
						variableField.IsVisible = true;
						// if the currently selected field type is a grid ref field, update our needed variables
						if (fieldType == eFeatureGuideFieldType.GridReferenceField)
						{
							gridReference = new CIMMapProductGridReference();
							gridReference.GridReferenceFieldName = fieldItem.Item1.FieldName;
						}
						else if (fieldType == eFeatureGuideFieldType.IDNumberField)
						{
							idNumberFieldName = fieldItem.Item1.FieldName;
						}
					}
					else
					{
						// Rows outside the reserved range are added as new frame fields after the
						// slots. Sort settings are carried over from the stored field with the
						// same name, if there is one.
						var variableField = new CIMTableFrameField();
						variableField.Name = fieldItem.Item1.FieldName;
						variableField.DisplayName = fieldItem.Item1.DisplayName;
						variableField.FieldOrder = fieldOrder;
						variableField.IsVisible = true;
						var oldField = fields.Where(item => item.Name == fieldItem.Item1.FieldName)?.FirstOrDefault();
						if (oldField != null)
						{
							variableField.SortInfo = oldField.SortInfo;
							variableField.SortOrder = oldField.SortOrder;
						}
						fieldArray.Add(variableField);
					}
				}
				// When no row holds the grid reference, a default reference is written. It has an
				// empty field name and the centered UTM coordinate label precision.
				if (gridReference == null)
				{
					gridReference = new CIMMapProductGridReference();
					gridReference.PrecisionLevel = GridReferencePrecisionLevel.eUTMGridReferenceCoordinateLabelsCentered;
					gridReference.GridReferenceFieldName = "";
				}
				// The grid reference, ID number field name and field array are written first and
				// then committed once, together.
				WriteValue("GridReference", gridReference);
				WriteValue("IDNumberFieldName", idNumberFieldName);
				WriteValue("Fields", fieldArray?.ToArray());
				await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, alterNames: false);
			});
		}
	}
}
