/*
 * Backs the field-mapping page of the create-category wizard: it offers the selected layer's
 * fields grouped by type, stores each chosen mapping in the shared wizard model, and checks the
 * choices. When the model reports new FieldInfos, the handler rebuilds the four choice lists, each
 * led by a None entry. It then picks default mappings by known field names and fills the other
 * unset mappings, apart from the unique id, with None. Every mapping setter writes to the model,
 * raises its change and reruns ValidateFieldMappings, which builds an error message, refreshes the
 * tooltip and sets IsValid. OnInitialize must run before the page can react to model changes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System;
using System.Threading;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary>
	/// Mapping values are read and written through DefaultCategoryWizardContent, so they stay in
	/// the model when this view model's choice lists are reset.
	/// </summary>
	internal class DefaultCategoryFieldMappingsViewModel : DefaultCategoryWizardViewModelBase
	{
		private Visibility _displayFieldVisibility;
		private string _validationErrorMessage = string.Empty;
		/// <summary>
		/// The four choice lists start empty rather than null, and the handler replaces them as
		/// whole new lists instead of editing them.
		/// </summary>
		private List<FieldNameInfo> _oidFields = new List<FieldNameInfo>();
		private List<FieldNameInfo> _textFields = new List<FieldNameInfo>();
		private List<FieldNameInfo> _integerFields = new List<FieldNameInfo>();
		private List<FieldNameInfo> _dateFields = new List<FieldNameInfo>();

		/// <summary>
		///   Default Constructor for the DefaultCategoryFieldMappingsViewModel
		/// </summary>
		public DefaultCategoryFieldMappingsViewModel() 
		{
			// The page starts invalid; in this class only ValidateFieldMappings and the reset path
			// in the model handler change IsValid.
			IsValid = false;
		}

		/// <summary>
		/// Depends on MapHasFloorAwareProperties, so the model handler raises a change for this
		/// property whenever that model property changes.
		/// </summary>
		public string InstructionalText =>
			MapHasFloorAwareProperties
				? CreateCategoryWizardRes.InstructionText_FieldMappingOnFloorAwareMap
				: CreateCategoryWizardRes.InstructionText_FieldMappings;

		/// <summary>
		/// Candidates for the unique id and work-order id: integer, small-integer, string and OID
		/// fields, with None first once fields are loaded.
		/// </summary>
		public List<FieldNameInfo> OIDFields
		{
			get { return _oidFields; }
			set { SetProperty(ref _oidFields, value, () => OIDFields); }
		}

		public List<FieldNameInfo> TextFields
		{
			get { return _textFields; }
			set { SetProperty(ref _textFields, value, () => TextFields); }
		}

		public List<FieldNameInfo> IntegerFields
		{
			get { return _integerFields; }
			set { SetProperty(ref _integerFields, value, () => IntegerFields); }
		}

		public List<FieldNameInfo> DateFields
		{
			get { return _dateFields; }
			set { SetProperty(ref _dateFields, value, () => DateFields); }
		}

		/// <summary>
		/// Visible when the layer has no display field of its own or a feature service URL is set;
		/// assigned in the FieldInfos branch of the handler.
		/// </summary>
		public Visibility DisplayFieldVisibility
		{
			get { return _displayFieldVisibility; }
			set { SetProperty(ref _displayFieldVisibility, value, () => DisplayFieldVisibility); }
		}

		/// <summary>
		/// Each mapping property keeps no state here: it reads and writes the wizard model, raises
		/// its own change and then reruns validation, so one assignment costs a full validation
		/// pass.
		/// </summary>
		public FieldNameInfo UniqueIdField
		{
			get => DefaultCategoryWizardContent.UniqueIdField;
			set
			{
				DefaultCategoryWizardContent.UniqueIdField = value;
				NotifyPropertyChanged(() => UniqueIdField);
				ValidateFieldMappings();
			}
		}

		/// <summary>
		/// ValidateFieldMappings never reads SubtitleField or DisplayField; setting them only
		/// reruns the other checks.
		/// </summary>
		public FieldNameInfo SubtitleField
		{
			get => DefaultCategoryWizardContent.SubtitleField;
			set
			{
				DefaultCategoryWizardContent.SubtitleField = value;
				NotifyPropertyChanged(() => SubtitleField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo DisplayField
		{
			get => DefaultCategoryWizardContent.DisplayField;
			set
			{
				DefaultCategoryWizardContent.DisplayField = value;
				NotifyPropertyChanged(() => DisplayField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo FacilityIdField
		{
			get => DefaultCategoryWizardContent.FacilityIdField;
			set
			{
				DefaultCategoryWizardContent.FacilityIdField = value;
				NotifyPropertyChanged(() => FacilityIdField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo FacilityNameField
		{
			get => DefaultCategoryWizardContent.FacilityNameField;
			set
			{
				DefaultCategoryWizardContent.FacilityNameField = value;
				NotifyPropertyChanged(() => FacilityNameField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo LevelIdField
		{
			get => DefaultCategoryWizardContent.LevelIdField;
			set
			{
				DefaultCategoryWizardContent.LevelIdField = value;
				NotifyPropertyChanged(() => LevelIdField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo LevelNameField
		{
			get => DefaultCategoryWizardContent.LevelNameField;
			set
			{
				DefaultCategoryWizardContent.LevelNameField = value;
				NotifyPropertyChanged(() => LevelNameField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo LevelNumberField
		{
			get => DefaultCategoryWizardContent.LevelNumberField;
			set
			{
				DefaultCategoryWizardContent.LevelNumberField = value;
				NotifyPropertyChanged(() => LevelNumberField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo LevelVerticalOrderField
		{
			get => DefaultCategoryWizardContent.LevelVerticalOrderField;
			set
			{
				DefaultCategoryWizardContent.LevelVerticalOrderField = value;
				NotifyPropertyChanged(() => LevelVerticalOrderField);
				ValidateFieldMappings();
			}
		}

		/// <summary>
		/// The seven work-order mappings are validated as a group: either all are set or none is.
		/// </summary>
		public FieldNameInfo WorkOrderIdField
		{
			get => DefaultCategoryWizardContent.WorkOrderIdField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderIdField = value;
				NotifyPropertyChanged(() => WorkOrderIdField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderTitleField
		{
			get => DefaultCategoryWizardContent.WorkOrderTitleField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderTitleField = value;
				NotifyPropertyChanged(() => WorkOrderTitleField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderPriorityField
		{
			get => DefaultCategoryWizardContent.WorkOrderPriorityField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderPriorityField = value;
				NotifyPropertyChanged(() => WorkOrderPriorityField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderStatusField
		{
			get => DefaultCategoryWizardContent.WorkOrderStatusField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderStatusField = value;
				NotifyPropertyChanged(() => WorkOrderStatusField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderCreatedDateField
		{
			get => DefaultCategoryWizardContent.WorkOrderCreatedDateField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderCreatedDateField = value;
				NotifyPropertyChanged(() => WorkOrderCreatedDateField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderCreatedByField
		{
			get => DefaultCategoryWizardContent.WorkOrderCreatedByField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderCreatedByField = value;
				NotifyPropertyChanged(() => WorkOrderCreatedByField);
				ValidateFieldMappings();
			}
		}

		public FieldNameInfo WorkOrderAssignedToField
		{
			get => DefaultCategoryWizardContent.WorkOrderAssignedToField;
			set
			{
				DefaultCategoryWizardContent.WorkOrderAssignedToField = value;
				NotifyPropertyChanged(() => WorkOrderAssignedToField);
				ValidateFieldMappings();
			}
		}

		/// <summary>
		///   True for indoor or space maps, false otherwise
		/// </summary>
		public bool MapHasFloorAwareProperties
		{
			// Setting this reruns validation because floor-aware maps skip the facility, level and
			// duplicate checks.
			get => DefaultCategoryWizardContent.MapHasFloorAwareProperties;
			set
			{
				DefaultCategoryWizardContent.MapHasFloorAwareProperties = value;
				NotifyPropertyChanged(() => MapHasFloorAwareProperties);
				ValidateFieldMappings();
			}
		}

		/// <summary>
		/// Rebuilds the error text from scratch on each call, appending one resource message per
		/// failed rule followed by a newline; an empty result means valid. A mapping counts as
		/// unset when it is null or its Name equals the None resource string.
		/// </summary>
		private void ValidateFieldMappings()
		{
			var multipleFieldMapping = false;
			_validationErrorMessage = string.Empty;
			var none = CreateCategoryWizardRes.None;

			//Unique Id
			if (UniqueIdField == null || UniqueIdField.Name.Equals(none))
				_validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingUniqueId + "\n";

			//Either Facility Id or Facility Name
			var isFeaturesServiceFacilitiesLayer = false;
			// Facility, level and duplicate checks apply only to maps without floor-aware
			// properties; on floor-aware maps only the unique id and work-order rules remain.
			if (!MapHasFloorAwareProperties)
			{
				// At least one of the two facility mappings must be set; a single message is added
				// only when both are unset.
				if ((FacilityIdField == null || FacilityIdField.Name.Equals(none)) &&
					(FacilityNameField == null || FacilityNameField.Name.Equals(none)))
					_validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingFacility + "\n";

				//Check if the selectedLayer is facilities AND is feature service
				if (DefaultCategoryWizardContent.SelectedLayer is BasicFeatureLayer
				    && DefaultCategoryWizardContent.SelectedLayer.Name.ToLower() == "facilities"
				    && (DefaultCategoryWizardContent.SelectedLayer as BasicFeatureLayer)?.ShapeType ==
				    mitaDorType.mitaDorPolygon)
				{
					// Reached when the layer is a BasicFeatureLayer named facilities in any letter
					// case and its ShapeType equals mitaDorType.mitaDorPolygon.
					var fieldInfos = DefaultCategoryWizardContent.FieldInfos;
					// FindIndex returns -1 when absent; the layer counts as facilities-only when
					// FACILITY_ID is present at any index and LEVEL_ID is missing, which lets it
					// skip the level check.
					if (fieldInfos.FindIndex(f => f.Name == "FACILITY_ID") >= 0 &&
					    fieldInfos.FindIndex(f => f.Name == "LEVEL_ID") < 0)
						isFeaturesServiceFacilitiesLayer = true;
				}

				//If the Selected Layer is a Facilities layer from a Living Atlas Feature Service, we do not check for the existence of Level_ID, Level_Name, Level_Number, Level_Vertical_Order fields
				//Because the Facilities layer from a Feature Service might not contain such fields because that layer is only for Facilities, it does not care about levels
				//So if the selected layer is a Facilities layer, level fields would usually not be mapped
				if (!isFeaturesServiceFacilitiesLayer)
				{
					//Either Level Id or Level Name or Level Number or Level Vertical Order
					if ((LevelIdField == null || LevelIdField.Name.Equals(none)) 
						&& (LevelNameField == null || LevelNameField.Name.Equals(none)) 
						&& (LevelNumberField == null || LevelNumberField.Name.Equals(none)) 
						&& (LevelVerticalOrderField == null || LevelVerticalOrderField.Name.Equals(none)))
						_validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingLevel + "\n";


				}
				
				//Check for multiple usage of 1 field name, it does not matter whether the field in the selected layer is none, because we only want to check for already used names
				var alreadyUsedNames = new List<string>();
				// Single | rather than || makes every AlreadyUsed call run, so each later mapping
				// is still recorded and compared. Example: unique id NAME and facility name NAME;
				// the second call finds NAME already in the list and returns true.
				multipleFieldMapping |= AlreadyUsed(UniqueIdField, alreadyUsedNames) 
					| AlreadyUsed(FacilityIdField, alreadyUsedNames)
					| AlreadyUsed(FacilityNameField, alreadyUsedNames)
					| AlreadyUsed(LevelIdField, alreadyUsedNames)
					| AlreadyUsed(LevelNameField, alreadyUsedNames)
					| AlreadyUsed(LevelNumberField, alreadyUsedNames)
					| AlreadyUsed(LevelVerticalOrderField, alreadyUsedNames);
				
				if (multipleFieldMapping)
				{
					_validationErrorMessage += CreateCategoryWizardRes.MultipleFieldMapping;
				}
			}
			

			//If any workorder fields are not None, require all 
			var workOrderFieldCount = 0;
			if (WorkOrderIdField != null && !WorkOrderIdField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderTitleField != null && !WorkOrderTitleField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderPriorityField != null && !WorkOrderPriorityField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderStatusField != null && !WorkOrderStatusField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderCreatedDateField != null && !WorkOrderCreatedDateField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderCreatedByField != null && !WorkOrderCreatedByField.Name.Equals(none)) workOrderFieldCount++;
			if (WorkOrderAssignedToField != null && !WorkOrderAssignedToField.Name.Equals(none)) workOrderFieldCount++;
			// A partial set fails: with three of the seven mapped the count is 3, neither 0 nor 7,
			// so the work-order message is added.
			if (workOrderFieldCount > 0 && workOrderFieldCount != 7)
				_validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingWorkOrder + "\n";

			// SetValidationToolTip reads IsValid, which still holds the previous result here; the
			// IsValid setter on the next line builds the tooltip again when the result changes.
			SetValidationToolTip();
			// Any message at all, including only the duplicate-mapping warning, makes the page
			// invalid.
			IsValid = string.IsNullOrEmpty(_validationErrorMessage);
			NotifyPropertyChanged(() => IsValid);
		}

		//Do not check versus {None}
		private bool AlreadyUsed(FieldNameInfo info, List<string> usedNames)
		{
			// Returns true only when a real mapping's name was already recorded in usedNames;
			// otherwise it records the name. Null and None mappings are skipped, so several None
			// choices never count as duplicates, and the name match is case-sensitive because
			// List.Contains uses the default string comparison.
			var multipleMapping = false;
			if (info != null && !info.Name.Equals(CreateCategoryWizardRes.None))
			{
				if (usedNames.Contains(info.Name))
					multipleMapping = true;
				else
					usedNames.Add(info.Name);
			}
			return multipleMapping;
		}

		/// <summary>
		/// Always empty; errors reach the user through Tooltip and IsValid instead.
		/// </summary>
		public string Error => string.Empty;

		protected override void SetValidationToolTip()
		{
			// Starts from the page tooltip and, while invalid, appends the accumulated errors
			// after trimming the trailing newline; the trim writes back to
			// _validationErrorMessage.
			var toolTip = CreateCategoryWizardRes.ToolTip_FieldMappingsPage;
			if (!IsValid)
			{
				_validationErrorMessage = _validationErrorMessage.Trim();
				toolTip = toolTip + "\n" + _validationErrorMessage;
			}
			Tooltip = toolTip;
		}

		protected override void OnInitialize()
		{
			// Sets the initial tooltip from the starting invalid state, then subscribes to the
			// model; without a model the page never reacts to layer or field changes.
			SetValidationToolTip();
			if (DefaultCategoryWizardContent != null)
				DefaultCategoryWizardContent.PropertyChanged += DefaultCategoryWizardContent_PropertyChanged;
		}

		private void DefaultCategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Events from senders that are not a DefaultCategoryWizardModel are ignored.
			var model = sender as DefaultCategoryWizardModel;
			if (model == null)
				return;
			
			//Go back to Select Table page, reset invalid state
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => model.SelectedLayer) && model.SelectedLayer == null
				|| e.PropertyName == "ActiveMap")
			{
				// Taken when SelectedLayer became null or ActiveMap changed, since && binds
				// tighter than ||. It clears the choice lists but leaves the mapped values stored
				// in the model.
				IsValid = false;
				SetValidationToolTip();

				OIDFields = new List<FieldNameInfo>();
				TextFields = new List<FieldNameInfo>();
				IntegerFields = new List<FieldNameInfo>();
				DateFields = new List<FieldNameInfo>();
				return;
			}

			//Go to Field Mappings page
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => model.FieldInfos))
			{
				// Runs when the model's FieldInfos change: each list holds the matching fields
				// sorted by name, and the OID list also accepts string and integer types.
				var dateFields = model.FieldInfos
					.Where(fi => fi.DataType == FieldType.Date)
					.OrderBy(f => f.Name)
					.Select(f => f)
					.ToList();

				var oidFields = model.FieldInfos
					.Where(fi => fi.DataType == FieldType.Integer || fi.DataType == FieldType.SmallInteger || fi.DataType == FieldType.String || fi.DataType == FieldType.OID)
					.OrderBy(f => f.Name)
					.Select(f => f)
					.ToList();

				var textFields = model.FieldInfos
					.Where(fi => fi.DataType == FieldType.String)
					.OrderBy(f => f.Name)
					.Select(f => f)
					.ToList();

				var integerFields = model.FieldInfos
					.Where(fi => fi.DataType == FieldType.Integer || fi.DataType == FieldType.SmallInteger)
					.OrderBy(f => f.Name)
					.Select(f => f)
					.ToList();


				//Add {None} option for text fields, integer fields, date fields, oid fields
				textFields.Insert(0,
					new FieldNameInfo()
					{
						Alias = CreateCategoryWizardRes.None,
						Name = CreateCategoryWizardRes.None,
						DataType = FieldType.String
					});
				integerFields.Insert(0,
					new FieldNameInfo()
					{
						Alias = CreateCategoryWizardRes.None,
						Name = CreateCategoryWizardRes.None,
						DataType = FieldType.String
					});
				dateFields.Insert(0,
					new FieldNameInfo()
					{
						Alias = CreateCategoryWizardRes.None,
						Name = CreateCategoryWizardRes.None,
						DataType = FieldType.String
					});
				// Every None entry has DataType String whatever its list, and all share the same
				// Name, so the None checks in validation match any of them.
				oidFields.Insert(0,
					new FieldNameInfo()
					{
						Alias = CreateCategoryWizardRes.None,
						Name = CreateCategoryWizardRes.None,
						DataType = FieldType.String
					});

				// The lists are published before defaults are chosen, because
				// SetDefaultsIfIndoorsFieldsPresent and DefaultToNone search these properties.
				OIDFields = oidFields;
				TextFields = textFields;
				IntegerFields = integerFields;
				DateFields = dateFields;

				DisplayFieldVisibility = !DefaultCategoryWizardContent.HasDisplayField ||
				                         !string.IsNullOrEmpty(DefaultCategoryWizardContent.FeatureServiceLayerURL)
					? Visibility.Visible
					: Visibility.Collapsed;

				//Sleep to allow UI to catch up before setting defaults
				Thread.Sleep(500);

				// Known names are matched first; DefaultToNone then replaces only mappings left
				// null, so those matches are kept.
				SetDefaultsIfIndoorsFieldsPresent();
				DefaultToNone();
				return;
			}

			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => model.MapHasFloorAwareProperties))
			{
				// Refreshes both the flag and the instruction text, then revalidates, since floor
				// awareness changes which rules apply.
				NotifyPropertyChanged(() => MapHasFloorAwareProperties);
				NotifyPropertyChanged(() => InstructionalText);
				ValidateFieldMappings();
			}
		}

		private void SetDefaultsIfIndoorsFieldsPresent()
		{
			// Once the lists are loaded each holds its None entry, so this count test passes and
			// the unique id is matched case-sensitively to the model's OID field name. No match
			// assigns null, which DefaultToNone leaves as it is, so validation then reports the
			// unique id as missing.
			if (OIDFields.Count > 0)
				UniqueIdField = OIDFields.FirstOrDefault(f => f.Name.Equals(DefaultCategoryWizardContent.OIDFieldName));

			// Count > 1 means at least one real string field besides None. Each FirstOrDefault
			// that finds nothing assigns null, replacing any earlier choice, and DefaultToNone
			// later turns that null into None.
			if (TextFields.Count > 1)
			{
				DisplayField = TextFields.FirstOrDefault(f => f.Name.Equals(DefaultCategoryWizardContent.DisplayFieldName));

				if (!MapHasFloorAwareProperties)
				{
					// Facility and level names are matched ignoring case, with or without the
					// underscore, so FacilityId and FACILITY_ID both match.
					FacilityIdField = TextFields.FirstOrDefault(f => f.Name.Equals("FACILITY_ID", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("FACILITYID", StringComparison.OrdinalIgnoreCase));
					FacilityNameField = TextFields.FirstOrDefault(f => f.Name.Equals("FACILITY_NAME", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("FACILITYNAME", StringComparison.OrdinalIgnoreCase));
					LevelIdField = TextFields.FirstOrDefault(f => f.Name.Equals("LEVEL_ID", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("LEVELID", StringComparison.OrdinalIgnoreCase));
					LevelNameField = TextFields.FirstOrDefault(f => f.Name.Equals("LEVEL_NAME", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("LEVELNAME", StringComparison.OrdinalIgnoreCase));
				}
			}

			// Level number and vertical order are taken from integer fields only, and only on maps
			// without floor-aware properties.
			if (IntegerFields.Count > 1 && !MapHasFloorAwareProperties)
			{
				LevelNumberField = IntegerFields.FirstOrDefault(f => f.Name.Equals("LEVEL_NUMBER", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("LEVELNUMBER", StringComparison.OrdinalIgnoreCase));
				LevelVerticalOrderField = IntegerFields.FirstOrDefault(f => f.Name.Equals("VERTICAL_ORDER", StringComparison.OrdinalIgnoreCase) || f.Name.Equals("VERTICALORDER", StringComparison.OrdinalIgnoreCase));
			}
		}

		private void DefaultToNone()
		{
			// Looks up the None entry of each list; if a list has none the result is null and the
			// matching assignments below leave their mappings null.
			var textFieldNone = TextFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
			var integerFieldNone = IntegerFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
			var dateFieldNone = DateFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
			var oidFieldNone = OIDFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));

			// Only null mappings are filled, so any field chosen earlier is kept; UniqueIdField is
			// not filled here.
			if (SubtitleField == null)
				SubtitleField = textFieldNone;
			if (DisplayField == null)
				DisplayField = textFieldNone;
			if (FacilityIdField == null)
				FacilityIdField = textFieldNone;
			if (FacilityNameField == null)
				FacilityNameField = textFieldNone;
			if (LevelIdField == null)
				LevelIdField = textFieldNone;
			if (LevelNameField == null)
				LevelNameField = textFieldNone;
			if (LevelNumberField == null)
				LevelNumberField = integerFieldNone;
			if (LevelVerticalOrderField == null)
				LevelVerticalOrderField = integerFieldNone;

			// The work-order id takes its None entry from OIDFields and the created date takes its
			// entry from DateFields.
			if (WorkOrderIdField == null)
				WorkOrderIdField = oidFieldNone;
			if (WorkOrderTitleField == null)
				WorkOrderTitleField = textFieldNone;
			if (WorkOrderPriorityField == null)
				WorkOrderPriorityField = textFieldNone;
			if (WorkOrderStatusField == null)
				WorkOrderStatusField = textFieldNone;
			if (WorkOrderCreatedDateField == null)
				WorkOrderCreatedDateField = dateFieldNone;
			if (WorkOrderCreatedByField == null)
				WorkOrderCreatedByField = textFieldNone;
			if (WorkOrderAssignedToField == null)
				WorkOrderAssignedToField = textFieldNone;
		}
	}
}
