/*
 * Backs the outputs page of the locator properties with nine string settings, each paired with a
 * raw DomainValue list and a list of labels for a ComboBox. InitializeAsync points PropertiesXml
 * at the first non-empty locator definition held by LocatorPropertiesManager. It then reads each
 * setting's current value and domain for section _sectionID, and raises all change notifications
 * once at the end. Setters mark the page IsModified. CommitAsync reloads the same definition,
 * writes only the settings that differ from it into a section XML fragment, and hands that
 * fragment back to the manager. The internal wrappers let a caller supply the manager first and
 * reach the protected commit.
 */
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    /// <summary>
    /// Outputs page of Locator Editor Properties.
    /// </summary>
    internal class LocatorOutputsViewModel : LocatorPropertyPage
    {
        #region Private GP Localization params
        /// <summary>
        /// Section number used for every property lookup during load and written into the sectionid
        /// element on commit; it is fixed to 4 by the constructor.
        /// </summary>
        private int _sectionID;

        /// <summary>
        /// Filled from GetSectionName during load and written into the name element on commit, so
        /// it stays empty if no definition was ever read.
        /// </summary>
        private string _sectionName = "";

        /// <summary>
        /// Each setting starts as the Loading resource text, so the page shows that placeholder
        /// until InitializeAsync replaces it with the value read from the definition.
        /// </summary>
        private string _write_X_and_Y_coordinates = GeneralViewRes.Loading;
        /// <summary>
        /// Full domain entries for this setting. Commit passes this list to GetLabelOrValue so the
        /// displayed string can be turned back into what gets written.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_X_and_Y_coordinatesRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        /// <summary>
        /// Only the Label of each raw entry. InitializeAsync replaces this instance rather than
        /// filling it, so the view learns of the new list only through the notification sent
        /// afterwards.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _write_X_and_Y_coordinatesDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_dispX_and_dispY_coordinates = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_dispX_and_dispY_coordinatesRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_dispX_and_dispY_coordinatesDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_reference_data_ID_field = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_reference_data_ID_fieldRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_reference_data_ID_fieldDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_percent_along = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_percent_alongRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_percent_alongDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_user_specified_additional_output_fields = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_user_specified_additional_output_fieldsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_user_specified_additional_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_locator_specific_output_fields = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_locator_specific_output_fieldsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_locator_specific_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();


        private string _return_display_extent_output_fields = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _return_display_extent_output_fieldsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _return_display_extent_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_elapsed_time = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_elapsed_timeRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_elapsed_timeDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

        private string _write_score_per_component = GeneralViewRes.Loading;
        private System.Collections.ObjectModel.ObservableCollection<DomainValue> _write_score_per_componentRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
        private System.Collections.ObjectModel.ObservableCollection<string> _write_score_per_componentDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
        #endregion

        #region Parameters arranged by type

        /// <summary>
        /// Each setting property follows the same pattern: a getter over its field and a setter
        /// that flags the page as modified.
        /// </summary>
        public string Write_X_and_Y_coordinates
        {
            get { return _write_X_and_Y_coordinates; }
            set
            {
                // IsModified is raised only when SetProperty reports the value actually changed.
                // CommitAsync skips all work while IsModified is false, so an edit that goes
                // around this setter would never be saved.
                if (SetProperty(ref _write_X_and_Y_coordinates, value, () => Write_X_and_Y_coordinates))
                    IsModified = true;
            }
        }

        public string Write_dispX_and_dispY_coordinates
        {
            get { return _write_dispX_and_dispY_coordinates; }
            set
            {
                if (SetProperty(ref _write_dispX_and_dispY_coordinates, value, () => Write_dispX_and_dispY_coordinates))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_X_and_Y_coordinatesDomain
        {
            // Returns whichever collection the field currently holds; after load this is the list
            // built from the domain labels, or the initial empty list if the domain had no
            // entries.
            get
            {
                return _write_X_and_Y_coordinatesDomain;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_dispX_and_dispY_coordinatesDomain
        {
            get
            {
                return _write_dispX_and_dispY_coordinatesDomain;
            }
        }

        /// <summary>
        /// Bound to the WriteReferenceIDField property of the section; the same key is used on load
        /// and on commit.
        /// </summary>
        public string Write_reference_data_ID_field
        {
            get { return _write_reference_data_ID_field; }
            set
            {
                if (SetProperty(ref _write_reference_data_ID_field, value, () => Write_reference_data_ID_field))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_reference_data_ID_fieldDomain
        {
            get
            {
                return _write_reference_data_ID_fieldDomain;
            }
        }

        public string Write_percent_along
        {
            get { return _write_percent_along; }
            set
            {
                if (SetProperty(ref _write_percent_along, value, () => Write_percent_along))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_percent_alongDomain
        {
            get
            {
                return _write_percent_alongDomain;
            }
        }


        /// <summary>
        /// Bound to the WriteAdditionalOutputFields property of the section.
        /// </summary>
        public string Write_user_specified_additional_output_fields
        {
            get { return _write_user_specified_additional_output_fields; }
            set
            {
                if (SetProperty(ref _write_user_specified_additional_output_fields, value, () => Write_user_specified_additional_output_fields))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_user_specified_additional_output_fieldsDomain
        {
            get
            {
                return _write_user_specified_additional_output_fieldsDomain;
            }
        }

        /// <summary>
        /// Bound to the WriteLocatorSpecificFields property of the section.
        /// </summary>
        public string Write_locator_specific_output_fields
        {
            get { return _write_locator_specific_output_fields; }
            set
            {
                if (SetProperty(ref _write_locator_specific_output_fields, value, () => Write_locator_specific_output_fields))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_locator_specific_output_fieldsDomain
        {
            get
            {
                return _write_locator_specific_output_fieldsDomain;
            }
        }


        /// <summary>
        /// Despite the Return prefix, this reads and writes the WriteDisplayExtentFields key, like
        /// the other settings.
        /// </summary>
        public string Return_display_extent_output_fields
        {
            get { return _return_display_extent_output_fields; }
            set
            {
                if (SetProperty(ref _return_display_extent_output_fields, value, () => Return_display_extent_output_fields))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Return_display_extent_output_fieldsDomain
        {
            get
            {
                return _return_display_extent_output_fieldsDomain;
            }
        }


        /// <summary>
        /// Bound to the ShowElapsedTime key, whose name differs from this property's.
        /// </summary>
        public string Write_elapsed_time
        {
            get { return _write_elapsed_time; }
            set
            {
                if (SetProperty(ref _write_elapsed_time, value, () => Write_elapsed_time))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_elapsed_timeDomain
        {
            get
            {
                return _write_elapsed_timeDomain;
            }
        }


        /// <summary>
        /// Bound to the reportScorePerComponent key, which starts with a lowercase letter; lookups
        /// must use that exact spelling.
        /// </summary>
        public string Write_score_per_component
        {
            get { return _write_score_per_component; }
            set
            {
                if (SetProperty(ref _write_score_per_component, value, () => Write_score_per_component))
                    IsModified = true;
            }
        }

        /// <summary>
        /// List of items to be used for ComboBox
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Write_score_per_componentDomain
        {
            get
            {
                return _write_score_per_componentDomain;
            }
        }

        #endregion

        #region Constructor
        public LocatorOutputsViewModel()
        {
            // Every GetPropertyValue, GetPropertyDomain and GetSectionName call in this class
            // passes this number.
            _sectionID = 4;
        }
        #endregion

        #region Destructor
        ~LocatorOutputsViewModel()
        {
        }
        #endregion

        #region Method Initialize

        /// <summary>
        /// The base initialization runs first. If there is no manager or no find providers, the
        /// method returns early, and the settings keep the Loading text and IsEnabled is not set
        /// here.
        /// </summary>
        protected async override System.Threading.Tasks.Task InitializeAsync()
        {
            await base.InitializeAsync();

            // A missing manager, a missing provider list and an empty provider list are all
            // treated as nothing to load.
            if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
                return;

            // Establish domains and current values
            foreach (FindProvider findProvider in LocatorPropertiesManager.FindProviders)
            {
                // Providers are tried in order; any provider whose definition is null or empty is
                // skipped, and the loop moves on to the next one.
                string locatorDefinition = LocatorPropertiesManager.GetLocatorDefinitionToModify(findProvider);

                if (locatorDefinition != null && locatorDefinition.Length > 0)
                {
                    // Setting PropertiesXml comes before every lookup below, because the lookups
                    // read section values from the definition assigned here.
                    PropertiesXml = locatorDefinition;
                    // === Create raw domains ===
                    // Sections and titles
                    _sectionName = GetSectionName(_sectionID);

                    // Fields are assigned directly instead of through the property setters. This
                    // keeps IsModified false after load and defers notifications to the single
                    // batch after the loop.
                    _write_X_and_Y_coordinates = GetPropertyValue(_sectionID, "WriteXYCoordFields", "value");
                    List<DomainValue> rawDomain0 = GetPropertyDomain(_sectionID, "WriteXYCoordFields");
                    // With an empty domain, both lists are left as they were, so the ComboBox
                    // offers no items for that setting.
                    if (rawDomain0.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain0)
                            _write_X_and_Y_coordinatesRawDomain.Add(dv);
                        // The label list is rebuilt from the whole raw collection, which already
                        // holds these entries. For example, entries labelled Yes and No give a
                        // two-item list, Yes then No, in domain order.
                        _write_X_and_Y_coordinatesDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_X_and_Y_coordinatesRawDomain select item.Label);
                    }

                    // The same read-value, read-domain, build-labels sequence repeats below for
                    // each key, and each key must match the one CommitAsync compares against.
                    _write_dispX_and_dispY_coordinates = GetPropertyValue(_sectionID, "WriteDispXDispYFields", "value");
                    List<DomainValue> rawDomain1 = GetPropertyDomain(_sectionID, "WriteDispXDispYFields");
                    if (rawDomain1.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain1)
                            _write_dispX_and_dispY_coordinatesRawDomain.Add(dv);
                        _write_dispX_and_dispY_coordinatesDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_dispX_and_dispY_coordinatesRawDomain select item.Label);
                    }

                    _write_reference_data_ID_field = GetPropertyValue(_sectionID, "WriteReferenceIDField", "value");
                    List<DomainValue> rawDomain2 = GetPropertyDomain(_sectionID, "WriteReferenceIDField");
                    if (rawDomain2.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain2)
                            _write_reference_data_ID_fieldRawDomain.Add(dv);
                        _write_reference_data_ID_fieldDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_reference_data_ID_fieldRawDomain select item.Label);
                    }

                    _write_percent_along = GetPropertyValue(_sectionID, "WritePercentAlongField", "value");
                    List<DomainValue> rawDomain3 = GetPropertyDomain(_sectionID, "WritePercentAlongField");
                    if (rawDomain3.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain3)
                            _write_percent_alongRawDomain.Add(dv);
                        _write_percent_alongDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_percent_alongRawDomain select item.Label);
                    }

                    _write_user_specified_additional_output_fields = GetPropertyValue(_sectionID, "WriteAdditionalOutputFields", "value");
                    List<DomainValue> rawDomain4 = GetPropertyDomain(_sectionID, "WriteAdditionalOutputFields");
                    if (rawDomain4.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain4)
                            _write_user_specified_additional_output_fieldsRawDomain.Add(dv);
                        _write_user_specified_additional_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_user_specified_additional_output_fieldsRawDomain select item.Label);
                    }

                    _write_locator_specific_output_fields = GetPropertyValue(_sectionID, "WriteLocatorSpecificFields", "value");
                    List<DomainValue> rawDomain5 = GetPropertyDomain(_sectionID, "WriteLocatorSpecificFields");
                    if (rawDomain5.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain5)
                            _write_locator_specific_output_fieldsRawDomain.Add(dv);
                        _write_locator_specific_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_locator_specific_output_fieldsRawDomain select item.Label);
                    }

                    // The display-extent setting reads the WriteDisplayExtentFields key.
                    _return_display_extent_output_fields = GetPropertyValue(_sectionID, "WriteDisplayExtentFields", "value");
                    List<DomainValue> rawDomain6 = GetPropertyDomain(_sectionID, "WriteDisplayExtentFields");
                    if (rawDomain6.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain6)
                            _return_display_extent_output_fieldsRawDomain.Add(dv);
                        _return_display_extent_output_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _return_display_extent_output_fieldsRawDomain select item.Label);
                    }

                    _write_elapsed_time = GetPropertyValue(_sectionID, "ShowElapsedTime", "value");
                    List<DomainValue> rawDomain7 = GetPropertyDomain(_sectionID, "ShowElapsedTime");
                    if (rawDomain7.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain7)
                            _write_elapsed_timeRawDomain.Add(dv);
                        _write_elapsed_timeDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_elapsed_timeRawDomain select item.Label);
                    }

                    // The key is spelled reportScorePerComponent, and CommitAsync uses the same
                    // spelling.
                    _write_score_per_component = GetPropertyValue(_sectionID, "reportScorePerComponent", "value");
                    List<DomainValue> rawDomain8 = GetPropertyDomain(_sectionID, "reportScorePerComponent");
                    if (rawDomain8.Count > 0)
                    {
                        foreach (DomainValue dv in rawDomain8)
                            _write_score_per_componentRawDomain.Add(dv);
                        _write_score_per_componentDomain = new System.Collections.ObjectModel.ObservableCollection<string>(from item in _write_score_per_componentRawDomain select item.Label);
                    }


                    //Don`t Read More Locator Definitions
                    break;
                }
            }
            // Because the fields and domain collections were replaced directly, the view is told
            // about each value and each domain here. This happens even when the loop found no
            // usable definition.
            NotifyPropertyChanged(() => Write_X_and_Y_coordinates);
            NotifyPropertyChanged(() => Write_X_and_Y_coordinatesDomain);
            NotifyPropertyChanged(() => Write_dispX_and_dispY_coordinates);
            NotifyPropertyChanged(() => Write_dispX_and_dispY_coordinatesDomain);

            NotifyPropertyChanged(() => Write_reference_data_ID_field);
            NotifyPropertyChanged(() => Write_reference_data_ID_fieldDomain);

            NotifyPropertyChanged(() => Write_percent_along);
            NotifyPropertyChanged(() => Write_percent_alongDomain);

            NotifyPropertyChanged(() => Write_user_specified_additional_output_fields);
            NotifyPropertyChanged(() => Write_user_specified_additional_output_fieldsDomain);

            NotifyPropertyChanged(() => Write_locator_specific_output_fields);
            NotifyPropertyChanged(() => Write_locator_specific_output_fieldsDomain);


            NotifyPropertyChanged(() => Return_display_extent_output_fields);
            NotifyPropertyChanged(() => Return_display_extent_output_fieldsDomain);

            NotifyPropertyChanged(() => Write_elapsed_time);
            NotifyPropertyChanged(() => Write_elapsed_timeDomain);


            NotifyPropertyChanged(() => Write_score_per_component);
            NotifyPropertyChanged(() => Write_score_per_componentDomain);


            // Enabling the page comes only after every value and domain has been published, so the
            // user edits loaded data rather than the Loading text.
            IsEnabled = true;
        }

        #endregion

        #region Method Commit

        /// <summary>
        /// Does no asynchronous work and always returns an already-completed task. The edits reach
        /// the manager synchronously, inside the loop.
        /// </summary>
        protected override System.Threading.Tasks.Task CommitAsync()
        {
            // Unmodified pages write nothing, so opening and closing the page leaves the
            // definition untouched.
            if (!IsModified || LocatorPropertiesManager == null)
                return System.Threading.Tasks.Task.FromResult(0);

            if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
                return System.Threading.Tasks.Task.FromResult(0);

            // Uses the same selection rule as InitializeAsync: the first provider with a non-empty
            // definition. This is the definition the page was loaded from, as long as the manager
            // returns the same providers.
            foreach (FindProvider findProvider in LocatorPropertiesManager.FindProviders)
            {
                string locatorDefinition = LocatorPropertiesManager.GetLocatorDefinitionToModify(findProvider);

                if (locatorDefinition != null && locatorDefinition.Length > 0)
                {
                    // Reloading PropertiesXml makes the GetPropertyValue calls below read the
                    // stored definition rather than what the user typed. A difference from that
                    // stored value is what decides whether a property gets written.
                    PropertiesXml = locatorDefinition;
                    // Sections and titles
                    string sectionXml = "<section>";
                    sectionXml += string.Format("<name>{0}</name>", _sectionName);
                    sectionXml += string.Format("<sectionid>{0}</sectionid>", _sectionID);

                    // string.Compare is case-sensitive, so a change only in letter case still
                    // counts as a difference. Only changed settings add a property element. For
                    // example, if only ShowElapsedTime changed, the fragment holds the name, the
                    // sectionid 4 and one property element.
                    if (string.Compare(GetPropertyValue(_sectionID, "WriteXYCoordFields", "value"), _write_X_and_Y_coordinates) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteXYCoordFields", GetLabelOrValue("GetValue", _write_X_and_Y_coordinates, _write_X_and_Y_coordinatesRawDomain));

                    // The stored value is converted through GetLabelOrValue with the GetValue mode
                    // and this setting's raw domain before it is written into the value attribute.
                    if (string.Compare(GetPropertyValue(_sectionID, "WriteDispXDispYFields", "value"), _write_dispX_and_dispY_coordinates) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteDispXDispYFields", GetLabelOrValue("GetValue", _write_dispX_and_dispY_coordinates, _write_dispX_and_dispY_coordinatesRawDomain));

                    if (string.Compare(GetPropertyValue(_sectionID, "WriteReferenceIDField", "value"), _write_reference_data_ID_field) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteReferenceIDField", GetLabelOrValue("GetValue", _write_reference_data_ID_field, _write_reference_data_ID_fieldRawDomain));

                    if (string.Compare(GetPropertyValue(_sectionID, "WritePercentAlongField", "value"), _write_percent_along) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WritePercentAlongField", GetLabelOrValue("GetValue", _write_percent_along, _write_percent_alongRawDomain));

                    // The WriteAdditionalOutputFields entry is built the same way as the others,
                    // against its own raw domain.
                    if (string.Compare(GetPropertyValue(_sectionID, "WriteAdditionalOutputFields", "value"), _write_user_specified_additional_output_fields) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteAdditionalOutputFields", GetLabelOrValue("GetValue", _write_user_specified_additional_output_fields, _write_user_specified_additional_output_fieldsRawDomain));

                    if (string.Compare(GetPropertyValue(_sectionID, "WriteLocatorSpecificFields", "value"), _write_locator_specific_output_fields) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteLocatorSpecificFields", GetLabelOrValue("GetValue", _write_locator_specific_output_fields, _write_locator_specific_output_fieldsRawDomain));

                    // Here the key WriteDisplayExtentFields is paired with the
                    // Return_display_extent_output_fields field.
                    if (string.Compare(GetPropertyValue(_sectionID, "WriteDisplayExtentFields", "value"), _return_display_extent_output_fields) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "WriteDisplayExtentFields", GetLabelOrValue("GetValue", _return_display_extent_output_fields, _return_display_extent_output_fieldsRawDomain));

                    if (string.Compare(GetPropertyValue(_sectionID, "ShowElapsedTime", "value"), _write_elapsed_time) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "ShowElapsedTime", GetLabelOrValue("GetValue", _write_elapsed_time, _write_elapsed_timeRawDomain));

                    // The key reportScorePerComponent must match the spelling used in
                    // InitializeAsync, or the comparison would read a different property.
                    if (string.Compare(GetPropertyValue(_sectionID, "reportScorePerComponent", "value"), _write_score_per_component) != 0)
                        sectionXml += string.Format("<property ref=\"{0}\" value=\"{1}\" />", "reportScorePerComponent", GetLabelOrValue("GetValue", _write_score_per_component, _write_score_per_componentRawDomain));


                    // The section element is closed even when no property changed. In that case
                    // the manager receives a fragment that has only a name and a sectionid.
                    sectionXml += string.Format("</section>");
                    // The whole fragment for this one section goes to the same provider whose
                    // definition was just read.
                    LocatorPropertiesManager.UpdateLocatorDefinitionToModify(findProvider, _sectionID, sectionXml, false);
                    // Flags that a definition was handed back, and only after the manager call
                    // returns.
                    LocatorDefinitionModified = true;
                    // Stops after the first usable definition, which mirrors InitializeAsync, so
                    // no other provider is updated.
                    break;
                }
            }
            // Also reached when no provider had a definition; nothing is updated in that case and
            // LocatorDefinitionModified stays as it was.
            return System.Threading.Tasks.Task.FromResult(0);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Use internally only
        /// </summary>
        internal async System.Threading.Tasks.Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
        {
            // The manager must be assigned before the override runs, because InitializeAsync
            // returns at once when LocatorPropertiesManager is null.
            LocatorPropertiesManager = locatorPropertiesManager;
            // This calls the parameterless protected override, not this overload again, so there
            // is no recursion.
            await InitializeAsync();
        }

        /// <summary>
        /// Use internally only
        /// </summary>
        internal async System.Threading.Tasks.Task CommitAsyncInternal()
        {
            // Exposes the protected CommitAsync to callers in this assembly; awaiting it changes
            // nothing in timing, since that task is already complete.
            await CommitAsync();
        }
        #endregion
    }
}
