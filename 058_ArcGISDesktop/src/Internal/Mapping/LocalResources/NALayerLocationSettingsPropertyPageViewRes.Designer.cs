namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    using System.Text;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NALayerLocationSettingsPropertyPageViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(@"ArcGIS.Desktop.Mapping.LocalResources.NALayerLocationSettingsPropertyPageViewRes", typeof(NALayerLocationSettingsPropertyPageViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // Get resource string in the current thread's UICulture ('null' if none is set).
            global::System.Globalization.CultureInfo cultInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resString = ResourceManager.GetString(key, cultInfo);

            // Substitute the tokens in the string with the specified values.
            for (var i = 0; i < tokens.Length; i += 2)
            {
                resString = resString.Replace(tokens[i], tokens[i + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resString = System.Text.RegularExpressions.Regex.Replace(resString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return resString;
        }

        /// <summary>
        ///   Looks up a localized string similar to Solve if user makes a change that affects the solve and this option is checked. Otherwise clear results..
        /// </summary>
        public static string AdvancedLocationsSettingsAllowRelocateOnSolveCheckboxTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsAllowRelocateOnSolveCheckboxTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relocate _on solve.
        /// </summary>
        public static string AdvancedLocationsSettingsAllowRelocateOnSolveCheckboxWithAccessKey {
            get {
                return GetResourceString("AdvancedLocationsSettingsAllowRelocateOnSolveCheckboxWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The list of all geocoding services and locator references of the network analysis layer. Only locators with match addresses capability are supported and can be selected. The symbol indicates if the source supports the feature classes. Temporarily ignore the sources by deselecting the check boxes. All checked sources are used during geocoding..
        /// </summary>
        public static string AdvancedLocationsSettingsClassesComboBoxTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsClassesComboBoxTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geocoding sources.
        /// </summary>
        public static string AdvancedLocationsSettingsClassesComboBoxTooltipHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsClassesComboBoxTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Locator.
        /// </summary>
        public static string AdvancedLocationsSettingsDefaultLocatorName {
            get {
                return GetResourceString("AdvancedLocationsSettingsDefaultLocatorName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locations Settings.
        /// </summary>
        public static string AdvancedLocationsSettingsHeaderWithAccessKey {
            get {
                return GetResourceString("AdvancedLocationsSettingsHeaderWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one locator must be checked to edit a search tolerance of all checked locators..
        /// </summary>
        public static string AdvancedLocationsSettingsInformationLabel {
            get {
                return GetResourceString("AdvancedLocationsSettingsInformationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create where clause for selected locator..
        /// </summary>
        public static string AdvancedLocationsSettingsQueryBuilderControlDisabledTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsQueryBuilderControlDisabledTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use _default properties for all sources.
        /// </summary>
        public static string AdvancedLocationsSettingsSameAsDefaultCheckboxWithAccessKey {
            get {
                return GetResourceString("AdvancedLocationsSettingsSameAsDefaultCheckboxWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to While checked, the values in the &quot;Search Tolerance&quot;, &quot;Use best candidates&quot;, and &quot;Where&quot; columns are ignored and default values are used..
        /// </summary>
        public static string AdvancedLocationsSettingsSameAsDefaultCheckboxTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSameAsDefaultCheckboxTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Criteria and Query.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchCriteriaAndQueryHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchCriteriaAndQueryHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locator {0} search tolerance units.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceComboBoxAutomationNameFormat1Arg {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceComboBoxAutomationNameFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locator {0} search tolerance.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceEditBoxAutomationNameFormat1Arg {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceEditBoxAutomationNameFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search _tolerance.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceHeaderWithAccessKey {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceHeaderWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceUnitsHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceUnitsHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geocoding sources must be the same or less accurate than the addresses in your network data to achieve accurate results. Meters are generally best for street addresses, and all search tolerance values must be non-zero.
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a unit to use with the search tolerance..
        /// </summary>
        public static string AdvancedLocationsSettingsSearchToleranceUnitsTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSearchToleranceUnitsTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locatable.
        /// </summary>
        public static string AdvancedLocationsSettingsSourcesDataGridLocatableColumnHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsSourcesDataGridLocatableColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check to use the locator results. Green = all fields required by locator; Red = missing 1 or more fields required by locator. Co-located points may share a common field..
        /// </summary>
        public static string AdvancedLocationsSettingsSourcesDataGridLocatableTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSourcesDataGridLocatableTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uncheck Default Locator to enable this setting..
        /// </summary>
        public static string AdvancedLocationsSettingsSameAsDefaultDisabledTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSameAsDefaultDisabledTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string AdvancedLocationsSettingsSourcesDataGridNameColumnHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsSourcesDataGridNameColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where.
        /// </summary>
        public static string AdvancedLocationsSettingsSourcesDataGridQueryColumnHeader {
            get {
                return GetResourceString("AdvancedLocationsSettingsSourcesDataGridQueryColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter for locators with a WHERE clause. Selected locator WHERE clauses are applied during geocoding. Requires point output. Query does not persist after selecting another locator..
        /// </summary>
        public static string AdvancedLocationsSettingsSourcesDataGridQueryTooltip {
            get {
                return GetResourceString("AdvancedLocationsSettingsSourcesDataGridQueryTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore invalid locations.
        /// </summary>
        public static string IgnoreInvalidLocationsHeader {
            get {
                return GetResourceString("IgnoreInvalidLocationsHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When unchecked, input solve locations with invalid matches result in missing route lines..
        /// </summary>
        public static string IgnoreInvalidLocationsTooltip {
            get {
                return GetResourceString("IgnoreInvalidLocationsTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Routes analysis only..
        /// </summary>
        public static string IgnoreInvalidLocationsTooltipDisabled {
            get {
                return GetResourceString("IgnoreInvalidLocationsTooltipDisabled");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If unchecked, the tool fails when invalid inputs are specified..
        /// </summary>
        public static string IgnoreInvalidLocationsTooltipHeader {
            get {
                return GetResourceString("IgnoreInvalidLocationsTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View locator sources.
        /// </summary>
        public static string LocationsSettingsHelpLinkDescription {
            get {
                return GetResourceString("LocationsSettingsHelpLinkDescription");
            }
        }
    }
}
