/*
 * Backs the options panel for a glossary table layout element, moving the element's stored values
 * (map frame, map member URI, title, delimiter and three field definitions) between the element
 * and bindable properties. Query reads the stored values into backing fields, and property setters
 * write edits back through WriteValue followed by CommitAsync. _querying stops those writes while
 * Query fills the UI. _settingMapFrameName lets map member and title writes made during a map
 * frame change share that change's single commit. InitMap resolves the frame's map and the chosen
 * layer or standalone table and loads its fields on the QueuedTask thread, while CommitFields
 * clears duplicate field picks and rebuilds the three-column CIM field array.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class GlossaryTablePanelVM : TopoSurroundPanelVM
	{
		#region Fields
		/// <summary>
		/// True while Query pushes stored values into the UI, so the setter-driven Set...Async
		/// methods return without writing.
		/// </summary>
		private bool _querying;
		private string _mapFrameName;
		/// <summary>
		/// True while SetMapFrameNameAsync runs, so map member and title writes in that window skip
		/// their own commit and rely on the frame change's commit.
		/// </summary>
		private bool _settingMapFrameName;
		private MapMember _mapMember;
		private string _mapUri;
		private Map _map;
		private string _mapMemberUri;
		private string _titleText;
		private string _delimiter = " ";
		private ObservableCollection<Tuple<string, string>> _delimiterList = new ObservableCollection<Tuple<string, string>>();
		private GlossaryTableFieldItem _selectedFieldItem;
		/// <summary>
		/// CommitFields returns early while this is set, so calls made while duplicate field names
		/// are being cleared do not start a second commit.
		/// </summary>
		private bool _clearingDuplicates;

		#endregion Fields

		#region Methods
		internal override void Create()
		{
			base.Create();

			// The command is enabled only when CanShowFieldProperties returns true.
			ShowFieldPropertiesCmd = new RelayCommand((object param) => OnShowFieldProperties(param), () => CanShowFieldProperties(), true, true);
		}

		internal override void Dispose()
		{
			// The command is disconnected and released before the base class disposes.
			if (ShowFieldPropertiesCmd != null)
			{
				ShowFieldPropertiesCmd.Disconnect();
				ShowFieldPropertiesCmd = null;
			}

			base.Dispose();
		}

		internal override async Task Query()
		{
			// With no elements there is nothing to read, and the UI keeps its previous values.
			if (_elements == null || _elements.Length < 1)
				return;

			// Suppress writes while the UI is synchronized
			_querying = true;

			// Update the UI

			_mapFrameName = InitialValue<string>("MapFrame", string.Empty);
			// Backing fields are assigned directly and then notified, so no setter runs and
			// nothing is written back.
			NotifyPropertyChanged(() => MapFrameName);

			_mapMemberUri = InitialValue<string>("MapMemberURI", string.Empty);
			NotifyPropertyChanged(() => MapMemberURI);

			// This must follow the loading of MapFrameName and MapMemberURI, because InitMap looks
			// up the frame and the layer by those values.
			await InitMap();

			_titleText = InitialValue<string>("Title", string.Empty);
			NotifyPropertyChanged(() => TitleText);

			// The default here is an empty string, not the single space that the field initializer
			// uses.
			_delimiter = InitialValue<string>("DelimiterCharacter", string.Empty);
			NotifyPropertyChanged(() => Delimiter);

			InitFields();

			// End querying cycle
			_querying = false;

			// The base query runs only after _querying is cleared.
			await base.Query();
		}

		internal override string Caption
		{
			get
			{

				return Resources.TableOptions;
			}
		}

		public bool IsLicensed
		{
			get { return LicenseUtil.IsTopographicLicensed(); }
		}

		public override string MapFrameName
		{
			get
			{
				return _mapFrameName;
			}
			set
			{
				// SetProperty reports true only on a real change, and the write-back task is
				// started without being awaited.
				if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
					SetMapFrameNameAsync(value);
			}
		}

		internal async override Task SetMapFrameNameAsync(string name)
		{
			if (_querying)
				return;

			_settingMapFrameName = true;
			// The setter has already stored the new name, so InitMap resolves the map from the new
			// frame before the name is written.
			await InitMap();

			WriteValue("MapFrame", name);
			await CommitAsync(Resources.OperationUpdateGlossaryTable);
			_settingMapFrameName = false;
		}

		public bool IsMapEnabled
		{
			get
			{
				// This always returns false, although InitMap still raises a change notification
				// for it.
				return false;
			}
		}

		private IReadOnlyList<Field> TableFields { get; set; }
		public bool IsLayerSelected { get; set; }

		internal MapMember MapMember
		{
			get { return _mapMember; }
		}

		private async Task InitMap()
		{
			// A null container, a missing element or an element that is not a MapFrame gives a
			// null map, no layer and null TableFields.
			var mapFrame = _container?.FindElement(_mapFrameName) as MapFrame;
			_map = mapFrame?.Map;
			MapURI = mapFrame?.Map?.URI;
			// Layers are searched first, and standalone tables only when no layer matches the URI.
			MapMember layer = _map?.FindLayer(MapMemberURI, true);
			layer = layer ?? _map?.FindStandaloneTable(MapMemberURI);
			_mapMember = layer;
			IsLayerSelected = layer != null;
			// The field list is cleared first, so a member that is neither a feature layer nor a
			// standalone table leaves it null.
			TableFields = null;
			if (layer != null)
			{
				IReadOnlyList<Field> fields = null;
				// The definitions are read inside QueuedTask.Run, and the using blocks dispose the
				// feature class or table and its definition once the fields are returned.
				if (layer is FeatureLayer featureLayer)
					fields = await QueuedTask.Run(() =>
					{
						using (var featClass = featureLayer?.GetFeatureClass())
						using (var def = featClass?.GetDefinition())
							return def?.GetFields();
					});
				else if (layer is StandaloneTable standaloneTable)
					fields = await QueuedTask.Run(() =>
					{
						using (var table = standaloneTable?.GetTable())
						using (var def = table?.GetDefinition())
							return def?.GetFields();
					});

				TableFields = fields;
			}
			NotifyPropertyChanged(() => IsMapEnabled);
		}

		public string MapURI
		{
			get
			{
				return _mapUri;
			}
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
				// The write-back task is started without being awaited.
				if (SetProperty(ref _mapMemberUri, value, () => MapMemberURI))
					SetMapMemberURIAsync(_mapMemberUri);
			}
		}

		internal async Task SetMapMemberURIAsync(string uri)
		{
			if (_querying)
				return;
			WriteValue("MapMemberURI", uri);
			// During a map frame change, that change's commit also covers this write.
			if (!_settingMapFrameName)
				await CommitAsync(Resources.OperationUpdateGlossaryTable);
		}

		public Func<MapMember, bool> MapMemberFilter
		{
			get
			{
				return MapMemberFilterFunc;
			}
		}

		/// <summary>
		/// Any IDisplayTable is accepted, and a group layer is accepted when any member of its
		/// flattened list passes this same test.
		/// </summary>
		public bool MapMemberFilterFunc(MapMember mapMember)
		{
			if (mapMember is IDisplayTable)
				return true;

			if (mapMember is GroupLayer groupLayer)
			{
				foreach (var childMapMember in groupLayer.GetMapMembersAsFlattenedList())
				{
					if (MapMemberFilterFunc(childMapMember))
						return true;
				}
			}
			return false;
		}

		public string TitleText
		{
			get
			{
				return _titleText;
			}
			set
			{
				if (SetProperty(ref _titleText, value, () => TitleText))
					SetTitleTextAsync(_titleText);
			}
		}

		internal async Task SetTitleTextAsync(string title)
		{
			if (_querying)
				return;

			WriteValue("Title", title);
			if (!_settingMapFrameName)
				await CommitAsync(Resources.OperationUpdateGlossaryTable);
		}

		public string Delimiter
		{
			get
			{
				return _delimiter;
			}
			set
			{
				if (SetProperty(ref _delimiter, value, () => Delimiter))
					SetDelimiterAsync(_delimiter);
			}
		}
		/// <summary>
		/// This method has no _querying or _settingMapFrameName check, so every call both writes
		/// and commits.
		/// </summary>
		internal Task SetDelimiterAsync(string delimiter)
		{
			WriteValue("DelimiterCharacter", delimiter);
			return CommitAsync(Resources.OperationUpdateGlossaryTable);
		}

		public ObservableCollection<Tuple<string, string>> DelimiterList
		{
			get
			{
				// The list is filled on first read, and each tuple holds a display caption and the
				// delimiter character it stands for.
				if (_delimiterList.Count == 0)
				{
					_delimiterList.Add(new Tuple<string, string>(TopographicRes.DelimiterSpace, " "));
					_delimiterList.Add(new Tuple<string, string>(TopographicRes.DelimiterPeriod, "."));
					_delimiterList.Add(new Tuple<string, string>(TopographicRes.DelimiterHyphen, "-"));
					_delimiterList.Add(new Tuple<string, string>(TopographicRes.DelimiterUnderscore, "_"));
				}

				return _delimiterList;
			}
		}

		public RelayCommand ShowFieldPropertiesCmd
		{
			get;
			private set;
		}

		internal bool CanShowFieldProperties()
		{
			if (FieldItems == null || SelectedFieldItem == null)
				return false;

			int selectedIndex = FieldItems.IndexOf(SelectedFieldItem);
			// Only the first three positions (0 to 2) qualify, matching the three glossary
			// columns.
			return 0 <= selectedIndex && selectedIndex <= 2;
		}

		internal void OnShowFieldProperties(object param)
		{
			ShowFieldPropertiesAsync(param);
		}

		internal async Task ShowFieldPropertiesAsync(object param)
		{
			if (!CanShowFieldProperties())
				return;

			// Pending field edits are committed first, so the CIM element reflects them before one
			// of its parts is selected.
			await CommitFields();

			// A part can be selected only when exactly one element is being edited.
			if (_elements == null || _elements.Length != 1 || SelectedFieldItem == null)
				return;

			var glossaryTable = _elements[0].CIMElement as CIMGlossaryTable;
			if (glossaryTable == null)
				return;

			// The item's position in FieldItems is used as the index into the CIM Fields array, so
			// the item at position 1 selects Fields[1].
			int index = FieldItems.IndexOf(SelectedFieldItem);
			var fields = new List<CIMTableFrameField>();
			fields.Add(glossaryTable.Fields[index]);

			var layout = _container as Layout;
			if (layout == null)
				return;
			object[] parts = fields.ToArray();
			layout.SelectElementParts(_elements[0], parts, true, true);
		}

		#endregion Methods

		#region Field Items
		internal ObservableCollection<GlossaryTableFieldItem> _fieldItems = new ObservableCollection<GlossaryTableFieldItem>();

		public ObservableCollection<GlossaryTableFieldItem> FieldItems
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

		public GlossaryTableFieldItem SelectedFieldItem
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

		internal void InitFields()
		{
			bool initializing = true;

			// When three items already exist they are updated in place; otherwise a new collection
			// is built, which is assigned directly and announced by the notification below.
			if (_fieldItems.Count != 3)
			{
				_fieldItems = new ObservableCollection<GlossaryTableFieldItem>();
				initializing = false;
			}

			var fields = InitialValue<CIMTableFrameField[]>("Fields", null);
			int fieldsLen = 3; // The glossary table is fixed width for 3 columns.

			// A stored array shorter than three entries leaves a rebuilt collection empty and an
			// existing collection unchanged.
			if (fields != null && fields.Length >= fieldsLen)
			{
				foreach (var pair in fields.WithIndex())
				{
					var field = pair.Item1;
					var index = pair.Item2;
					// Skipping a null entry while rebuilding leaves fewer than three items, so the
					// next call rebuilds again.
					if (field == null)
						continue;
					if (initializing)
					{
						_fieldItems[index].FieldName = field.Name;
						_fieldItems[index].ColumnHeading = field.DisplayName;
						_fieldItems[index].InitFieldProps();
					}
					else
					{
						if (index == 0)
						{
							_fieldItems.Add(new GlossaryTableFieldItem(
								TopographicRes.GlossaryTableTermField, field.Name, field.DisplayName, this, eGlossaryTableFieldType.TermField));
						}
						else if (index == 1)
						{
							_fieldItems.Add(new GlossaryTableFieldItem(
								TopographicRes.GlossaryTableDefinitionField, field.Name, field.DisplayName, this, eGlossaryTableFieldType.DefinitionField));
						}
						else if (index == 2)
						{
							_fieldItems.Add(new GlossaryTableFieldItem(
								TopographicRes.GlossaryTableAuxDefinitionField, field.Name, field.DisplayName, this, eGlossaryTableFieldType.AuxiliaryDefinitionField));
						}
					}
				}
			}
			NotifyPropertyChanged(() => FieldItems);
			// The selection is restored by field name because the item objects may have been
			// replaced; a previously selected "NAME" item is reselected as the new item with that
			// name, or becomes null.
			string selectedItemName = SelectedFieldItem?.FieldName;
			if (!string.IsNullOrWhiteSpace(selectedItemName))
			{
				SelectedFieldItem = FieldItems.Where(item => item.FieldName == selectedItemName).FirstOrDefault();
			}
		}

		internal async Task CommitFields()
		{
			if (_querying || _clearingDuplicates)
				return;

			await QueuedTask.Run(async () =>
			{
				// Mutual exclusivity: if a field is selected in this item, it must not be selected in all other items
				var selectedItem = SelectedFieldItem;
				// Items whose field type is negative take no part in duplicate clearing, and the
				// loop below skips them.
				if (selectedItem != null && (int)selectedItem.FieldType >= 0)
				{
					// For example, if the term and definition items both hold "NAME" and the term
					// item is selected, the definition item's name is set to null.
					var duplicatedItems = FieldItems
						.Where(item => item.FieldName == selectedItem.FieldName && item.FieldType != selectedItem.FieldType);

					if (duplicatedItems.Any())
					{
						_clearingDuplicates = true;
						try
						{
							// ToList materializes the lazy query before it is changed, because the
							// query filters on the very FieldName values being cleared.
							duplicatedItems.ToList()
								.ForEach(item => item.FieldName = null);
						}
						finally
						{
							_clearingDuplicates = false;
						}
					}
				}
				NotifyPropertyChanged(() => FieldItems);

				// The stored array is read fresh, and its first three entries are reused as the
				// slots to write.
				var fieldProps = InitialValue<CIMTableFrameField[]>("Fields", null);
				List<CIMTableFrameField> settingFields = new List<CIMTableFrameField>();
				int fieldCount = 3; // The glossary table is fixed width for 3 columns.

				for (int i = 0; i < fieldCount; ++i)
				{
					var field = fieldProps[i];
					// Each slot starts hidden, and only slots that a field item maps to are shown
					// again.
					field.IsVisible = false; // Setting true is handled later in the loop
					settingFields.Add(field);
				}

				foreach (var pair in _fieldItems.WithIndex())
				{
					var glossaryTableFieldItem = pair.Item1;
					var index = pair.Item2;
					int fieldItemValue = (int)glossaryTableFieldItem.FieldType;
					if (fieldItemValue < 0)
						continue;
					// The item's field type value picks the slot, so a definition item always
					// writes slot 1, while FieldOrder records the item's position in the list.
					var field = (CIMTableField)settingFields[fieldItemValue];
					field.Name = glossaryTableFieldItem.FieldName;
					field.DisplayName = glossaryTableFieldItem.ColumnHeading;
					field.FieldOrder = index;
					field.IsVisible = true;
				}
				// The rebuilt array is written and then committed in one operation.
				WriteValue("Fields", settingFields?.ToArray());
				await CommitAsync(Resources.OperationUpdateGlossaryTable);
			});
		}
		#endregion
	}
}
