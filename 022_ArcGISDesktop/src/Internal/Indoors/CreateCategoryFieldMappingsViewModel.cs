/*
 * Backs the field-mapping page of a category-creation wizard. The user picks which layer fields
 * serve as unique ID, display, subtitle, facility, level and work-order attributes, and the page
 * decides whether those choices are valid. It listens to the shared wizard model: when new field
 * infos arrive, it splits them by data type into combo-box lists, each headed by a None entry. It
 * then guesses mappings from well-known field names and fills every remaining gap with None. Each
 * mapping property reads and writes straight through to the wizard model, and every set re-runs
 * validation, which rebuilds the error text, the tooltip and IsValid.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Linq.Expressions;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Holds no copy of the mapping choices; they live on CategoryWizardContent, which must be
  /// assigned before OnInitialize so the change handler can be attached.
  /// </summary>
  internal class CreateCategoryFieldMappingsViewModel : CreateCategoryWizardPageViewModelBase
  {
    private Visibility _displayFieldVisibility;

    /// <summary>
    /// Accumulates newline-separated error messages during validation; it is empty exactly when
    /// every rule passed, and SetValidationToolTip appends it to the tooltip.
    /// </summary>
    private string _validationErrorMessage = string.Empty;

    #region Constructor
    public CreateCategoryFieldMappingsViewModel()
    {
      // The page starts invalid so the wizard cannot advance before field infos have been loaded
      // and validated at least once.
      IsValid = false;
    }
    #endregion Constructor

    protected override void OnInitialize()
    {
      SetValidationToolTip();

      // Without this subscription the field lists are never filled, because they are only built in
      // CategoryWizardContent_PropertyChanged.
      if (CategoryWizardContent != null)
      {
        CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
      }
    }

    /// <summary>
    /// Guesses mappings from conventional field names; it assigns the result of FirstOrDefault
    /// directly, so a role with no matching field becomes null here and is replaced by
    /// DefaultToNone afterwards.
    /// </summary>
    private void SetDefaultsIfIndoorsFieldsPresent()
    {
      if (OIDFields.Count > 0)
        UniqueIdField = OIDFields.FirstOrDefault((f) => f.Name.Equals(CategoryWizardContent.OIDFieldName)); 

      // Counts exceed one only when a real field exists, because index 0 always holds the inserted
      // None entry; for example [None, NAME] has count 2, so the search runs.
      if (TextFields.Count > 1)
      {
        DisplayField = TextFields.FirstOrDefault((f) => f.Name.Equals(CategoryWizardContent.DisplayFieldName));

        //don't set the map fields if there is a spatially related floor
        if (!MapHasFloorAwareProperties)
        {
          // Each role accepts its name with or without the underscore in any letter case, so
          // "Facility_Id" and "FACILITYID" both match.
          FacilityIdField = TextFields.FirstOrDefault((f) => f.Name.Equals(@"FACILITY_ID", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"FACILITYID", StringComparison.OrdinalIgnoreCase));
          FacilityNameField = TextFields.FirstOrDefault((f) => f.Name.Equals(@"FACILITY_NAME", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"FACILITYNAME", StringComparison.OrdinalIgnoreCase));
          LevelIdField = TextFields.FirstOrDefault((f) => f.Name.Equals(@"LEVEL_ID", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"LEVELID", StringComparison.OrdinalIgnoreCase));
          LevelNameField = TextFields.FirstOrDefault((f) => f.Name.Equals(@"LEVEL_NAME", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"LEVELNAME", StringComparison.OrdinalIgnoreCase));
        }
      }

      //don't set the map fields if there is a spatially related floor
      if (IntegerFields.Count > 1 && !MapHasFloorAwareProperties)
      {
        LevelNumberField = IntegerFields.FirstOrDefault((f) => f.Name.Equals(@"LEVEL_NUMBER", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"LEVELNUMBER", StringComparison.OrdinalIgnoreCase));
        LevelVerticalOrderField = IntegerFields.FirstOrDefault((f) => f.Name.Equals(@"VERTICAL_ORDER", StringComparison.OrdinalIgnoreCase)|| f.Name.Equals(@"VERTICALORDER", StringComparison.OrdinalIgnoreCase));
      }
    }

    /// <summary>
    /// Fills only null mappings, so names guessed by SetDefaultsIfIndoorsFieldsPresent survive; the
    /// None item is looked up in each list so the selection is an element of that list, and before
    /// the lists are populated every lookup returns null and nothing changes.
    /// </summary>
    private void DefaultToNone()
    {
      var noneText = TextFields.FirstOrDefault((f) => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
      var noneNumber = IntegerFields.FirstOrDefault((f) => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
      var noneDate = DateFields.FirstOrDefault((f) => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
      var noneOID = OIDFields.FirstOrDefault((f) => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));

      if (SubtitleField == null)
        SubtitleField = noneText;
      if (DisplayField == null)
        DisplayField = noneText;
      if (FacilityIdField == null)
        FacilityIdField = noneText;
      if (FacilityNameField == null)
        FacilityNameField = noneText;
      if (LevelIdField == null)
        LevelIdField = noneText;
      if (LevelNameField == null)
        LevelNameField = noneText;
      if (LevelNumberField == null)
        LevelNumberField = noneNumber;
      if (LevelVerticalOrderField == null)
        LevelVerticalOrderField = noneNumber;
      // The work-order ID draws its None entry from OIDFields, whose candidates include integer,
      // string and OID fields.
      if (WorkOrderIdField == null)
        WorkOrderIdField = noneOID;
      if (WorkOrderTitleField == null)
        WorkOrderTitleField = noneText;
      if (WorkOrderPriorityField == null)
        WorkOrderPriorityField = noneText;
      if (WorkOrderStatusField == null)
        WorkOrderStatusField = noneText;
      if (WorkOrderCreatedDateField == null)
        WorkOrderCreatedDateField = noneDate;
      if (WorkOrderCreatedByField == null)
        WorkOrderCreatedByField = noneText;
      if (WorkOrderAssignedToField == null)
        WorkOrderAssignedToField = noneText;
    }

    /// <summary>
    /// Ignores events whose sender is not a CreateCategoryWizardModel; three property names are
    /// handled, and all others are dropped.
    /// </summary>
    private void CategoryWizardContent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      CreateCategoryWizardModel wizardContent = sender as CreateCategoryWizardModel;

      if (wizardContent == null)
      {
        return;
      }

      // A cleared layer or a changed active map leaves no valid field set, so the page is marked
      // invalid and all four lists are emptied.
      if ((e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardContent.SelectedLayer) && wizardContent.SelectedLayer == null) ||
          e.PropertyName == @"ActiveMap")
      {
        IsValid = false;
        SetValidationToolTip();
        
        // Empty lists also make later lookups for the None entry return null until fields arrive
        // again.
        OIDFields = new List<FieldNameInfo>();
        TextFields = new List<FieldNameInfo>();
        IntegerFields = new List<FieldNameInfo>();
        DateFields = new List<FieldNameInfo>();
      }
      else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardContent.FieldInfos))
      {
        // ID candidates are integer, small integer, string and OID fields, sorted by name like the
        // other three lists.
        var oidFields = wizardContent.FieldInfos.Where(
            fi =>
                fi.DataType == FieldType.Integer || fi.DataType == FieldType.SmallInteger ||
                fi.DataType == FieldType.String || fi.DataType == FieldType.OID)
            .OrderBy(f => f.Name)
            .Select(f => f)
            .ToList();

        var textFields =  wizardContent.FieldInfos.Where(fi => fi.DataType == FieldType.String)
              .OrderBy(f => f.Name)
              .Select(f => f)
              .ToList();

        var integerFields = wizardContent.FieldInfos.Where(fi => fi.DataType == FieldType.Integer || fi.DataType == FieldType.SmallInteger)
              .OrderBy(f => f.Name)
              .Select(f => f)
              .ToList();

        var dateFields = wizardContent.FieldInfos.Where(fi => fi.DataType == FieldType.Date)
              .OrderBy(f => f.Name)
              .Select(f => f)
              .ToList();

        // None is inserted after sorting so it always stays first in each list; all four None
        // entries carry DataType String whichever list they head.
        textFields.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String});
        integerFields.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String});
        dateFields.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String});
        oidFields.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String});


        //field collections for the combo boxes are populated here:
        OIDFields = oidFields;
        TextFields = textFields;
        IntegerFields = integerFields;
        DateFields = dateFields;

        // The display-field picker is hidden only when the layer already has a display field and
        // no feature service URL; HasDisplayField true with an empty URL gives Collapsed, and any
        // non-empty URL gives Visible.
        DisplayFieldVisibility = (CategoryWizardContent.HasDisplayField && string.IsNullOrEmpty(CategoryWizardContent.FeatureServiceLayerURL)) 
          ? Visibility.Collapsed 
          : Visibility.Visible;

        System.Threading.Thread.Sleep(500);

        // Order matters: DefaultToNone must follow, because the guessing step can leave roles null
        // when no name matches.
        SetDefaultsIfIndoorsFieldsPresent();
        DefaultToNone();
      }
      else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(()=>wizardContent.MapHasFloorAwareProperties))
      {
        // Re-raises the page's own copy of the flag so bindings refresh, since the value is read
        // from the wizard model.
        NotifyPropertyChanged(() => MapHasFloorAwareProperties);

        // Facility and level guesses are reapplied only for a map without floor-aware properties,
        // where those mappings are required.
        if (!MapHasFloorAwareProperties)
        {
          SetDefaultsIfIndoorsFieldsPresent();
          DefaultToNone();
        }

        // InstructionalText is computed from the flag, so it must be re-raised whenever the flag
        // changes.
        NotifyPropertyChanged(() => InstructionalText);

        ValidateFieldMappings();
      }
    }

    #region Properties
    /// <summary>
    /// Returns the floor-aware instructions when the map has floor-aware properties and the plain
    /// field-mapping instructions otherwise.
    /// </summary>
    public string InstructionalText
    {
      get { return MapHasFloorAwareProperties ? CreateCategoryWizardRes.InstructionText_FieldMappingOnFloorAwareMap: CreateCategoryWizardRes.InstructionText_FieldMappings; }
    }

    /// <summary>
    /// The handler replaces these lists whole rather than editing them in place, so each refresh
    /// goes through the setter.
    /// </summary>
    public List<FieldNameInfo> OIDFields
    {
      get => _oidFields;
      set => SetProperty(ref _oidFields, value, () => OIDFields);
    }
		private List<FieldNameInfo> _oidFields = new List<FieldNameInfo>();

    public List<FieldNameInfo> TextFields
    {
      get => _textFields;
      set => SetProperty(ref _textFields, value, () => TextFields);
    }
		private List<FieldNameInfo> _textFields = new List<FieldNameInfo>();

    public List<FieldNameInfo> IntegerFields
    {
      get => _integerFields;
      set => SetProperty(ref _integerFields, value, () => IntegerFields);
    }
		private List<FieldNameInfo> _integerFields = new List<FieldNameInfo>();

    public List<FieldNameInfo> DateFields
    {
      get => _dateFields;
      set => SetProperty(ref _dateFields, value, () => DateFields);
    }
		private List<FieldNameInfo> _dateFields = new List<FieldNameInfo>();

    /// <summary>
    /// Every mapping property from here on follows the same pattern: the getter and setter pass
    /// through to CategoryWizardContent, and each set notifies and revalidates. Setting several
    /// mappings in a row therefore validates once per assignment.
    /// </summary>
    public FieldNameInfo UniqueIdField
    {
      get => CategoryWizardContent.UniqueIdField;
      set
      {
        CategoryWizardContent.UniqueIdField = value;
        NotifyPropertyChanged(() => UniqueIdField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo SubtitleField
    {
      get => CategoryWizardContent.SubtitleField;
      set
      {
        CategoryWizardContent.SubtitleField = value;
        NotifyPropertyChanged(() => SubtitleField);
        ValidateFieldMappings();
      }
    }

    public Visibility DisplayFieldVisibility
    {
      get => _displayFieldVisibility;
      set => SetProperty(ref _displayFieldVisibility, value, () => DisplayFieldVisibility);
    }
    public FieldNameInfo DisplayField
    {
      get => CategoryWizardContent.DisplayField;
      set
      {
        CategoryWizardContent.DisplayField = value;
        NotifyPropertyChanged(() => DisplayField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo FacilityIdField
    {
      get => CategoryWizardContent.FacilityIdField;
      set
      {
        CategoryWizardContent.FacilityIdField = value;
        NotifyPropertyChanged(() => FacilityIdField);
        ValidateFieldMappings();
      }
    }
    public FieldNameInfo FacilityNameField
    {
      get => CategoryWizardContent.FacilityNameField;
      set
      {
        CategoryWizardContent.FacilityNameField = value;
        NotifyPropertyChanged(() => FacilityNameField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo LevelIdField
    {
      get => CategoryWizardContent.LevelIdField;
      set
      {
        CategoryWizardContent.LevelIdField = value;
        NotifyPropertyChanged(() => LevelIdField);
        ValidateFieldMappings();
      }
    }
    public FieldNameInfo LevelNameField
    {
      get => CategoryWizardContent.LevelNameField;
      set
      {
        CategoryWizardContent.LevelNameField = value;
        NotifyPropertyChanged(() => LevelNameField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo LevelNumberField
    {
      get => CategoryWizardContent.LevelNumberField;
      set
      {
        CategoryWizardContent.LevelNumberField = value;
        NotifyPropertyChanged(() => LevelNumberField);
        ValidateFieldMappings();
      }
    }
    public FieldNameInfo LevelVerticalOrderField
    {
      get => CategoryWizardContent.LevelVerticalOrderField;
      set
      {
        CategoryWizardContent.LevelVerticalOrderField = value;
        NotifyPropertyChanged(() => LevelVerticalOrderField);
        ValidateFieldMappings();
      }
    }
    
    public FieldNameInfo WorkOrderIdField
    {
      get => CategoryWizardContent.WorkOrderIdField;
      set
      {
        CategoryWizardContent.WorkOrderIdField = value;
        NotifyPropertyChanged(() => WorkOrderIdField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo WorkOrderTitleField
    {
      get => CategoryWizardContent.WorkOrderTitleField;
      set
      {
        CategoryWizardContent.WorkOrderTitleField = value;
        NotifyPropertyChanged(() => WorkOrderTitleField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo WorkOrderPriorityField
    {
      get => CategoryWizardContent.WorkOrderPriorityField;
      set
      {
        CategoryWizardContent.WorkOrderPriorityField = value;
        NotifyPropertyChanged(() => WorkOrderPriorityField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo WorkOrderStatusField
    {
      get => CategoryWizardContent.WorkOrderStatusField;
      set
      {
        CategoryWizardContent.WorkOrderStatusField = value;
        NotifyPropertyChanged(() => WorkOrderStatusField);
        ValidateFieldMappings();
      }
    }

    public FieldNameInfo WorkOrderCreatedDateField
    {
      get => CategoryWizardContent.WorkOrderCreatedDateField;
      set
      {
        CategoryWizardContent.WorkOrderCreatedDateField = value;
        NotifyPropertyChanged(() => WorkOrderCreatedDateField);
        ValidateFieldMappings();
      }
    }
    public FieldNameInfo WorkOrderCreatedByField
    {
      get => CategoryWizardContent.WorkOrderCreatedByField;
      set
      {
        CategoryWizardContent.WorkOrderCreatedByField = value;
        NotifyPropertyChanged(() => WorkOrderCreatedByField);
        ValidateFieldMappings();
      }
    }
    public FieldNameInfo WorkOrderAssignedToField
    {
      get => CategoryWizardContent.WorkOrderAssignedToField;
      set
      {
        CategoryWizardContent.WorkOrderAssignedToField = value;
        NotifyPropertyChanged(() => WorkOrderAssignedToField);
        ValidateFieldMappings();
      }
    }
    /// <summary>
    /// Writing this flag changes which validation rules apply, so the setter revalidates just as
    /// the field mappings do.
    /// </summary>
    public bool MapHasFloorAwareProperties
    {
      get => CategoryWizardContent.MapHasFloorAwareProperties;
      set
      {
        CategoryWizardContent.MapHasFloorAwareProperties = value;
        NotifyPropertyChanged(() => MapHasFloorAwareProperties);
        ValidateFieldMappings();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Rebuilds the error message from scratch on each call; null and the None entry count alike as
    /// unmapped, compared by exact name.
    /// </summary>
    private void ValidateFieldMappings()
    {
      bool duplicateFields = false;

      _validationErrorMessage = string.Empty;

      bool hasSharedFacilityAndLevelId = false;

      string none = CreateCategoryWizardRes.None;

      // A unique ID mapping is required on every map, floor-aware or not.
      if (UniqueIdField == null || UniqueIdField.Name.Equals(none))
      {
        _validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingUniqueId + "\n";
      }      

      //validate facility and level info for the category 
      //(bypassed if the category is spatially related to floors on the map)
      if (!MapHasFloorAwareProperties)
      {
        // The facility requirement is met by either an ID or a name field; the error is added only
        // when both are unmapped.
        if (FacilityIdField == null || FacilityIdField.Name.Equals(none))
        {
          if (FacilityNameField == null || FacilityNameField.Name.Equals(none))
          {
            _validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingFacility + "\n";
          }
        }

        //The level 0 facilities share the same ID as the level, they should have a facility ID field only, no need to specify level id/name:
        if (CategoryWizardContent.SelectedLayer != null && CategoryWizardContent.SelectedLayer.Name.ToLower() == "facilities" &&
            CategoryWizardContent.SelectedLayer.ShapeType == mitaDorType.mitaDorPolygon)
        {
          // Reached only for a polygon layer named facilities in any letter case; if its raw field
          // infos contain exactly FACILITY_ID but no LEVEL_ID (case-sensitive), the level
          // requirement below is waived.
          var fields = CategoryWizardContent.FieldInfos;

          //if they have "FACILITY_ID"
          if (fields.FindIndex(f => f.Name == "FACILITY_ID") >= 0) 
          {
            //and don't have a LEVEL_ID:
            if (fields.FindIndex(f => f.Name == "LEVEL_ID") < 0)
            {
              hasSharedFacilityAndLevelId = true;
            }
          }
        }

        if (!hasSharedFacilityAndLevelId)
        {
          // Any one of the four level fields satisfies the rule; the message is added only when
          // level ID, name, number and vertical order are all unmapped.
          if (LevelIdField == null || LevelIdField.Name.Equals(none))
          {
            if (LevelNameField == null || LevelNameField.Name.Equals(none))
            {
              if (LevelNumberField == null || LevelNumberField.Name.Equals(none))
              {
                if (LevelVerticalOrderField == null || LevelVerticalOrderField.Name.Equals(none))
                {
                  _validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingLevel + "\n";
                }
              }
            }
          }
        }           
       
        // Checks only the unique ID, facility and level roles for reuse of a field name; subtitle,
        // display and work-order fields are not checked. Because of || evaluation, scanning stops
        // at the first repeat; for example, UniqueId NAME and FacilityId NAME make the second call
        // return true.
        var usedNames = new List<string>();
        duplicateFields = duplicateFields ||
            AlreadyUsed(UniqueIdField, usedNames) ||
            AlreadyUsed(FacilityIdField, usedNames) ||
            AlreadyUsed(FacilityNameField, usedNames) ||
            AlreadyUsed(LevelIdField, usedNames) ||
            AlreadyUsed(LevelNameField, usedNames) ||
            AlreadyUsed(LevelNumberField, usedNames) ||
            AlreadyUsed(LevelVerticalOrderField, usedNames);

        if (duplicateFields)
          _validationErrorMessage += CreateCategoryWizardRes.MultipleFieldMapping;
      }

      //all or nothing for the work order fields. 
      var workOrderFieldsComplete = 0;
      // Counts how many of the seven work-order roles hold a real field.
      if (!(WorkOrderIdField == null || WorkOrderIdField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderTitleField == null || WorkOrderTitleField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderPriorityField == null || WorkOrderPriorityField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderStatusField == null || WorkOrderStatusField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderCreatedDateField == null || WorkOrderCreatedDateField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderCreatedByField == null || WorkOrderCreatedByField.Name.Equals(none)))
        workOrderFieldsComplete++;
      if (!(WorkOrderAssignedToField == null || WorkOrderAssignedToField.Name.Equals(none)))
        workOrderFieldsComplete++;

      // Zero or all seven mapped passes; for example, three of seven mapped adds the work-order
      // message.
      if ((workOrderFieldsComplete > 0) && (workOrderFieldsComplete != 7))
      {
        _validationErrorMessage = _validationErrorMessage + CreateCategoryWizardRes.MissingFieldMappingWorkOrder + "\n";
      }

      SetValidationToolTip();
      // The page is valid exactly when no message was accumulated in this pass.
      IsValid = string.IsNullOrEmpty(_validationErrorMessage);

      NotifyPropertyChanged(() => IsValid);
    }

    /// <summary>
    /// Has a side effect: a name seen for the first time is recorded in usedNames, so call order
    /// determines which role is reported as the repeat.
    /// </summary>
    private bool AlreadyUsed(FieldNameInfo info, List<string> usedNames)
    {
      var found = false;

      // Null and None never count as used, so several unmapped roles do not trigger the duplicate
      // message; names are compared case-sensitively.
      if (info != null && !info.Name.Equals(CreateCategoryWizardRes.None))
      {
        if (usedNames.Contains(info.Name))
        {
          found = true;
        }
        else
        {
          usedNames.Add(info.Name);
        }
      }

      return found;
    }

    public string Error
    {
      // Always returns an empty string, whatever the validation state.
      get { return string.Empty; }
    }

    /// <summary>
    /// When IsValid is true the tooltip is the page's base text alone; otherwise the stored message
    /// is appended after a newline.
    /// </summary>
    protected override void SetValidationToolTip()
    {
      var toolTipMessage = CreateCategoryWizardRes.ToolTip_FieldMappingsPage;
      if (!IsValid)
      {
        // Trimming removes the trailing newline that each appended message leaves behind, and the
        // trimmed text is stored back into the field.
        _validationErrorMessage = _validationErrorMessage.Trim();
        toolTipMessage = toolTipMessage + "\n" + _validationErrorMessage;
      }

      Tooltip = toolTipMessage;
    }

    #endregion Methods
  }
}
