namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DesignViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.DesignViewRes", typeof(DesignViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);
			const string appToken = "ArcGIS Pro";
			//If the app is not ArcGIS Pro, remove all occurance of "ArcGIS Pro" and replaces them by app name
			if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != appToken)
			{
				try
                {
					str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
				}
                catch { }
			}
			return str;
		}

		public static string Code {
            get {
                return GetResourceString("Code");
            }
        }
        
        public static string CodedValueDomain {
            get {
                return GetResourceString("CodedValueDomain");
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        public static string Cut {
            get {
                return GetResourceString("Cut");
            }
        }
        
        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }
        
        public static string DefaultValue {
            get {
                return GetResourceString("DefaultValue");
            }
        }
        
        public static string DefaultValueTooltip {
            get {
                return GetResourceString("DefaultValueTooltip");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        public static string DescriptionTooltip {
            get {
                return GetResourceString("DescriptionTooltip");
            }
        }
        
        public static string Domain {
            get {
                return GetResourceString("Domain");
            }
        }
        
        public static string DomainName {
            get {
                return GetResourceString("DomainName");
            }
        }
        
        public static string DomainNameTooltip {
            get {
                return GetResourceString("DomainNameTooltip");
            }
        }
        
        public static string DomainsPaneCaptionPrefix {
            get {
                return GetResourceString("DomainsPaneCaptionPrefix");
            }
        }
        
        public static string DomainTooltip {
            get {
                return GetResourceString("DomainTooltip");
            }
        }
        
        public static string DomainType {
            get {
                return GetResourceString("DomainType");
            }
        }
        
        public static string DomainTypeTooltip {
            get {
                return GetResourceString("DomainTypeTooltip");
            }
        }
        
        public static string DomainValueCode {
            get {
                return GetResourceString("DomainValueCode");
            }
        }
        
        public static string DomainValueCodeTooltip {
            get {
                return GetResourceString("DomainValueCodeTooltip");
            }
        }
        
        public static string DomainValueMax {
            get {
                return GetResourceString("DomainValueMax");
            }
        }
        
        public static string DomainValueMaxTooltip {
            get {
                return GetResourceString("DomainValueMaxTooltip");
            }
        }
        
        public static string DomainValueMin {
            get {
                return GetResourceString("DomainValueMin");
            }
        }
        
        public static string DomainValueMinTooltip {
            get {
                return GetResourceString("DomainValueMinTooltip");
            }
        }
        
        public static string DomainValueName {
            get {
                return GetResourceString("DomainValueName");
            }
        }
        
        public static string DomainValueNameTooltip {
            get {
                return GetResourceString("DomainValueNameTooltip");
            }
        }
        
        public static string Double {
            get {
                return GetResourceString("Double");
            }
        }
        
        public static string Duplicate {
            get {
                return GetResourceString("Duplicate");
            }
        }
        
        public static string EditState {
            get {
                return GetResourceString("EditState");
            }
        }
        
        public static string EditStateTooltip {
            get {
                return GetResourceString("EditStateTooltip");
            }
        }
        
        public static string FieldName {
            get {
                return GetResourceString("FieldName");
            }
        }
        
        public static string FieldNameTooltip {
            get {
                return GetResourceString("FieldNameTooltip");
            }
        }
        
        public static string FieldType {
            get {
                return GetResourceString("FieldType");
            }
        }
        
        public static string FieldTypeTooltip {
            get {
                return GetResourceString("FieldTypeTooltip");
            }
        }
        
        public static string Float {
            get {
                return GetResourceString("Float");
            }
        }
        
        public static string Long {
            get {
                return GetResourceString("Long");
            }
        }
        
        public static string Max {
            get {
                return GetResourceString("Max");
            }
        }
        
        public static string MergePolicy {
            get {
                return GetResourceString("MergePolicy");
            }
        }
        
        public static string MergePolicyTooltip {
            get {
                return GetResourceString("MergePolicyTooltip");
            }
        }
        
        public static string Min {
            get {
                return GetResourceString("Min");
            }
        }
        
        public static string Owner {
            get {
                return GetResourceString("Owner");
            }
        }
        
        public static string OwnerTooltip {
            get {
                return GetResourceString("OwnerTooltip");
            }
        }
        
        public static string Paste {
            get {
                return GetResourceString("Paste");
            }
        }
        
        public static string Range {
            get {
                return GetResourceString("Range");
            }
        }
        
        public static string RangeDomain {
            get {
                return GetResourceString("RangeDomain");
            }
        }
        
        public static string RangeDomainTooltip {
            get {
                return GetResourceString("RangeDomainTooltip");
            }
        }
        
        public static string Short {
            get {
                return GetResourceString("Short");
            }
        }
        
        public static string SplitPolicy {
            get {
                return GetResourceString("SplitPolicy");
            }
        }
        
        public static string SplitPolicyTooltip {
            get {
                return GetResourceString("SplitPolicyTooltip");
            }
        }
        
        public static string String {
            get {
                return GetResourceString("String");
            }
        }
        
        public static string SubtypeCode {
            get {
                return GetResourceString("SubtypeCode");
            }
        }
        
        public static string SubtypeCodeTooltip {
            get {
                return GetResourceString("SubtypeCodeTooltip");
            }
        }
        
        public static string SubtypeName {
            get {
                return GetResourceString("SubtypeName");
            }
        }
        
        public static string SubtypeNameTooltip {
            get {
                return GetResourceString("SubtypeNameTooltip");
            }
        }
        
        public static string SubtypesPaneCaptionPrefix {
            get {
                return GetResourceString("SubtypesPaneCaptionPrefix");
            }
        }
        
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        public static string DeleteFailed {
            get {
                return GetResourceString("DeleteFailed");
            }
        }
        
        public static string ModifyFailed {
            get {
                return GetResourceString("ModifyFailed");
            }
        }
        
        public static string Alias {
            get {
                return GetResourceString("Alias");
            }
        }
        
        public static string AllowNulls {
            get {
                return GetResourceString("AllowNulls");
            }
        }
        
        public static string DataType {
            get {
                return GetResourceString("DataType");
            }
        }
        
        public static string Length {
            get {
                return GetResourceString("Length");
            }
        }
        
        public static string ValidationErrorAliasLength {
            get {
                return GetResourceString("ValidationErrorAliasLength");
            }
        }
        
        public static string ValidationErrorDataTypeNull {
            get {
                return GetResourceString("ValidationErrorDataTypeNull");
            }
        }
        
        public static string ValidationErrorDefaultValueType {
            get {
                return GetResourceString("ValidationErrorDefaultValueType");
            }
        }

		public static string ValidationErrorFieldNameLength {
            get {
                return GetResourceString("ValidationErrorFieldNameLength");
            }
        }
        
        public static string ValidationErrorTextFieldLength {
            get {
                return GetResourceString("ValidationErrorTextFieldLength");
            }
        }
        
        public static string ValidationErrorTextFieldLengthNull {
            get {
                return GetResourceString("ValidationErrorTextFieldLengthNull");
            }
        }

		public static string FieldNameReservedWordObjectID {
			get {
				return GetResourceString("FieldNameReservedWordObjectID");
			}
		}

		public static string FieldNameReservedWordOID {
			get {
				return GetResourceString("FieldNameReservedWordOID");
			}
		}

		public static string FieldNameReservedWordShape {
			get {
				return GetResourceString("FieldNameReservedWordShape");
			}
		}

		public static string ValidationErrorReservedWordFieldName {
			get {
				return GetResourceString("ValidationErrorReservedWordFieldName");
			}
		}

		public static string AliasTooltip {
            get {
                return GetResourceString("AliasTooltip");
            }
        }
        
        public static string Blob {
            get {
                return GetResourceString("Blob");
            }
        }
        
        public static string Currency {
            get {
                return GetResourceString("Currency");
            }
        }
        
        public static string Custom {
            get {
                return GetResourceString("Custom");
            }
        }
        
        public static string DataTypeTooltip {
            get {
                return GetResourceString("DataTypeTooltip");
            }
        }
        
        public static string Date {
            get {
                return GetResourceString("Date");
            }
        }
        
        public static string Direction {
            get {
                return GetResourceString("Direction");
            }
        }
        
        public static string Exception_ErrorFMT {
            get {
                return GetResourceString("Exception_ErrorFMT");
            }
        }

        public static string FieldsPaneCaptionPrefix {
            get {
                return GetResourceString("FieldsPaneCaptionPrefix");
            }
        }
        
        public static string Fraction {
            get {
                return GetResourceString("Fraction");
            }
        }
        
        public static string Geometry {
            get {
                return GetResourceString("Geometry");
            }
        }
        
        public static string GeometryTypeMultiPatch {
            get {
                return GetResourceString("GeometryTypeMultiPatch");
            }
        }
        
        public static string GeometryTypeMultipoint {
            get {
                return GetResourceString("GeometryTypeMultipoint");
            }
        }
        
        public static string GeometryTypePoint {
            get {
                return GetResourceString("GeometryTypePoint");
            }
        }
        
        public static string GeometryTypePolygon {
            get {
                return GetResourceString("GeometryTypePolygon");
            }
        }
        
        public static string GeometryTypePolyline {
            get {
                return GetResourceString("GeometryTypePolyline");
            }
        }
        
        public static string GlobalID {
            get {
                return GetResourceString("GlobalID");
            }
        }
        
        public static string Guid {
            get {
                return GetResourceString("Guid");
            }
        }
        
        public static string Highlight {
            get {
                return GetResourceString("Highlight");
            }
        }
        
        public static string HighlightTooltip {
            get {
                return GetResourceString("HighlightTooltip");
            }
        }
        
        public static string LengthTooltip {
            get {
                return GetResourceString("LengthTooltip");
            }
        }
        
        public static string MaxValue {
            get {
                return GetResourceString("MaxValue");
            }
        }
        
        public static string MaxValueTooltip {
            get {
                return GetResourceString("MaxValueTooltip");
            }
        }
        
        public static string MinValue {
            get {
                return GetResourceString("MinValue");
            }
        }
        
        public static string MinValueTooltip {
            get {
                return GetResourceString("MinValueTooltip");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string NameTooltip {
            get {
                return GetResourceString("NameTooltip");
            }
        }
        
        public static string No {
            get {
                return GetResourceString("No");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string Nullable {
            get {
                return GetResourceString("Nullable");
            }
        }
        
        public static string NullableTooltip {
            get {
                return GetResourceString("NullableTooltip");
            }
        }
        
        public static string NumberFormat {
            get {
                return GetResourceString("NumberFormat");
            }
        }
        
        public static string NumberFormatTooltip {
            get {
                return GetResourceString("NumberFormatTooltip");
            }
        }
        
        public static string Numeric {
            get {
                return GetResourceString("Numeric");
            }
        }
        
        public static string OID {
            get {
                return GetResourceString("OID");
            }
        }
        
        public static string Raster {
            get {
                return GetResourceString("Raster");
            }
        }
        
        public static string ReadOnly {
            get {
                return GetResourceString("ReadOnly");
            }
        }
        
        public static string ReadOnlyTooltip {
            get {
                return GetResourceString("ReadOnlyTooltip");
            }
        }
        
        public static string Scientific {
            get {
                return GetResourceString("Scientific");
            }
        }
        
        public static string Subtype {
            get {
                return GetResourceString("Subtype");
            }
        }
        
        public static string SubtypeTooltip {
            get {
                return GetResourceString("SubtypeTooltip");
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string Deleted {
            get {
                return GetResourceString("Deleted");
            }
        }
        
        public static string Modified {
            get {
                return GetResourceString("Modified");
            }
        }
        
        public static string New {
            get {
                return GetResourceString("New");
            }
        }

        public static string FieldsView_Caption {
            get {
                return GetResourceString("FieldsView_Caption");
            }
        }

        public static string SubtypesView_Caption {
            get {
                return GetResourceString("SubtypesView_Caption");
            }
        }
        
        public static string Table_OpenError {
            get {
                return GetResourceString("Table_OpenError");
            }
        }
        
        public static string DefaultValueHeader {
            get {
                return GetResourceString("DefaultValueHeader");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string ExistingCodes {
            get {
                return GetResourceString("ExistingCodes");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string GenericFailure {
            get {
                return GetResourceString("GenericFailure");
            }
        }
        
        public static string SystemException_CannotDeleteDomainInUse {
            get {
                return GetResourceString("SystemException_CannotDeleteDomainInUse");
            }
        }
        
        public static string COMException_CannotDeleteDomain {
            get {
                return GetResourceString("COMException_CannotDeleteDomain");
            }
        }
        
        public static string Error_DomainToDeleteDoesNotExist {
            get {
                return GetResourceString("Error_DomainToDeleteDoesNotExist");
            }
        }

		public static string Exception_CannotDeleteDomain {
            get {
                return GetResourceString("Exception_CannotDeleteDomain");
            }
        }
        
        public static string COMException_CannotAddDomain {
            get {
                return GetResourceString("COMException_CannotAddDomain");
            }
        }
        
        public static string Error_CannotSerializeDomainObject {
            get {
                return GetResourceString("Error_CannotSerializeDomainObject");
            }
        }
        
        public static string Error_DomainHasMissingProperties {
            get {
                return GetResourceString("Error_DomainHasMissingProperties");
            }
        }

		public static string Exception_CannotAddDomain {
            get {
                return GetResourceString("Exception_CannotAddDomain");
            }
        }
        
        public static string COMException_CannotModifyDomain {
            get {
                return GetResourceString("COMException_CannotModifyDomain");
            }
        }

		public static string Exception_CannotModifyDomain {
            get {
                return GetResourceString("Exception_CannotModifyDomain");
            }
        }

		public static string NotAvailable {
            get {
                return GetResourceString("NotAvailable");
            }
        }

		public static string UnknownError {
            get {
                return GetResourceString("UnknownError");
            }
        }
        
        public static string DomainView {
            get {
                return GetResourceString("DomainView");
            }
        }
        
        public static string SystemException_CannotModifyTypeOfDomainInUse {
            get {
                return GetResourceString("SystemException_CannotModifyTypeOfDomainInUse");
            }
        }
        
        public static string Caption_UnappliedChangesFound {
            get {
                return GetResourceString("Caption_UnappliedChangesFound");
            }
        }
        
        public static string Warning_LossOfSchemaEdits {
            get {
                return GetResourceString("Warning_LossOfSchemaEdits");
            }
        }
        
        public static string Error_RangeValueHasMissingProperties {
            get {
                return GetResourceString("Error_RangeValueHasMissingProperties");
            }
        }
        
        public static string Error_CodedDomainHasNoValues {
            get {
                return GetResourceString("Error_CodedDomainHasNoValues");
            }
        }
        
        public static string Error_CodedValueHasMissingProperties {
            get {
                return GetResourceString("Error_CodedValueHasMissingProperties");
            }
        }
        
        public static string ClickToAddField {
            get {
                return GetResourceString("ClickToAddField");
            }
        }
        
        public static string SubtypeCodeMatch {
            get {
                return GetResourceString("SubtypeCodeMatch");
            }
        }
        
        public static string SubtypeNameMatch {
            get {
                return GetResourceString("SubtypeNameMatch");
            }
        }
        
        public static string ApplyingChanges {
            get {
                return GetResourceString("ApplyingChanges");
            }
        }
        
        public static string Error_DomainNameIsRequired {
            get {
                return GetResourceString("Error_DomainNameIsRequired");
            }
        }
        
        public static string DatabaseLayerNotSupported {
            get {
                return GetResourceString("DatabaseLayerNotSupported");
            }
        }
        
        public static string Error_DomainNameNotUnique {
            get {
                return GetResourceString("Error_DomainNameNotUnique");
            }
        }
        
        public static string AddFailed {
            get {
                return GetResourceString("AddFailed");
            }
        }
        
        public static string CodedValues {
            get {
                return GetResourceString("CodedValues");
            }
        }
        
        public static string RangeValues {
            get {
                return GetResourceString("RangeValues");
            }
        }
        
        public static string Error_RangeDomainHasNoValues {
            get {
                return GetResourceString("Error_RangeDomainHasNoValues");
            }
        }
        
        public static string Error_IncorrectCodeType {
            get {
                return GetResourceString("Error_IncorrectCodeType");
            }
        }
        
        public static string Error_IncorrectRangeType {
            get {
                return GetResourceString("Error_IncorrectRangeType");
            }
        }
        
        public static string SearchingCodes {
            get {
                return GetResourceString("SearchingCodes");
            }
        }
        
        public static string NewSubtype {
            get {
                return GetResourceString("NewSubtype");
            }
        }
        
        public static string PotentialCodesTooltip {
            get {
                return GetResourceString("PotentialCodesTooltip");
            }
        }
        
        public static string NoPotentialCodesTooltip {
            get {
                return GetResourceString("NoPotentialCodesTooltip");
            }
        }
        
        public static string CurrentlyAddingSubtypesTooltip {
            get {
                return GetResourceString("CurrentlyAddingSubtypesTooltip");
            }
        }
        
        public static string ManyPotentialCodesMessage {
            get {
                return GetResourceString("ManyPotentialCodesMessage");
            }
        }
        
        public static string NoValidFields {
            get {
                return GetResourceString("NoValidFields");
            }
        }
        
        public static string SelectSubtypeField {
            get {
                return GetResourceString("SelectSubtypeField");
            }
        }
        
        public static string ClearSubtypes {
            get {
                return GetResourceString("ClearSubtypes");
            }
        }
        
        public static string ManyRowsMessage {
            get {
                return GetResourceString("ManyRowsMessage");
            }
        }
        
        public static string ExistingCodesTooltip {
            get {
                return GetResourceString("ExistingCodesTooltip");
            }
        }
        
        public static string SearchingCodesTooltip {
            get {
                return GetResourceString("SearchingCodesTooltip");
            }
        }
        
        public static string DiscoverCodesFailure {
            get {
                return GetResourceString("DiscoverCodesFailure");
            }
        }
        
        public static string DiscoverCodesSuccessAdded {
            get {
                return GetResourceString("DiscoverCodesSuccessAdded");
            }
        }
        
        public static string DiscoverCodesSuccessNone {
            get {
                return GetResourceString("DiscoverCodesSuccessNone");
            }
        }
        
        public static string DiscoverCodesSuccessNoNew {
            get {
                return GetResourceString("DiscoverCodesSuccessNoNew");
            }
        }
        
        public static string Label_AddNewCodedValueDomain {
            get {
                return GetResourceString("Label_AddNewCodedValueDomain");
            }
        }
        
        public static string Label_AddNewDomain {
            get {
                return GetResourceString("Label_AddNewDomain");
            }
        }
        
        public static string Label_AddNewRangeDomain {
            get {
                return GetResourceString("Label_AddNewRangeDomain");
            }
        }
        
        public static string Label_Maximum {
            get {
                return GetResourceString("Label_Maximum");
            }
        }
        
        public static string Label_Minimum {
            get {
                return GetResourceString("Label_Minimum");
            }
        }
        
        public static string AddFieldMsg {
            get {
                return GetResourceString("AddFieldMsg");
            }
        }
        
        public static string DeleteFieldMsg {
            get {
                return GetResourceString("DeleteFieldMsg");
            }
        }
        
        public static string ModifyFieldMsg {
            get {
                return GetResourceString("ModifyFieldMsg");
            }
        }
        
        public static string Unmodify {
            get {
                return GetResourceString("Unmodify");
            }
        }
        
        public static string ToolCancelled_DeleteDomain {
            get {
                return GetResourceString("ToolCancelled_DeleteDomain");
            }
        }
        
        public static string ProgressorMessage_DeletingDomain {
            get {
                return GetResourceString("ProgressorMessage_DeletingDomain");
            }
        }
        
        public static string ProgressorMessage_AddingCodedValuesToDomain {
            get {
                return GetResourceString("ProgressorMessage_AddingCodedValuesToDomain");
            }
        }
        
        public static string ProgressorMessage_CreatingDomain {
            get {
                return GetResourceString("ProgressorMessage_CreatingDomain");
            }
        }
        
        public static string ProgressorMessage_SettingValueForRangeDomain {
            get {
                return GetResourceString("ProgressorMessage_SettingValueForRangeDomain");
            }
        }
        
        public static string TemporaryDomainName {
            get {
                return GetResourceString("TemporaryDomainName");
            }
        }
        
        public static string ToolCancelled_AddCodedValueToDomain {
            get {
                return GetResourceString("ToolCancelled_AddCodedValueToDomain");
            }
        }
        
        public static string ToolCancelled_AddRangeToDomain {
            get {
                return GetResourceString("ToolCancelled_AddRangeToDomain");
            }
        }
        
        public static string ToolCancelled_CreateDomain {
            get {
                return GetResourceString("ToolCancelled_CreateDomain");
            }
        }
        
        public static string Caption_UnappliedDomainChangesFound {
            get {
                return GetResourceString("Caption_UnappliedDomainChangesFound");
            }
        }
        
        public static string Warning_UnappliedDomainChanges {
            get {
                return GetResourceString("Warning_UnappliedDomainChanges");
            }
        }
        
        public static string Precision {
            get {
                return GetResourceString("Precision");
            }
        }
        
        public static string PrecisionTooltip {
            get {
                return GetResourceString("PrecisionTooltip");
            }
        }
        
        public static string Scale {
            get {
                return GetResourceString("Scale");
            }
        }
        
        public static string ScaleTooltip {
            get {
                return GetResourceString("ScaleTooltip");
            }
        }
        
        public static string NumberFormatNumeric {
            get {
                return GetResourceString("NumberFormatNumeric");
            }
        }
        
        public static string Visible {
            get {
                return GetResourceString("Visible");
            }
        }
        
        public static string VisibleTooltip {
            get {
                return GetResourceString("VisibleTooltip");
            }
        }
        
        public static string Error_InvalidPrecisionValue {
            get {
                return GetResourceString("Error_InvalidPrecisionValue");
            }
        }
        
        public static string Error_InvalidScaleValue {
            get {
                return GetResourceString("Error_InvalidScaleValue");
            }
        }
        
        public static string UnableToOpenWorkspace {
            get {
                return GetResourceString("UnableToOpenWorkspace");
            }
        }
        
        public static string UnsupportedWorkspace {
            get {
                return GetResourceString("UnsupportedWorkspace");
            }
        }
        
        public static string LayerReadOnly {
            get {
                return GetResourceString("LayerReadOnly");
            }
        }
        
        public static string LayerReadOnlyTooltip {
            get {
                return GetResourceString("LayerReadOnlyTooltip");
            }
        }
        
        public static string CurrentLayer {
            get {
                return GetResourceString("CurrentLayer");
            }
        }
        
        public static string Error_LoadingFields {
            get {
                return GetResourceString("Error_LoadingFields");
            }
        }
        
        public static string Error_WorkspaceConnectionDoesNotExist {
            get {
                return GetResourceString("Error_WorkspaceConnectionDoesNotExist");
            }
        }
        
        public static string ProgressorMessage_DeletingCodedValuesFromDomain {
            get {
                return GetResourceString("ProgressorMessage_DeletingCodedValuesFromDomain");
            }
        }

		public static string ProgressorMessage_ModifyingDomain {
            get {
                return GetResourceString("ProgressorMessage_ModifyingDomain");
            }
        }
        
        public static string MemoryWorkspace {
            get {
                return GetResourceString("MemoryWorkspace");
            }
        }
        
        public static string UnableToLocateWorkspaceConnectionFile {
            get {
                return GetResourceString("UnableToLocateWorkspaceConnectionFile");
            }
        }
        
        public static string DefaultSubtype {
            get {
                return GetResourceString("DefaultSubtype");
            }
        }
        
        public static string SubtypeField {
            get {
                return GetResourceString("SubtypeField");
            }
        }
        
        public static string ManageSubtypes {
            get {
                return GetResourceString("ManageSubtypes");
            }
        }
        
        public static string SetAsSubtypeField {
            get {
                return GetResourceString("SetAsSubtypeField");
            }
        }
        
        public static string ProgressorMessage_SortingCodedValuesWithinDomain {
            get {
                return GetResourceString("ProgressorMessage_SortingCodedValuesWithinDomain");
            }
        }
        
        public static string SetAsDefaultSubtype {
            get {
                return GetResourceString("SetAsDefaultSubtype");
            }
        }
        
        public static string DataSource {
            get {
                return GetResourceString("DataSource");
            }
        }

		public static string Access {
			get {
				return GetResourceString("Access");
			}
		}

		public static string Blocking {
			get {
				return GetResourceString("Blocking");
			}
		}

		public static string Created {
			get {
				return GetResourceString("Created");
			}
		}

		public static string Locked {
			get {
				return GetResourceString("Locked");
			}
		}

		public static string Parent {
			get {
				return GetResourceString("Parent");
			}
		}

		public static string ContextMenuItem_Delete {
			get {
				return GetResourceString("ContextMenuItem_Delete");
			}
		}

		public static string ContextMenuItem_ReconcileVersion {
			get {
				return GetResourceString("ContextMenuItem_ReconcileVersion");
			}
		}

		public static string CommonAncestor {
			get {
				return GetResourceString("CommonAncestor");
			}
		}

		public static string Conflict {
			get {
				return GetResourceString("Conflict");
			}
		}

		public static string Current {
			get {
				return GetResourceString("Current");
			}
		}

		public static string PreReconcile {
			get {
				return GetResourceString("PreReconcile");
			}
		}

		public static string Property {
			get {
				return GetResourceString("Property");
			}
		}

		public static string ConflictManager {
			get {
				return GetResourceString("ConflictManager");
			}
		}

		public static string Subtypes {
			get {
				return GetResourceString("Subtypes");
			}
		}

		public static string SubtypeEditingNotSupported {
			get {
				return GetResourceString("SubtypeEditingNotSupported");
			}
		}

		public static string IsKeyField {
			get {
				return GetResourceString("IsKeyField");
			}
		}

		public static string IsReadOnly {
			get {
				return GetResourceString("IsReadOnly");
			}
		}

		public static string IsRelatedField {
			get {
				return GetResourceString("IsRelatedField");
			}
		}

		public static string IsSubtypeField {
			get {
				return GetResourceString("IsSubtypeField");
			}
		}

		public static string ConfirmDeleteVersion {
			get {
				return GetResourceString("ConfirmDeleteVersion");
			}
		}

		public static string Reconcile {
			get {
				return GetResourceString("Reconcile");
			}
		}

		public static string TargetVersion {
			get {
				return GetResourceString("TargetVersion");
			}
		}

		public static string ByAttribute {
			get {
				return GetResourceString("ByAttribute");
			}
		}

		public static string ByObject {
			get {
				return GetResourceString("ByObject");
			}
		}

		public static string FavorEdit {
			get {
				return GetResourceString("FavorEdit");
			}
		}

		public static string FavorTarget {
			get {
				return GetResourceString("FavorTarget");
			}
		}

		public static string HowToDefineConflicts {
			get {
				return GetResourceString("HowToDefineConflicts");
			}
		}

		public static string HowToResolveConflicts {
			get {
				return GetResourceString("HowToResolveConflicts");
			}
		}

		public static string ReconcileIntro {
			get {
				return GetResourceString("ReconcileIntro");
			}
		}

		public static string VersionsChildrenCollectionError {
			get {
				return GetResourceString("VersionsChildrenCollectionError");
			}
		}

		public static string VersionsInitializeFailedMessage {
			get {
				return GetResourceString("VersionsInitializeFailedMessage");
			}
		}

		public static string AccessPermissionLabel {
			get {
				return GetResourceString("AccessPermissionLabel");
			}
		}

		public static string AccessPermissionTooltip {
			get {
				return GetResourceString("AccessPermissionTooltip");
			}
		}

		public static string CreateVersionTitle {
			get {
				return GetResourceString("CreateVersionTitle");
			}
		}

		public static string DatabaseConnectionLabel {
			get {
				return GetResourceString("DatabaseConnectionLabel");
			}
		}

		public static string ParentVersionLabel {
			get {
				return GetResourceString("ParentVersionLabel");
			}
		}

		public static string ParentVersionsTooltip {
			get {
				return GetResourceString("ParentVersionsTooltip");
			}
		}

		public static string VersionNameLabel {
			get {
				return GetResourceString("VersionNameLabel");
			}
		}

		public static string VersionNameTooltip {
			get {
				return GetResourceString("VersionNameTooltip");
			}
		}

		public static string ChildVersions {
			get {
				return GetResourceString("ChildVersions");
			}
		}

		public static string DeleteChildVersions {
			get {
				return GetResourceString("DeleteChildVersions");
			}
		}

		public static string Display {
			get {
				return GetResourceString("Display");
			}
		}

		public static string MarkAsNotVisited {
			get {
				return GetResourceString("MarkAsNotVisited");
			}
		}

		public static string MarkAsVisited {
			get {
				return GetResourceString("MarkAsVisited");
			}
		}

		public static string ReplaceAttributeCommonAncestorVersion {
			get {
				return GetResourceString("ReplaceAttributeCommonAncestorVersion");
			}
		}

		public static string ReplaceAttributeConflictVersion {
			get {
				return GetResourceString("ReplaceAttributeConflictVersion");
			}
		}

		public static string ReplaceAttributePreReconcileVersion {
			get {
				return GetResourceString("ReplaceAttributePreReconcileVersion");
			}
		}

		public static string ZoomToCommonAncestorVersion {
			get {
				return GetResourceString("ZoomToCommonAncestorVersion");
			}
		}

		public static string ZoomToConflictVersion {
			get {
				return GetResourceString("ZoomToConflictVersion");
			}
		}

		public static string ZoomToPreReconcileVersion {
			get {
				return GetResourceString("ZoomToPreReconcileVersion");
			}
		}

		public static string MergeGeometries {
			get {
				return GetResourceString("MergeGeometries");
			}
		}

		public static string DefaultVersionName {
			get {
				return GetResourceString("DefaultVersionName");
			}
		}

		public static string Error_VersionDescriptionExceedsLengthLimit {
			get {
				return GetResourceString("Error_VersionDescriptionExceedsLengthLimit");
			}
		}

		public static string Error_VersionNameExceedsLengthLimit {
			get {
				return GetResourceString("Error_VersionNameExceedsLengthLimit");
			}
		}

		public static string Error_VersionNameIsRequired {
			get {
				return GetResourceString("Error_VersionNameIsRequired");
			}
		}

		public static string Error_VersionNameCannotContainOwnerName {
			get {
				return GetResourceString("Error_VersionNameCannotContainOwnerName");
			}
		}

		public static string ParentTooltip {
			get {
				return GetResourceString("ParentTooltip");
			}
		}

		public static string Error_MustBeOwnerOfVersionAndChildrenToDelete {
			get {
				return GetResourceString("Error_MustBeOwnerOfVersionAndChildrenToDelete");
			}
		}

		public static string VersionDefaultName {
			get {
				return GetResourceString("VersionDefaultName");
			}
		}

		public static string Versions {
			get {
				return GetResourceString("Versions");
			}
		}

		public static string Warning_VersionToDeleteHasChild {
			get {
				return GetResourceString("Warning_VersionToDeleteHasChild");
			}
		}

		public static string Error_VersionHasPrivateChildOwnedByOtherUser {
			get {
				return GetResourceString("Error_VersionHasPrivateChildOwnedByOtherUser");
			}
		}

		public static string VersionsPaneCaptionPrefix {
			get {
				return GetResourceString("VersionsPaneCaptionPrefix");
			}
		}

		public static string NoSubtypeField {
			get {
				return GetResourceString("NoSubtypeField");
			}
		}

		public static string TableIsReadOnly {
			get {
				return GetResourceString("TableIsReadOnly");
			}
		}

		public static string ChangeVersionGenericFail {
			get {
				return GetResourceString("ChangeVersionGenericFail");
			}
		}

		public static string ChangeVersionTitle {
			get {
				return GetResourceString("ChangeVersionTitle");
			}
		}

		public static string Clear {
			get {
				return GetResourceString("Clear");
			}
		}

		public static string ReconcileDlgAbortIfConflicts {
			get {
				return GetResourceString("ReconcileDlgAbortIfConflicts");
			}
		}

		public static string ReconcileDlgAcquireLocks {
			get {
				return GetResourceString("ReconcileDlgAcquireLocks");
			}
		}

		public static string ReconcileDlgDelete {
			get {
				return GetResourceString("ReconcileDlgDelete");
			}
		}

		public static string ReconcileDlgEditVersions {
			get {
				return GetResourceString("ReconcileDlgEditVersions");
			}
		}

		public static string ReconcileDlgIntro {
			get {
				return GetResourceString("ReconcileDlgIntro");
			}
		}

		public static string ReconcileDlgPost {
			get {
				return GetResourceString("ReconcileDlgPost");
			}
		}

		public static string ReconcileDlgReconcileMode {
			get {
				return GetResourceString("ReconcileDlgReconcileMode");
			}
		}

		public static string ReconcileDlgTargetVersion {
			get {
				return GetResourceString("ReconcileDlgTargetVersion");
			}
		}

		public static string ReconcileDlgVersionConflictEdit {
			get {
				return GetResourceString("ReconcileDlgVersionConflictEdit");
			}
		}

		public static string ReconcileDlgVersionConflictTarget {
			get {
				return GetResourceString("ReconcileDlgVersionConflictTarget");
			}
		}

		public static string ReconcileDlgVersionDefineByAttribute {
			get {
				return GetResourceString("ReconcileDlgVersionDefineByAttribute");
			}
		}

		public static string ReconcileDlgVersionDefineByObject {
			get {
				return GetResourceString("ReconcileDlgVersionDefineByObject");
			}
		}

		public static string ReconcileDlgVersionDefineConflicts {
			get {
				return GetResourceString("ReconcileDlgVersionDefineConflicts");
			}
		}

		public static string ReconcileDlgVersionResolveConflicts {
			get {
				return GetResourceString("ReconcileDlgVersionResolveConflicts");
			}
		}

		public static string SelectAll {
			get {
				return GetResourceString("SelectAll");
			}
		}

		public static string NoVersionsToReconcile {
			get {
				return GetResourceString("NoVersionsToReconcile");
			}
		}

		public static string ReconcileDlgReconcileAllVersions {
			get {
				return GetResourceString("ReconcileDlgReconcileAllVersions");
			}
		}

		public static string ReconcileDlgReconcileBlockingVersions {
			get {
				return GetResourceString("ReconcileDlgReconcileBlockingVersions");
			}
		}

		public static string ReconcileDlgLog {
			get {
				return GetResourceString("ReconcileDlgLog");
			}
		}

		public static string Reconciling {
			get {
				return GetResourceString("Reconciling");
			}
		}

		public static string LoadingVersions {
			get {
				return GetResourceString("LoadingVersions");
			}
		}

		public static string FilterByName {
			get {
				return GetResourceString("FilterByName");
			}
		}

		public static string FilterByOwner {
			get {
				return GetResourceString("FilterByOwner");
			}
		}

		public static string VersionCount {
			get {
				return GetResourceString("VersionCount");
			}
		}

		public static string Error_CodedDomainsMustHaveAtLeastOneValue {
			get {
				return GetResourceString("Error_CodedDomainsMustHaveAtLeastOneValue");
			}
		}

		public static string Label_NumberOfVersionsListed {
			get {
				return GetResourceString("Label_NumberOfVersionsListed");
			}
		}

		public static string Error_CodedValueIsBlank {
			get {
				return GetResourceString("Error_CodedValueIsBlank");
			}
		}

		public static string ContextMenuItem_CopyDescription {
			get {
				return GetResourceString("ContextMenuItem_CopyDescription");
			}
		}

		public static string ContextMenuItem_PasteDescription {
			get {
				return GetResourceString("ContextMenuItem_PasteDescription");
			}
		}

		public static string Title_DeleteVersion {
			get {
				return GetResourceString("Title_DeleteVersion");
			}
		}

		public static string ClearFilters {
			get {
				return GetResourceString("ClearFilters");
			}
		}

		public static string AddingNewVersions {
			get {
				return GetResourceString("AddingNewVersions");
			}
		}

		public static string DeletingVersions {
			get {
				return GetResourceString("DeletingVersions");
			}
		}

		public static string ModifyingVersions {
			get {
				return GetResourceString("ModifyingVersions");
			}
		}

		public static string AccessLevelPrivate {
			get {
				return GetResourceString("AccessLevelPrivate");
			}
		}

		public static string AccessLevelProtected {
			get {
				return GetResourceString("AccessLevelProtected");
			}
		}

		public static string AccessLevelPublic {
			get {
				return GetResourceString("AccessLevelPublic");
			}
		}

		public static string VersionsVisibleMessage {
			get {
				return GetResourceString("VersionsVisibleMessage");
			}
		}

		public static string NameLabel {
			get {
				return GetResourceString("NameLabel");
			}
		}

		public static string SpecificTime {
			get {
				return GetResourceString("SpecificTime");
			}
		}

		public static string HistoricalMoment {
			get {
				return GetResourceString("HistoricalMoment");
			}
		}

		public static string ChangeTimeGenericFail {
			get {
				return GetResourceString("ChangeTimeGenericFail");
			}
		}

		public static string ChangeTimeTitle {
			get {
				return GetResourceString("ChangeTimeTitle");
			}
		}

		public static string EndTimeLabel {
			get {
				return GetResourceString("EndTimeLabel");
			}
		}

		public static string StartTimeLabel {
			get {
				return GetResourceString("StartTimeLabel");
			}
		}

		public static string UtcTime {
			get {
				return GetResourceString("UtcTime");
			}
		}

		public static string Type {
			get {
				return GetResourceString("Type");
			}
		}

		public static string FullNetworkBuild {
			get {
				return GetResourceString("FullNetworkBuild");
			}
		}

		public static string HistoricalMarker {
			get {
				return GetResourceString("HistoricalMarker");
			}
		}

		public static string UtilityNetworkBuildMoment {
			get {
				return GetResourceString("UtilityNetworkBuildMoment");
			}
		}

		public static string LoadingHistoricalMoments {
			get {
				return GetResourceString("LoadingHistoricalMoments");
			}
		}

		public static string Error_VersionParentIsRequired {
			get {
				return GetResourceString("Error_VersionParentIsRequired");
			}
		}

		public static string Add {
			get {
				return GetResourceString("Add");
			}
		}

		public static string Modify {
			get {
				return GetResourceString("Modify");
			}
		}

		public static string MergePolicy_AreaWeighted {
			get {
				return GetResourceString("MergePolicy_AreaWeighted");
			}
		}

		public static string MergePolicy_Default {
			get {
				return GetResourceString("MergePolicy_Default");
			}
		}

		public static string MergePolicy_SumValues {
			get {
				return GetResourceString("MergePolicy_SumValues");
			}
		}

		public static string SplitPolicy_Default {
			get {
				return GetResourceString("SplitPolicy_Default");
			}
		}

		public static string SplitPolicy_Duplicate {
			get {
				return GetResourceString("SplitPolicy_Duplicate");
			}
		}

		public static string SplitPolicy_GeometryRatio {
			get {
				return GetResourceString("SplitPolicy_GeometryRatio");
			}
		}

		public static string Error_CodeContainsSpaceOnly {
			get {
				return GetResourceString("Error_CodeContainsSpaceOnly");
			}
		}

		public static string ReconcilePost {
			get {
				return GetResourceString("ReconcilePost");
			}
		}

		public static string ContextMenuItem_RestoreVersion {
			get {
				return GetResourceString("ContextMenuItem_RestoreVersion");
			}
		}

		public static string ChangeToNewVersionLabel {
			get {
				return GetResourceString("ChangeToNewVersionLabel");
			}
		}

		public static string NewVersionTitle {
			get {
				return GetResourceString("NewVersionTitle");
			}
		}

		public static string Warning_VersionToDeleteHasChildren {
			get {
				return GetResourceString("Warning_VersionToDeleteHasChildren");
			}
		}

		public static string Warning_VersionToRestoreHasRelative {
			get {
				return GetResourceString("Warning_VersionToRestoreHasRelative");
			}
		}

		public static string Warning_VersionToRestoreHasRelatives {
			get {
				return GetResourceString("Warning_VersionToRestoreHasRelatives");
			}
		}

		public static string ContextMenuItem_New {
			get {
				return GetResourceString("ContextMenuItem_New");
			}
		}

		public static string Title_RestoreVersion {
			get {
				return GetResourceString("Title_RestoreVersion");
			}
		}

		public static string Restore {
			get {
				return GetResourceString("Restore");
			}
		}

		public static string Error_UnableToGetTable {
			get {
				return GetResourceString("Error_UnableToGetTable");
			}
		}

		public static string CurrentVersionIdentifier {
			get {
				return GetResourceString("CurrentVersionIdentifier");
			}
		}

		public static string Service {
			get {
				return GetResourceString("Service");
			}
		}

		public static string Validated {
			get {
				return GetResourceString("Validated");
			}
		}

		public static string ChangeVersionFailVersionBeingEdited {
			get {
				return GetResourceString("ChangeVersionFailVersionBeingEdited");
			}
		}

		public static string Error_CannotConnectToDataSource {
			get {
				return GetResourceString("Error_CannotConnectToDataSource");
			}
		}

		public static string AlterVersionTitle {
			get {
				return GetResourceString("AlterVersionTitle");
			}
		}

		public static string Reconciled {
			get {
				return GetResourceString("Reconciled");
			}
		}

		public static string DomainsAreReadOnly {
			get {
				return GetResourceString("DomainsAreReadOnly");
			}
		}

		public static string InvalidSubtypeCode {
			get {
				return GetResourceString("InvalidSubtypeCode");
			}
		}

		public static string ValidationErrorDefaultValueInvalidForDomain {
			get {
				return GetResourceString("ValidationErrorDefaultValueInvalidForDomain");
			}
		}

		public static string ReconcileDlgBranchProceedOnUnreviewedConflicts {
			get {
				return GetResourceString("ReconcileDlgBranchProceedOnUnreviewedConflicts");
			}
		}

		public static string Disable {
			get {
				return GetResourceString("Disable");
			}
		}

		public static string Editable {
			get {
				return GetResourceString("Editable");
			}
		}

		public static string ErrorMessage {
			get {
				return GetResourceString("ErrorMessage");
			}
		}

		public static string ErrorNumber {
			get {
				return GetResourceString("ErrorNumber");
			}
		}

		public static string Exclude {
			get {
				return GetResourceString("Exclude");
			}
		}

		public static string Expression {
			get {
				return GetResourceString("Expression");
			}
		}

		public static string Insert {
			get {
				return GetResourceString("Insert");
			}
		}

		public static string RuleName {
			get {
				return GetResourceString("RuleName");
			}
		}

		public static string Update {
			get {
				return GetResourceString("Update");
			}
		}

		public static string Calculation {
			get {
				return GetResourceString("Calculation");
			}
		}

		public static string Constraint {
			get {
				return GetResourceString("Constraint");
			}
		}

		public static string Field {
			get {
				return GetResourceString("Field");
			}
		}

		public static string CheckParameters {
			get {
				return GetResourceString("CheckParameters");
			}
		}

		public static string IsAsync {
			get {
				return GetResourceString("IsAsync");
			}
		}

		public static string Notes {
			get {
				return GetResourceString("Notes");
			}
		}

		public static string Severity {
			get {
				return GetResourceString("Severity");
			}
		}

		public static string Tags {
			get {
				return GetResourceString("Tags");
			}
		}

		public static string NewRule {
			get {
				return GetResourceString("NewRule");
			}
		}

		public static string Order {
			get {
				return GetResourceString("Order");
			}
		}

		public static string Details {
			get {
				return GetResourceString("Details");
			}
		}

		public static string Async {
			get {
				return GetResourceString("Async");
			}
		}

		public static string ExcludeFromApplicationEvaluation {
			get {
				return GetResourceString("ExcludeFromApplicationEvaluation");
			}
		}

		public static string Triggers {
			get {
				return GetResourceString("Triggers");
			}
		}

		public static string Execution {
			get {
				return GetResourceString("Execution");
			}
		}

		public static string ClickToAddRule {
			get {
				return GetResourceString("ClickToAddRule");
			}
		}

		public static string AsyncCalculation {
			get {
				return GetResourceString("AsyncCalculation");
			}
		}

		public static string Validation {
			get {
				return GetResourceString("Validation");
			}
		}

		public static string AsyncCalculationTip {
			get {
				return GetResourceString("AsyncCalculationTip");
			}
		}

		public static string CalculationTip {
			get {
				return GetResourceString("CalculationTip");
			}
		}

		public static string ConstraintTip {
			get {
				return GetResourceString("ConstraintTip");
			}
		}

		public static string ValidationTip {
			get {
				return GetResourceString("ValidationTip");
			}
		}

		public static string AttributeRulesPaneCaptionPrefix {
			get {
				return GetResourceString("AttributeRulesPaneCaptionPrefix");
			}
		}

		public static string Error {
			get {
				return GetResourceString("Error");
			}
		}

		public static string All {
			get {
				return GetResourceString("All");
			}
		}

		public static string BatchCalculation {
			get {
				return GetResourceString("BatchCalculation");
			}
		}

		public static string AddRule {
			get {
				return GetResourceString("AddRule");
			}
		}

		public static string Columns {
			get {
				return GetResourceString("Columns");
			}
		}

		public static string CalculationRulesEmptyMessage {
			get {
				return GetResourceString("CalculationRulesEmptyMessage");
			}
		}

		public static string ConstraintRulesEmptyMessage {
			get {
				return GetResourceString("ConstraintRulesEmptyMessage");
			}
		}

		public static string ValidationRulesEmptyMessage {
			get {
				return GetResourceString("ValidationRulesEmptyMessage");
			}
		}

		public static string NoRuleSelectedMessage {
			get {
				return GetResourceString("NoRuleSelectedMessage");
			}
		}

		public static string Batch {
			get {
				return GetResourceString("Batch");
			}
		}

		public static string Immediate {
			get {
				return GetResourceString("Immediate");
			}
		}

		public static string ContingentValues {
			get {
				return GetResourceString("ContingentValues");
			}
		}

		public static string FieldGroup {
			get {
				return GetResourceString("FieldGroup");
			}
		}

		public static string NewGroup {
			get {
				return GetResourceString("NewGroup");
			}
		}

		public static string FieldGroupsView_Caption {
			get {
				return GetResourceString("FieldGroupsView_Caption");
			}
		}

		public static string DefaultFieldGroupName {
			get {
				return GetResourceString("DefaultFieldGroupName");
			}
		}

		public static string ContingentValuesPanePrefix {
			get {
				return GetResourceString("ContingentValuesPanePrefix");
			}
		}

		public static string ClickToAddContingentValue {
			get {
				return GetResourceString("ClickToAddContingentValue");
			}
		}

		public static string AnyValueTag {
			get {
				return GetResourceString("AnyValueTag");
			}
		}

		public static string NullValueTag {
			get {
				return GetResourceString("NullValueTag");
			}
		}

		public static string FieldGroupDialogPrefix {
			get {
				return GetResourceString("FieldGroupDialogPrefix");
			}
		}

		public static string ClickToAddFieldGroup {
			get {
				return GetResourceString("ClickToAddFieldGroup");
			}
		}

		public static string CV_GettingStarted_NoFieldGroupsFound {
			get {
				return GetResourceString("CV_GettingStarted_NoFieldGroupsFound");
			}
		}

		public static string CV_GettingStarted_SelectFieldGroup {
			get {
				return GetResourceString("CV_GettingStarted_SelectFieldGroup");
			}
		}

		public static string AddContingentValueToolTip_EmptyFieldGroup {
			get {
				return GetResourceString("AddContingentValueToolTip_EmptyFieldGroup");
			}
		}

		public static string ValidationErrorFieldGroupInsufficentFields {
			get {
				return GetResourceString("ValidationErrorFieldGroupInsufficentFields");
			}
		}

		public static string ExportRules {
			get {
				return GetResourceString("ExportRules");
			}
		}

		public static string ExportRulesCommitErrorsMessage {
			get {
				return GetResourceString("ExportRulesCommitErrorsMessage");
			}
		}

		public static string ExportRulesExistingEditsMessage {
			get {
				return GetResourceString("ExportRulesExistingEditsMessage");
			}
		}

		public static string ExportingRules {
			get {
				return GetResourceString("ExportingRules");
			}
		}

		public static string ImportingRules {
			get {
				return GetResourceString("ImportingRules");
			}
		}

		public static string ImportRules {
			get {
				return GetResourceString("ImportRules");
			}
		}

		public static string AttributeRuleErrorMessageRequired {
			get {
				return GetResourceString("AttributeRuleErrorMessageRequired");
			}
		}

		public static string AttributeRuleErrorNumberRequired {
			get {
				return GetResourceString("AttributeRuleErrorNumberRequired");
			}
		}

		public static string AttributeRuleExpressionRequired {
			get {
				return GetResourceString("AttributeRuleExpressionRequired");
			}
		}

		public static string AttributeRuleFieldRequired {
			get {
				return GetResourceString("AttributeRuleFieldRequired");
			}
		}

		public static string AttributeRuleNameRequired {
			get {
				return GetResourceString("AttributeRuleNameRequired");
			}
		}

		public static string AttributeRuleTriggersRequired {
			get {
				return GetResourceString("AttributeRuleTriggersRequired");
			}
		}

		public static string AttributeRuleNameDuplicate {
			get {
				return GetResourceString("AttributeRuleNameDuplicate");
			}
		}

		public static string ImmediateCalculation {
			get {
				return GetResourceString("ImmediateCalculation");
			}
		}

		public static string RulesVisibleMessage {
			get {
				return GetResourceString("RulesVisibleMessage");
			}
		}

		public static string Filter {
			get {
				return GetResourceString("Filter");
			}
		}

		public static string ValidationContingentValueCannotFindDomain {
			get {
				return GetResourceString("ValidationContingentValueCannotFindDomain");
			}
		}

		public static string NullCVOnNonNullableField {
			get {
				return GetResourceString("NullCVOnNonNullableField");
			}
		}

		public static string SubtypeDoesNotExist {
			get {
				return GetResourceString("SubtypeDoesNotExist");
			}
		}

		public static string ValidationFieldGroupErrors {
			get {
				return GetResourceString("ValidationFieldGroupErrors");
			}
		}

		public static string ValidationFieldGroupMissingField {
			get {
				return GetResourceString("ValidationFieldGroupMissingField");
			}
		}

		public static string ValidationErrorUnexpectedField {
			get {
				return GetResourceString("ValidationErrorUnexpectedField");
			}
		}

		public static string ValidationErrorFieldGroupHasError {
			get {
				return GetResourceString("ValidationErrorFieldGroupHasError");
			}
		}

		public static string ValidationErrorFieldGroupHasWarning {
			get {
				return GetResourceString("ValidationErrorFieldGroupHasWarning");
			}
		}

		public static string ValidationErrorContingentValueMissingValue {
			get {
				return GetResourceString("ValidationErrorContingentValueMissingValue");
			}
		}

		public static string ValidationErrorContingentValueFoundErrorForFieldGroup {
			get {
				return GetResourceString("ValidationErrorContingentValueFoundErrorForFieldGroup");
			}
		}

		public static string ValidationErrorContingentValueFoundErrorForFieldGroupAndSubtype {
			get {
				return GetResourceString("ValidationErrorContingentValueFoundErrorForFieldGroupAndSubtype");
			}
		}

		public static string ID {
			get {
				return GetResourceString("ID");
			}
		}

		public static string Warning {
			get {
				return GetResourceString("Warning");
			}
		}

		public static string ValidationErrorValueNull {
			get {
				return GetResourceString("ValidationErrorValueNull");
			}
		}

		public static string ValidationInvalidName {
			get {
				return GetResourceString("ValidationInvalidName");
			}
		}

		public static string ErrorLayers {
			get {
				return GetResourceString("ErrorLayers");
			}
		}

		public static string Rules {
			get {
				return GetResourceString("Rules");
			}
		}

		public static string AttributeRuleErrorNumberMustBeLessThanValue {
			get {
				return GetResourceString("AttributeRuleErrorNumberMustBeLessThanValue");
			}
		}

		public static string AttributeRuleErrorNumberMustBePositive {
			get {
				return GetResourceString("AttributeRuleErrorNumberMustBePositive");
			}
		}

		public static string Session {
			get {
				return GetResourceString("Session");
			}
		}

		public static string DisabledSaveDueToProjectEdits {
			get {
				return GetResourceString("DisabledSaveDueToProjectEdits");
			}
		}

		public static string Error_DuplicateCodedValue {
			get {
				return GetResourceString("Error_DuplicateCodedValue");
			}
		}

		public static string LayerPropertyChangesMessage {
			get {
				return GetResourceString("LayerPropertyChangesMessage");
			}
		}

		public static string NotRestrictive {
			get {
				return GetResourceString("NotRestrictive");
			}
		}

		public static string Restrictive {
			get {
				return GetResourceString("Restrictive");
			}
		}

		public static string RestrictiveMessage {
			get {
				return GetResourceString("RestrictiveMessage");
			}
		}

		public static string DescriptionTip {
			get {
				return GetResourceString("DescriptionTip");
			}
		}

		public static string ErrorMessageTip {
			get {
				return GetResourceString("ErrorMessageTip");
			}
		}

		public static string ErrorNumberTip {
			get {
				return GetResourceString("ErrorNumberTip");
			}
		}

		public static string ExecutionExcludeFromApplicationEvaluationTip {
			get {
				return GetResourceString("ExecutionExcludeFromApplicationEvaluationTip");
			}
		}

		public static string ExpressionTip {
			get {
				return GetResourceString("ExpressionTip");
			}
		}

		public static string RuleTip {
			get {
				return GetResourceString("RuleTip");
			}
		}

		public static string SubtypeTip {
			get {
				return GetResourceString("SubtypeTip");
			}
		}

		public static string TagsTip {
			get {
				return GetResourceString("TagsTip");
			}
		}

		public static string TriggerDeleteTip {
			get {
				return GetResourceString("TriggerDeleteTip");
			}
		}

		public static string TriggerInsertTip {
			get {
				return GetResourceString("TriggerInsertTip");
			}
		}

		public static string TriggerUpdateTip {
			get {
				return GetResourceString("TriggerUpdateTip");
			}
		}

		public static string ExecutionBatchTip {
			get {
				return GetResourceString("ExecutionBatchTip");
			}
		}

		public static string ExecutionDisableTip {
			get {
				return GetResourceString("ExecutionDisableTip");
			}
		}

		public static string FieldTip {
			get {
				return GetResourceString("FieldTip");
			}
		}

		public static string SeverityTip {
			get {
				return GetResourceString("SeverityTip");
			}
		}

		public static string FieldEditableTip {
			get {
				return GetResourceString("FieldEditableTip");
			}
		}

		public static string ContingentValue_CSV {
			get {
				return GetResourceString("ContingentValue_CSV");
			}
		}

		public static string FieldGroup_CSV {
			get {
				return GetResourceString("FieldGroup_CSV");
			}
		}

		public static string ReplaceAllValues {
			get {
				return GetResourceString("ReplaceAllValues");
			}
		}

		public static string Browse {
			get {
				return GetResourceString("Browse");
			}
		}

		public static string ExportContingentValues {
			get {
				return GetResourceString("ExportContingentValues");
			}
		}

		public static string ImportContingentValues {
			get {
				return GetResourceString("ImportContingentValues");
			}
		}

		public static string ErrorExportingContingentValues {
			get {
				return GetResourceString("ErrorExportingContingentValues");
			}
		}

		public static string ErrorImportingContingentValues {
			get {
				return GetResourceString("ErrorImportingContingentValues");
			}
		}

		public static string ExportContingentValueMessage {
			get {
				return GetResourceString("ExportContingentValueMessage");
			}
		}

		public static string UpdatedCVsFieldGroupsBanner {
			get {
				return GetResourceString("UpdatedCVsFieldGroupsBanner");
			}
		}

		public static string ExportErrorContingentValuesCSV {
			get {
				return GetResourceString("ExportErrorContingentValuesCSV");
			}
		}

		public static string ExportImportInvalidPath {
			get {
				return GetResourceString("ExportImportInvalidPath");
			}
		}

		public static string ExportingContingentValuesSuccessMessage {
			get {
				return GetResourceString("ExportingContingentValuesSuccessMessage");
			}
		}

		public static string ImportErrorContingentValuesCSV {
			get {
				return GetResourceString("ImportErrorContingentValuesCSV");
			}
		}

		public static string ImportingContingentValuesSuccessMessage {
			get {
				return GetResourceString("ImportingContingentValuesSuccessMessage");
			}
		}

		public static string NoNewValuesFound {
			get {
				return GetResourceString("NoNewValuesFound");
			}
		}

		public static string ImportContingentValueReplaceTitle {
			get {
				return GetResourceString("ImportContingentValueReplaceTitle");
			}
		}

		public static string ImportContingentValuesReplaceMessage {
			get {
				return GetResourceString("ImportContingentValuesReplaceMessage");
			}
		}

		public static string ImportContingentValuesUnionMessage {
			get {
				return GetResourceString("ImportContingentValuesUnionMessage");
			}
		}

		public static string UnknownParentVersionName {
			get {
				return GetResourceString("UnknownParentVersionName");
			}
		}

		public static string SomeVersionsOmmittedFromMessage {
			get {
				return GetResourceString("SomeVersionsOmmittedFromMessage");
			}
		}

		public static string Warning_LossOfChanges {
			get {
				return GetResourceString("Warning_LossOfChanges");
			}
		}

		public static string AttributeRules {
			get {
				return GetResourceString("AttributeRules");
			}
		}

		public static string AttributeRuleFeatureServiceReadOnly {
			get {
				return GetResourceString("AttributeRuleFeatureServiceReadOnly");
			}
		}

		public static string FeatureClass {
			get {
				return GetResourceString("FeatureClass");
			}
		}

		public static string Find {
			get {
				return GetResourceString("Find");
			}
		}

		public static string FindDomian {
			get {
				return GetResourceString("FindDomian");
			}
		}

		public static string Unassign {
			get {
				return GetResourceString("Unassign");
			}
		}

		public static string Workspace {
			get {
				return GetResourceString("Workspace");
			}
		}

		public static string ProgressorMessage_FindDomains {
			get {
				return GetResourceString("ProgressorMessage_FindDomains");
			}
		}

		public static string ProgressorMessage_Unassign {
			get {
				return GetResourceString("ProgressorMessage_Unassign");
			}
		}

		public static string OpenCaption {
			get {
				return GetResourceString("OpenCaption");
			}
		}

		public static string Fields {
			get {
				return GetResourceString("Fields");
			}
		}

		public static string OpenWorkspace {
			get {
				return GetResourceString("OpenWorkspace");
			}
		}

		public static string FieldNotFound {
			get {
				return GetResourceString("FieldNotFound");
			}
		}

		public static string SubtypeNotFound {
			get {
				return GetResourceString("SubtypeNotFound");
			}
		}

		public static string Dataset {
			get {
				return GetResourceString("Dataset");
			}
		}

		public static string FoundHiddenDomainUsages {
			get {
				return GetResourceString("FoundHiddenDomainUsages");
			}
		}

		public static string FoundHiddenDomainUsagesTooltip {
			get {
				return GetResourceString("FoundHiddenDomainUsagesTooltip");
			}
		}

		public static string Loading {
			get {
				return GetResourceString("Loading");
			}
		}

		public static string XML {
			get {
				return GetResourceString("XML");
			}
		}

		public static string MinArcadeRelease {
			get {
				return GetResourceString("MinArcadeRelease");
			}
		}

		public static string MinProRelease {
			get {
				return GetResourceString("MinProRelease");
			}
		}

		public static string MinServerRelease {
			get {
				return GetResourceString("MinServerRelease");
			}
		}

		public static string Release {
			get {
				return GetResourceString("Release");
			}
		}

		public static string ValidationErrorFieldGroupDuplicateSelectedFields {
			get {
				return GetResourceString("ValidationErrorFieldGroupDuplicateSelectedFields");
			}
		}

		public static string DomainUsage {
			get {
				return GetResourceString("DomainUsage");
			}
		}

		public static string ViewUsage {
			get {
				return GetResourceString("ViewUsage");
			}
		}

		public static string NewDomain {
			get {
				return GetResourceString("NewDomain");
			}
		}

		public static string NewField {
			get {
				return GetResourceString("NewField");
			}
		}

		public static string Save {
			get {
				return GetResourceString("Save");
			}
		}

		public static string ClickToAddSubtypeBanner {
			get {
				return GetResourceString("ClickToAddSubtypeBanner");
			}
		}

		public static string ClickToAddSubtypeBannerCont {
			get {
				return GetResourceString("ClickToAddSubtypeBannerCont");
			}
		}

		public static string ContextMenuItem_Save {
			get {
				return GetResourceString("ContextMenuItem_Save");
			}
		}

		public static string RestoreDomainsViewContextMenu {
			get {
				return GetResourceString("RestoreDomainsViewContextMenu");
			}
		}

		public static string RestoreFieldsViewContextMenu {
			get {
				return GetResourceString("RestoreFieldsViewContextMenu");
			}
		}

		public static string InvalidWorkspaceError {
			get {
				return GetResourceString("InvalidWorkspaceError");
			}
		}

		public static string ClickMoreHelp {
			get {
				return GetResourceString("ClickMoreHelp");
			}
		}

		public static string Discard {
			get {
				return GetResourceString("Discard");
			}
		}

		public static string EditsMessage {
			get {
				return GetResourceString("EditsMessage");
			}
		}

		public static string NoEditsMessage {
			get {
				return GetResourceString("NoEditsMessage");
			}
		}

		public static string Redo {
			get {
				return GetResourceString("Redo");
			}
		}

		public static string Undo {
			get {
				return GetResourceString("Undo");
			}
		}

		public static string SaveDiscardMessage {
			get {
				return GetResourceString("SaveDiscardMessage");
			}
		}

		public static string PersistSort {
			get {
				return GetResourceString("PersistSort");
			}
		}

		public static string PersistSortTooltip {
			get {
				return GetResourceString("PersistSortTooltip");
			}
		}

		public static string NextSequenceValueMustBeExcluded {
			get {
				return GetResourceString("NextSequenceValueMustBeExcluded");
			}
		}

		public static string NoRouteLayerSelected {
			get {
				return GetResourceString("NoRouteLayerSelected");
			}
		}

		public static string RouteLayerSelected {
			get {
				return GetResourceString("RouteLayerSelected");
			}
		}

		public static string ChangingVersions {
			get {
				return GetResourceString("ChangingVersions");
			}
		}

		public static string Int64 {
			get {
				return GetResourceString("Int64");
			}
		}

		public static string Caption_UnsolvedErrorsFound {
			get {
				return GetResourceString("Caption_UnsolvedErrorsFound");
			}
		}

		public static string Warning_ContinueWithClosingPaneWithErrors {
			get {
				return GetResourceString("Warning_ContinueWithClosingPaneWithErrors");
			}
		}

		public static string DateOnly {
			get {
				return GetResourceString("DateOnly");
			}
		}

		public static string TimeOnly {
			get {
				return GetResourceString("TimeOnly");
			}
		}

		public static string TimestampOffset {
			get {
				return GetResourceString("TimestampOffset");
			}
		}

		public static string UserNotAdmin {
			get {
				return GetResourceString("UserNotAdmin");
			}
		}

		public static string BigInteger {
			get {
				return GetResourceString("BigInteger");
			}
		}
		public static string ValidationErrorDataTypeNotSupported {
			get {
				return GetResourceString("ValidationErrorDataTypeNotSupported");
			}
		}

		public static string HighPrecisionTooltip  {
			get {
				return GetResourceString("HighPrecisionTooltip");
			}
		}
		public static string RefreshingView {
			get {
				return GetResourceString("RefreshingView");
			}
		}

		public static string ReadOnlyBasicLicense {
			get {
				return GetResourceString("ReadOnlyBasicLicense");
			}
		}

		public static string SelectedFieldsMessage {
			get {
				return GetResourceString("SelectedFieldsMessage");
			}
		}

		public static string SelectedDomainsMessage {
			get {
				return GetResourceString("SelectedDomainsMessage");
			}
		}

		public static string ClickToAddDomain {
			get {
				return GetResourceString("ClickToAddDomain");
			}
		}

		public static string ClickToAddSubtype {
			get {
				return GetResourceString("ClickToAddSubtype");
			}
		}

		public static string ClickToAddCodedValue {
			get {
				return GetResourceString("ClickToAddCodedValue");
			}
		}

		public static string Disabled {
			get {
				return GetResourceString("Disabled");
			}
		}

		public static string Label_AddNewCodedValueDomainFromFieldValues {
			get {
				return GetResourceString("Label_AddNewCodedValueDomainFromFieldValues");
			}
		}

		public static string Label_AddNewRangeDomainFromFieldValues {
			get {
				return GetResourceString("Label_AddNewRangeDomainFromFieldValues");
			}
		}

		public static string AddDomainFromValuesMessage {
			get {
				return GetResourceString("AddDomainFromValuesMessage");
			}
		}

		public static string GenerateDomains {
			get {
				return GetResourceString("GenerateDomains");
			}
		}

		public static string ErrorOpeningDesignViewMessage {
			get {
				return GetResourceString("ErrorOpeningDesignViewMessage");
			}
		}

		public static string AttributeRulesView_Caption {
			get {
				return GetResourceString("AttributeRulesView_Caption");
			}
		}

		public static string ContingentValuesView_Caption {
			get {
				return GetResourceString("ContingentValuesView_Caption");
			}
		}

		public static string Error_UnableToGetTableWithName {
			get {
				return GetResourceString("Error_UnableToGetTableWithName");
			}
		}

		public static string DataSourceLabel {
			get {
				return GetResourceString("DataSourceLabel");
			}
		}

		public static string AddFields {
			get {
				return GetResourceString("AddFields");
			}
		}

		public static string AddFieldsToolTip {
			get {
				return GetResourceString("AddFieldsToolTip");
			}
		}

		public static string AddFromExpression {
			get {
				return GetResourceString("AddFromExpression");
			}
		}

		public static string AddFromExpressionToolTip {
			get {
				return GetResourceString("AddFromExpressionToolTip");
			}
		}

		public static string TriggeringFields {
			get {
				return GetResourceString("TriggeringFields");
			}
		}

		public static string NoFields {
			get {
				return GetResourceString("NoFields");
			}
		}

		public static string ObjectID {
			get {
				return GetResourceString("ObjectID");
			}
		}

		public static string Required {
			get {
				return GetResourceString("Required");
			}
		}

		public static string Shape {
			get {
				return GetResourceString("Shape");
			}
		}

		public static string SliceText {
			get {
				return GetResourceString("SliceText");
			}
		}

		public static string Text {
			get {
				return GetResourceString("Text");
			}
		}

		public static string TextEnd {
			get {
				return GetResourceString("TextEnd");
			}
		}

		public static string TextStart {
			get {
				return GetResourceString("TextStart");
			}
		}

		public static string Activate {
			get {
				return GetResourceString("Activate");
			}
		}

		public static string Deactivate {
			get {
				return GetResourceString("Deactivate");
			}
		}

		public static string AttributeRuleErrorMessageInvalidTriggeringField {
			get {
				return GetResourceString("AttributeRuleErrorMessageInvalidTriggeringField");
			}
		}

		public static string GenerateContingentValues {
			get {
				return GetResourceString("GenerateContingentValues");
			}
		}

		public static string Data {
			get {
				return GetResourceString("Data");
			}
		}

		public static string Mode {
			get {
				return GetResourceString("Mode");
			}
		}

		public static string Schema {
			get {
				return GetResourceString("Schema");
			}
		}

		public static string GeneratingContingentValues {
			get {
				return GetResourceString("GeneratingContingentValues");
			}
		}

		public static string GenerateContingentValuesDataModeMessage {
			get {
				return GetResourceString("GenerateContingentValuesDataModeMessage");
			}
		}

		public static string GenerateContingentValuesModeTitle {
			get {
				return GetResourceString("GenerateContingentValuesModeTitle");
			}
		}

		public static string GenerateContingentValuesSchemaModeMessage {
			get {
				return GetResourceString("GenerateContingentValuesSchemaModeMessage");
			}
		}

		public static string SpatialJoin {
			get {
				return GetResourceString("SpatialJoin");
			}
		}

		public static string SpatialJoinTip {
			get {
				return GetResourceString("SpatialJoinTip");
			}
		}

		public static string SymbolRotation {
			get {
				return GetResourceString("SymbolRotation");
			}
		}

		public static string SymbolRotationTip {
			get {
				return GetResourceString("SymbolRotationTip");
			}
		}

		public static string GenerateId {
			get {
				return GetResourceString("GenerateId");
			}
		}

		public static string UpdateRelated {
			get {
				return GetResourceString("UpdateRelated");
			}
		}

		public static string UpdateRelatedTip {
			get {
				return GetResourceString("UpdateRelatedTip");
			}
		}

		public static string GenerateSpatialJoin {
			get {
				return GetResourceString("GenerateSpatialJoin");
			}
		}

		public static string GenerateSymbolRotation {
			get {
				return GetResourceString("GenerateSymbolRotation");
			}
		}

		public static string GenerateUpdateRelated {
			get {
				return GetResourceString("GenerateUpdateRelated");
			}
		}

		public static string CalculateGeometryFields {
			get {
				return GetResourceString("CalculateGeometryFields");
			}
		}

		public static string CalculateGeometryFieldsTip {
			get {
				return GetResourceString("CalculateGeometryFieldsTip");
			}
		}

		public static string CalculateGeometryFieldsRule {
			get {
				return GetResourceString("CalculateGeometryFieldsRule");
			}
		}

		public static string GenerateRuleFailed {
			get {
				return GetResourceString("GenerateRuleFailed");
			}
		}

		public static string Templates {
			get {
				return GetResourceString("Templates");
			}
		}

		public static string RuleRequiresTriggeringField {
			get {
				return GetResourceString("RuleRequiresTriggeringField");
			}
		}

		public static string AddContingentValueToolTip {
			get {
				return GetResourceString("AddContingentValueToolTip");
			}
		}

		public static string GenerateIdTip {
			get {
				return GetResourceString("GenerateIdTip");
			}
		}

		public static string SubtypesExistBanner {
			get {
				return GetResourceString("SubtypesExistBanner");
			}
		}

		public static string TriggeringFieldsToolTip {
			get {
				return GetResourceString("TriggeringFieldsToolTip");
			}
		}

		public static string Active {
			get {
				return GetResourceString("Active");
			}
		}

		public static string Inactive {
			get {
				return GetResourceString("Inactive");
			}
		}

		public static string ToggleAllCheckboxes {
			get {
				return GetResourceString("ToggleAllCheckboxes");
			}
		}

		public static string SubtypesRequired {
			get {
				return GetResourceString("SubtypesRequired");
			}
		}

		public static string Multiple {
			get {
				return GetResourceString("Multiple");
			}
		}

		public static string AllSubtypes {
			get {
				return GetResourceString("AllSubtypes");
			}
		}

		public static string AllToolTip {
			get {
				return GetResourceString("AllToolTip");
			}
		}

		public static string FieldsViewHasSubtypesMessage {
			get {
				return GetResourceString("FieldsViewHasSubtypesMessage");
			}
		}

		public static string PreviousAncestor {
			get {
				return GetResourceString("PreviousAncestor");
			}
		}

		public static string OnlyShowingLocalRules {
			get {
				return GetResourceString("OnlyShowingLocalRules");
			}
		}
    }
}
