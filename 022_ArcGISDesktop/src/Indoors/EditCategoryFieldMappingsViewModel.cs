/*
 * Drives the field-mapping step for an indoors category: it reads a layer's fields, sorts them
 * into typed pick lists, and preselects a field for each mapping slot from the category's saved
 * mappings or from conventional names. It then validates the choices and sends them to the
 * category manager. Initialize must run first: it fills the lists, calls SetCurrentFieldMappings
 * and then runs ValidateRunnable once with defaults turned off. Every mapping setter calls
 * ValidateRunnable, which returns true straight away while _settingDefaults is set, so
 * preselection does not mark the parent dirty. ExecuteAsync reads the current selections, skips
 * any left at None or, for some slots, at a default name, and posts the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Holds one selected FieldNameInfo per mapping slot. Each pick list starts with a synthetic
    /// entry whose Name equals CreateCategoryWizardRes.None, and validation and saving both treat
    /// that Name as "unmapped".
    /// </summary>
    internal class EditCategoryFieldMappingsViewModel : EditCategoryPropertyBaseViewModel
    {
        /// <summary>
        /// True only while Initialize assigns the lists and preselections. While it is set,
        /// ValidateRunnable returns true at once, so the setters fired in that phase neither set
        /// IsDirty nor show messages.
        /// </summary>
        private bool _settingDefaults;
        /// <summary>
        /// Set at the end of Initialize, on the error branch too, so later calls return early. An
        /// early return after GetFieldInfos fails leaves it false.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Set only by CheckForFacilityLayer and never cleared here. When it is true,
        /// ValidateRunnable does not require any level field.
        /// </summary>
        private bool _isFacilityLayer;

        /// <summary>
        /// Pick list for the unique id and work order id slots. It holds Integer, SmallInteger,
        /// String and OID fields, not only OID fields.
        /// </summary>
        private List<FieldNameInfo> _oidFields = new List<FieldNameInfo>();
        private List<FieldNameInfo> _textFields = new List<FieldNameInfo>();
        private List<FieldNameInfo> _integerFields = new List<FieldNameInfo>();
        private List<FieldNameInfo> _dateFields = new List<FieldNameInfo>();
        private FieldNameInfo _uniqueIdField;
        private FieldNameInfo _subtitleField;
        private Visibility _displayFieldVisibility;
        private FieldNameInfo _displayField;
        private FieldNameInfo _facilityIdField;
        private FieldNameInfo _facilityNameField;
        private FieldNameInfo _levelIdField;
        private FieldNameInfo _levelNameField;
        private FieldNameInfo _levelNumberField;
        private FieldNameInfo _levelVerticalOrderField;
        private FieldNameInfo _workOrderIdField;
        private FieldNameInfo _workOrderTitleField;
        private FieldNameInfo _workOrderPriorityField;
        private FieldNameInfo _workOrderStatusField;
        private FieldNameInfo _workOrderCreatedDateField;
        private FieldNameInfo _workOrderCreatedByField;
        private FieldNameInfo _workOrderAssignedToField;

        public EditCategoryFieldMappingsViewModel(CategoryBase item)
            : base(item)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it: after the await on GetFieldInfos,
        /// the rest runs later. It does nothing when there is no category or when it has already
        /// completed.
        /// </summary>
        public override async void Initialize()
        {
            if (_categoryItem == null || _initialized)
                return;

            base.Initialize();

            // Suppresses validation while the lists and preselections are assigned below. It is
            // cleared only after SetCurrentFieldMappings has run.
            _settingDefaults = true;

            ParentVM.Title = ConfigureCategoriesRes.TitleEditFieldMappings;
            ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_FieldMappings;

            // Only an IndoorsCategory supplies a layer URI to read fields from. Any other category
            // takes the error branch, which marks the step invalid.
            var indoorsCategory = _categoryItem as IndoorsCategory;
            if (indoorsCategory != null)
            {
                // Stops here when field info cannot be read, leaving _initialized false.
                if (!await GetFieldInfos(indoorsCategory.LayerUri))
                    return;

                // Must follow GetFieldInfos, because CheckForFacilityLayer inspects _fieldInfos.
                CheckForFacilityLayer(indoorsCategory.LayerUri);

                // get all the integer, text, date and oid fields for the layer
                var oids = _fieldInfos.Where(fi => fi.DataType == FieldType.Integer ||
                                                 fi.DataType == FieldType.SmallInteger ||
                                                 fi.DataType == FieldType.String ||
                                                 fi.DataType == FieldType.OID).OrderBy(f => f.Name).Select(f => f).ToList();
                // Each list is sorted by field name. For fields NAME (String), FLOOR
                // (SmallInteger) and OBJECTID (OID), OIDFields gets FLOOR, NAME and OBJECTID;
                // TextFields gets NAME; IntegerFields gets FLOOR; DateFields is empty.
                var texts = _fieldInfos.Where(fi => fi.DataType == FieldType.String).OrderBy(f => f.Name).Select(f => f).ToList();
                var integers = _fieldInfos.Where(fi => fi.DataType == FieldType.Integer || fi.DataType == FieldType.SmallInteger).OrderBy(f => f.Name).Select(f => f).ToList();
                var dates = _fieldInfos.Where(fi => fi.DataType == FieldType.Date).OrderBy(f => f.Name).Select(f => f).ToList();

                // Puts a None entry at index 0 of each list. It lets the user clear a mapping, and
                // SetCurrentFieldMappings finds it by name to use as the fallback selection. Every
                // None entry has DataType String, even in the integer, date and OID lists.
                texts.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String });
                integers.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String });
                dates.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String });
                oids.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String });

                // set the inidividual sources
                OIDFields = oids;
                TextFields = texts;
                IntegerFields = integers;
                DateFields = dates;

                // The display field picker is shown only when the layer has no display field name
                // or is a feature service layer. ExecuteAsync applies the same test before sending
                // DisplayField.
                DisplayFieldVisibility = string.IsNullOrEmpty(_displayFieldName) || _isFeatureServiceLayer ? Visibility.Visible : Visibility.Collapsed;
                
                System.Threading.Thread.Sleep(500);

                // Runs with _settingDefaults still true, so the many setter calls it makes do not
                // each validate.
                SetCurrentFieldMappings();
                _settingDefaults = false;
                // A single full validation pass with the defaults in place. It sets IsDirty to
                // true, so the next line resets it, which makes IsRunnable false until the user
                // changes a selection.
                ValidateRunnable();
                ParentVM.IsDirty = false;
                ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;
            }
            else
            {
                // Non-indoors categories get no field lists, so the step is marked invalid with an
                // error message instead.
                ParentVM.IsDirty = false;
                ParentVM.IsValid = false;
                ParentVM.ValidationMessage = ConfigureCategoriesRes.UnableToGetFieldInfo;
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }

            _initialized = true;
        }

        public string InstructionalText => CreateCategoryWizardRes.InstructionText_FieldMappings;

        public List<FieldNameInfo> OIDFields
        {
            get => _oidFields;
            set => SetProperty(ref _oidFields, value, () => OIDFields);
        }

        public List<FieldNameInfo> TextFields
        {
            get => _textFields;
            set => SetProperty(ref _textFields, value, () => TextFields);
        }

        public List<FieldNameInfo> IntegerFields
        {
            get => _integerFields;
            set => SetProperty(ref _integerFields, value, () => IntegerFields);
        }

        public List<FieldNameInfo> DateFields
        {
            get => _dateFields;
            set => SetProperty(ref _dateFields, value, () => DateFields);
        }

        /// <summary>
        /// Like every mapping setter below, it assigns without an equality check, raises change
        /// notification and then revalidates. During Initialize the revalidation is skipped because
        /// _settingDefaults is set.
        /// </summary>
        public FieldNameInfo UniqueIdField
        {
            get => _uniqueIdField;
            set
            {
                _uniqueIdField = value;
                this.NotifyPropertyChanged(() => UniqueIdField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo SubtitleField
        {
            get => _subtitleField;
            set
            {
                _subtitleField = value;
                this.NotifyPropertyChanged(() => SubtitleField);
                ValidateRunnable();
            }
        }
        public Visibility DisplayFieldVisibility
        {
            get => _displayFieldVisibility;
            set => SetProperty(ref _displayFieldVisibility, value, () => DisplayFieldVisibility);
        }
        public FieldNameInfo DisplayField
        {
            get => _displayField;
            set
            {
                _displayField = value;
                this.NotifyPropertyChanged(() => DisplayField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo FacilityIdField
        {
            get => _facilityIdField;
            set
            {
                _facilityIdField = value;
                this.NotifyPropertyChanged(() => FacilityIdField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo FacilityNameField
        {
            get => _facilityNameField;
            set
            {
                _facilityNameField = value;
                this.NotifyPropertyChanged(() => FacilityNameField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo LevelIdField
        {
            get => _levelIdField;
            set
            {
                _levelIdField = value;
                this.NotifyPropertyChanged(() => LevelIdField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo LevelNameField
        {
            get => _levelNameField;
            set
            {
                _levelNameField = value;
                this.NotifyPropertyChanged(() => LevelNameField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo LevelNumberField
        {
            get => _levelNumberField;
            set
            {
                _levelNumberField = value;
                this.NotifyPropertyChanged(() => LevelNumberField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo LevelVerticalOrderField
        {
            get => _levelVerticalOrderField;
            set
            {
                _levelVerticalOrderField = value;
                this.NotifyPropertyChanged(() => LevelVerticalOrderField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderIdField
        {
            get => _workOrderIdField;
            set
            {
                _workOrderIdField = value;
                this.NotifyPropertyChanged(() => WorkOrderIdField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderTitleField
        {
            get => _workOrderTitleField;
            set
            {
                _workOrderTitleField = value;
                this.NotifyPropertyChanged(() => WorkOrderTitleField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderPriorityField
        {
            get => _workOrderPriorityField;
            set
            {
                _workOrderPriorityField = value;
                this.NotifyPropertyChanged(() => WorkOrderPriorityField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderStatusField
        {
            get => _workOrderStatusField;
            set
            {
                _workOrderStatusField = value;
                this.NotifyPropertyChanged(() => WorkOrderStatusField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderCreatedDateField
        {
            get => _workOrderCreatedDateField;
            set
            {
                _workOrderCreatedDateField = value;
                this.NotifyPropertyChanged(() => WorkOrderCreatedDateField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderCreatedByField
        {
            get => _workOrderCreatedByField;
            set
            {
                _workOrderCreatedByField = value;
                this.NotifyPropertyChanged(() => WorkOrderCreatedByField);
                ValidateRunnable();
            }
        }
        public FieldNameInfo WorkOrderAssignedToField
        {
            get => _workOrderAssignedToField;
            set
            {
                _workOrderAssignedToField = value;
                this.NotifyPropertyChanged(() => WorkOrderAssignedToField);
                ValidateRunnable();
            }
        }

        /// <summary>
        /// Builds an IndoorsCategoryInfo holding only the mappings that are not None and, for some
        /// slots, not a default field name, and sends it. Any exception, whether from building the
        /// info or from the update call, is logged and turned into false. True means the update
        /// call completed.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> ExecuteAsync()
        {
            // update the indoors category with the mapped field names
            try
            {
                var indoorsCategory = _categoryItem as IndoorsCategory;

                ServiceContracts.IndoorsCategoryInfo info = new ServiceContracts.IndoorsCategoryInfo();
                info.id = indoorsCategory.Id.ToString();

                var none = CreateCategoryWizardRes.None;
                // OBJECTID is compared ignoring case, so OBJECTID or ObjectId leaves
                // uniqueIdFieldName unset on the info, just like None does.
                if (UniqueIdField != null && !string.IsNullOrEmpty(UniqueIdField.Name) && !UniqueIdField.Name.Equals(none) && !UniqueIdField.Name.Equals("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.uniqueIdFieldName = UniqueIdField.Name;
                }
                if (SubtitleField != null && !string.IsNullOrEmpty(SubtitleField.Name) && !SubtitleField.Name.Equals(none))
                {
                    info.subtitleFieldName = SubtitleField.Name;
                }
                // Same condition as DisplayFieldVisibility: when the picker is hidden,
                // DisplayField is not sent even if it was preselected.
                if (string.IsNullOrEmpty(_displayFieldName) || _isFeatureServiceLayer)
                {
                    if (DisplayField != null && !string.IsNullOrEmpty(DisplayField.Name) && !DisplayField.Name.Equals(none))
                    {
                        info.displayFieldName = DisplayField.Name;
                    }
                }
                // Facility and level mappings that use the conventional names (FACILITY_ID,
                // FACILITY_NAME, LEVEL_ID, LEVEL_NAME, LEVEL_NUMBER, VERTICAL_ORDER, in any case)
                // are left unset, as None is. Only a different name is written.
                if (FacilityIdField != null && !string.IsNullOrEmpty(FacilityIdField.Name) && !FacilityIdField.Name.Equals(none) && !FacilityIdField.Name.Equals("FACILITY_ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.facilityIdFieldName = FacilityIdField.Name;
                }
                if (FacilityNameField != null && !string.IsNullOrEmpty(FacilityNameField.Name) && !FacilityNameField.Name.Equals(none) && !FacilityNameField.Name.Equals("FACILITY_NAME", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.facilityNameFieldName = FacilityNameField.Name;
                }
                if (LevelIdField != null && !string.IsNullOrEmpty(LevelIdField.Name) && !LevelIdField.Name.Equals(none) && !LevelIdField.Name.Equals("LEVEL_ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.levelIdFieldName = LevelIdField.Name;
                }
                if (LevelNameField != null && !string.IsNullOrEmpty(LevelNameField.Name) && !LevelNameField.Name.Equals(none) && !LevelNameField.Name.Equals("LEVEL_NAME", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.levelNameFieldName = LevelNameField.Name;
                }
                if (LevelNumberField != null && !string.IsNullOrEmpty(LevelNumberField.Name) && !LevelNumberField.Name.Equals(none) && !LevelNumberField.Name.Equals("LEVEL_NUMBER", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.levelNumberFieldName = LevelNumberField.Name;
                }
                if (LevelVerticalOrderField != null && !string.IsNullOrEmpty(LevelVerticalOrderField.Name) && !LevelVerticalOrderField.Name.Equals(none) && !LevelVerticalOrderField.Name.Equals("VERTICAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
                {
                    info.verticalOrderFieldName = LevelVerticalOrderField.Name;
                }
                // Work order fields are sent as a group, keyed on the id slot. The other six names
                // are copied as they are; ValidateRunnable flags any count of mapped work order
                // slots other than zero or seven.
                if (WorkOrderIdField != null && !string.IsNullOrEmpty(WorkOrderIdField.Name) && !WorkOrderIdField.Name.Equals(none))
                {
                    info.workOrderIdFieldName = WorkOrderIdField.Name;
                    info.workOrderTitleFieldName = WorkOrderTitleField.Name;
                    info.workOrderPriorityFieldName = WorkOrderPriorityField.Name;
                    info.workOrderStatusFieldName = WorkOrderStatusField.Name;
                    info.workOrderCreatedOnFieldName = WorkOrderCreatedDateField.Name;
                    info.workOrderCreatedByFieldName = WorkOrderCreatedByField.Name;
                    info.workOrderAssignedToFieldName = WorkOrderAssignedToField.Name;
                }

                // The category id plus whichever names were set above are passed to the category
                // manager in one call.
                await CategoryManager.GetCategoryManager().UpdateFieldMappingsAsync(info);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks the layer as a facility layer when four conditions hold: its ShapeType equals
        /// mitaDorType.mitaDorPolygon, its name lowercased is "facilities", and its fields include
        /// FACILITY_ID but not LEVEL_ID. The field names are matched with exact case. Example: a
        /// layer named Facilities with OBJECTID, FACILITY_ID and NAME qualifies; adding LEVEL_ID
        /// keeps the flag false.
        /// </summary>
        private void CheckForFacilityLayer(string layerUri)
        {
            var featLayer = MapUtilities.ActiveMap.FindLayer(layerUri, true) as FeatureLayer;
            if (featLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon && featLayer.Name.ToLower() == "facilities")
            {
                if (_fieldInfos.Count > 0)
                {
                    // The index must be 0 or greater, so a FACILITY_ID field at any position,
                    // including the very first, counts.
                    if (_fieldInfos.FindIndex(f => f.Name == "FACILITY_ID") >= 0)
                    {
                        if ((_fieldInfos.FindIndex(f => f.Name == "LEVEL_ID") < 0))
                        {
                            _isFacilityLayer = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the validation text from scratch on each call, appending one message per failed
        /// rule, then sets IsValid, IsRunnable and the shown message from it. Outside
        /// default-setting, every call sets IsDirty, so any selection change counts as an edit.
        /// </summary>
        public override bool ValidateRunnable()
        {
            bool badFacility = false;

            if (_settingDefaults)
                return true;

            // Initialize resets this after its single validation pass, so only later calls leave
            // the step dirty.
            ParentVM.IsDirty = true;
            // Clears the previous message first, so a rule that now passes stops being shown.
            ClearValidationMessage();
            ParentVM.IsValid = true;
            string validationText = string.Empty;

            var none = CreateCategoryWizardRes.None;
            // A unique id mapping is required: null and the None entry both count as missing.
            if (UniqueIdField == null || UniqueIdField.Name.Equals(none))
            {
                validationText += CreateCategoryWizardRes.MissingFieldMappingUniqueId + "\n";
            }

            // Facility needs at least one of id or name; the message is added only when both are
            // null or None.
            if (FacilityIdField == null || FacilityIdField.Name.Equals(none))
            {
                if (FacilityNameField == null || FacilityNameField.Name.Equals(none))
                {
                    validationText += CreateCategoryWizardRes.MissingFieldMappingFacility + "\n";
                }
            }

            // A non-facility layer needs at least one of the four level fields, and the message
            // appears only when all four are unmapped. A facility layer skips this rule.
            if (!_isFacilityLayer)
            {
                if (LevelIdField == null || LevelIdField.Name.Equals(none))
                {                    
                    if (LevelNameField == null || LevelNameField.Name.Equals(none))
                    {
                        if (LevelNumberField == null || LevelNumberField.Name.Equals(none))
                        {
                            if (LevelVerticalOrderField == null || LevelVerticalOrderField.Name.Equals(none))
                            {
                                validationText += CreateCategoryWizardRes.MissingFieldMappingLevel + "\n";
                            }
                        }
                    }                    
                }
            }

            // Work order fields are all-or-nothing. This counts the seven slots that are not null
            // or None: 0 or 7 passes, while any other count, for example 3 chosen and 4 left at
            // None, adds the message.
            var fieldCount = 0;
            if (WorkOrderIdField != null && !WorkOrderIdField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderTitleField != null && !WorkOrderTitleField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderPriorityField != null && !WorkOrderPriorityField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderStatusField != null && !WorkOrderStatusField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderCreatedDateField != null && !WorkOrderCreatedDateField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderCreatedByField != null && !WorkOrderCreatedByField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (WorkOrderAssignedToField != null && !WorkOrderAssignedToField.Name.Equals(none))
            {
                fieldCount++;
            }
            if (fieldCount > 0 && fieldCount != 7)
            {
                validationText += CreateCategoryWizardRes.MissingFieldMappingWorkOrder + "\n";
            }

            // Collects mapped names so that the same field picked for two unique id, facility or
            // level slots is caught. The || chain stops at the first duplicate, and the message is
            // added once, without a trailing newline. For example, UniqueIdField NAME and
            // FacilityNameField NAME trip it, since OIDFields also holds text fields. Display,
            // subtitle and work order slots are not checked.
            List<string> usedNames = new List<string>();

            // the following duplicates would be bad and produce unexpected results
            if (badFacility ||
                AlreadyUsed(UniqueIdField, usedNames) ||
                AlreadyUsed(FacilityIdField, usedNames) ||
                AlreadyUsed(FacilityNameField, usedNames) ||
                AlreadyUsed(LevelIdField, usedNames) ||
                AlreadyUsed(LevelNameField, usedNames) ||
                AlreadyUsed(LevelNumberField, usedNames) ||
                AlreadyUsed(LevelVerticalOrderField, usedNames))
            {
                validationText += CreateCategoryWizardRes.MultipleFieldMapping;
            }

            // The step is valid exactly when no rule appended any text.
            ParentVM.IsValid = string.IsNullOrEmpty(validationText);
            if (!ParentVM.IsValid)
            {
                ParentVM.ValidationMessage = validationText;
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }
            // IsDirty is true at this point, so IsRunnable ends up equal to IsValid.
            ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;

            return ParentVM.IsRunnable;
        }

        /// <summary>
        /// For each slot, picks the field whose name the category already stores, matched
        /// case-sensitively against that slot's list. When nothing is stored, facility and level
        /// slots try two conventional spellings ignoring case, the unique id tries _oidFieldName,
        /// and display tries _displayFieldName. Slots still unmatched fall back to the list's None
        /// entry at the end. The four lists must already be set.
        /// </summary>
        private void SetCurrentFieldMappings()
        {
            var indoorsCategory = _categoryItem as IndoorsCategory;
            if (indoorsCategory == null)
                return;            

            if (!string.IsNullOrEmpty(indoorsCategory.UniqueIdFieldName))
            {
                // UniqueIdField is not in the None fallback below, so an unmatched name leaves it
                // null, which ValidateRunnable reports as a missing unique id.
                UniqueIdField = OIDFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.UniqueIdFieldName));
            }
            else
            {
                UniqueIdField = OIDFields.FirstOrDefault(f => f.Name.Equals(_oidFieldName));                
            }

            if (!string.IsNullOrEmpty(indoorsCategory.FacilityIdFieldName))
            {
                FacilityIdField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.FacilityIdFieldName));
            }
            else
            {
                // A text field named FacilityID matches FACILITYID ignoring case. If both
                // spellings exist, the first one in TextFields' sorted order wins.
                FacilityIdField = TextFields.FirstOrDefault(f => f.Name.Equals("FACILITY_ID", StringComparison.OrdinalIgnoreCase) ||
                f.Name.Equals("FACILITYID", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.FacilityNameFieldName))
            {
                FacilityNameField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.FacilityNameFieldName));
            }
            else
            {
                FacilityNameField = TextFields.FirstOrDefault(f => f.Name.Equals("FACILITY_NAME", StringComparison.OrdinalIgnoreCase) ||
                    f.Name.Equals("FACILITYNAME", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.LevelIdFieldName))
            {
                LevelIdField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.LevelIdFieldName));
            }
            else
            {
                LevelIdField = TextFields.FirstOrDefault(f => f.Name.Equals("LEVEL_ID", StringComparison.OrdinalIgnoreCase) ||
                    f.Name.Equals("LEVELID", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.LevelNameFieldName))
            {
                LevelNameField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.LevelNameFieldName));
            }
            else
            {
                LevelNameField = TextFields.FirstOrDefault(f => f.Name.Equals("LEVEL_NAME", StringComparison.OrdinalIgnoreCase) ||
                    f.Name.Equals("LEVELNAME", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.LevelNumberFieldName))
            {
                // Level number and vertical order are looked up in IntegerFields, so a text field
                // with a matching name is never picked for them.
                LevelNumberField = IntegerFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.LevelNumberFieldName));
            }
            else
            {
                LevelNumberField = IntegerFields.FirstOrDefault(f => f.Name.Equals("LEVEL_NUMBER", StringComparison.OrdinalIgnoreCase) ||
                f.Name.Equals("LEVELNUMBER", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.VerticalOrderFieldName))
            {
                LevelVerticalOrderField = IntegerFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.VerticalOrderFieldName));
            }
            else
            {
                LevelVerticalOrderField = IntegerFields.FirstOrDefault(f => f.Name.Equals("VERTICAL_ORDER", StringComparison.OrdinalIgnoreCase) ||
                f.Name.Equals("VERTICALORDER", StringComparison.OrdinalIgnoreCase));
            }
            // A stored display name takes priority over the layer's display field. If neither is
            // present, DisplayField stays null until the None fallback.
            if (!string.IsNullOrEmpty(indoorsCategory.DisplayFieldName))
            {
                DisplayField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.DisplayFieldName));
            }
            else
            {
                if (!string.IsNullOrEmpty(_displayFieldName))
                {
                    DisplayField = TextFields.FirstOrDefault(f => f.Name.Equals(_displayFieldName));
                }
            }
            // Subtitle and the work order slots have no conventional names; they are only restored
            // from names the category stores.
            if (!string.IsNullOrEmpty(indoorsCategory.SubtitleFieldName))
            {
                SubtitleField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.SubtitleFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderIdFieldName))
            {
                // Work order id is looked up in OIDFields, the mixed-type list, while created date
                // uses DateFields and the rest use TextFields.
                WorkOrderIdField = OIDFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderIdFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderTitleFieldName))
            {
                WorkOrderTitleField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderTitleFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderPriorityFieldName))
            {
                WorkOrderPriorityField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderPriorityFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderStatusFieldName))
            {
                WorkOrderStatusField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderStatusFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderCreatedOnFieldName))
            {
                WorkOrderCreatedDateField = DateFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderCreatedOnFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderCreatedByFieldName))
            {
                WorkOrderCreatedByField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderCreatedByFieldName));
            }
            if (!string.IsNullOrEmpty(indoorsCategory.WorkOrderAssignedToFieldName))
            {
                WorkOrderAssignedToField = TextFields.FirstOrDefault(f => f.Name.Equals(indoorsCategory.WorkOrderAssignedToFieldName));
            }

            // Each blank is the None entry that Initialize inserted at index 0, found by name
            // ignoring case.
            var blankText = TextFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
            var blankInt = IntegerFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
            var blankDate = DateFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));
            var blankOid = OIDFields.FirstOrDefault(f => f.Name.Equals(CreateCategoryWizardRes.None, StringComparison.OrdinalIgnoreCase));

            // Replaces only the slots that are still null, so a matched field is never
            // overwritten; UniqueIdField is not among them.
            if (SubtitleField == null)
                SubtitleField = blankText;
            if (DisplayField == null)
                DisplayField = blankText;
            if (FacilityIdField == null)
                FacilityIdField = blankText;
            if (FacilityNameField == null)
                FacilityNameField = blankText;
            if (LevelIdField == null)
                LevelIdField = blankText;
            if (LevelNameField == null)
                LevelNameField = blankText;
            if (LevelNumberField == null)
                LevelNumberField = blankInt;
            if (LevelVerticalOrderField == null)
                LevelVerticalOrderField = blankInt;
            if (WorkOrderIdField == null)
                WorkOrderIdField = blankOid;
            if (WorkOrderTitleField == null)
                WorkOrderTitleField = blankText;
            if (WorkOrderPriorityField == null)
                WorkOrderPriorityField = blankText;
            if (WorkOrderStatusField == null)
                WorkOrderStatusField = blankText;
            if (WorkOrderCreatedDateField == null)
                WorkOrderCreatedDateField = blankDate;
            if (WorkOrderCreatedByField == null)
                WorkOrderCreatedByField = blankText;
            if (WorkOrderAssignedToField == null)
                WorkOrderAssignedToField = blankText;
        }

        /// <summary>
        /// Returns true when info's name is already in usedNames, and otherwise records the name.
        /// Null and None are ignored and never recorded, and matching is case-sensitive. Example:
        /// with usedNames empty, FACILITY_ID is added and false is returned; a second FACILITY_ID
        /// then returns true.
        /// </summary>
        private bool AlreadyUsed(FieldNameInfo info, List<string> usedNames)
        {
            bool dupeFound = false;

            if (info != null && !info.Name.Equals(CreateCategoryWizardRes.None))
            {
                if (usedNames.Contains(info.Name))
                {
                    dupeFound = true;
                }
                else
                {
                    usedNames.Add(info.Name);
                }
            }

            return dupeFound;
        }
    }
}
