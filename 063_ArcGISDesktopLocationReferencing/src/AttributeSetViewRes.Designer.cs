namespace ArcGIS.Desktop.LocationReferencing
{
    using System;


	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal class AttributeSetViewRes {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.AttributeSetViewRes", typeof(AttributeSetViewRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Globalization.CultureInfo Culture {
			get {
				return global::System.Threading.Thread.CurrentThread.CurrentUICulture;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens) {
			string value = ResourceManager.GetString(key, Culture);
			for (int i = 0; i < tokens.Length; i += 2) {
				value = value.Replace(tokens[i], tokens[i + 1]);
			}
			return value;
		}
		
		public static string AddSelected {
			get {
				return ResourceManager.GetString("AddSelected", Culture);
			}
		}
		
		public static string AllLineEvents {
			get {
				return ResourceManager.GetString("AllLineEvents", Culture);
			}
		}
		
		public static string AllPointEvents {
			get {
				return ResourceManager.GetString("AllPointEvents", Culture);
			}
		}
		
		public static string AppendCopy {
			get {
				return ResourceManager.GetString("AppendCopy", Culture);
			}
		}
		
		public static string Apply {
			get {
				return ResourceManager.GetString("Apply", Culture);
			}
		}
		
		public static string AttributeSetDuplicateError {
			get {
				return ResourceManager.GetString("AttributeSetDuplicateError", Culture);
			}
		}
		
		public static string AttributeSetFolderLocation {
			get {
				return ResourceManager.GetString("AttributeSetFolderLocation", Culture);
			}
		}
		
		public static string AttributeSetLabel {
			get {
				return ResourceManager.GetString("AttributeSetLabel", Culture);
			}
		}
		
		public static string AttributeSetNameDuplicateError {
			get {
				return ResourceManager.GetString("AttributeSetNameDuplicateError", Culture);
			}
		}
		
		public static string AttributeSetNameInvalidCharError {
			get {
				return ResourceManager.GetString("AttributeSetNameInvalidCharError", Culture);
			}
		}
		
		public static string AttributeSetNameLengthError {
			get {
				return ResourceManager.GetString("AttributeSetNameLengthError", Culture);
			}
		}
		
		public static string AttributeSetTitle {
			get {
				return ResourceManager.GetString("AttributeSetTitle", Culture);
			}
		}
		
		public static string Cancel {
			get {
				return ResourceManager.GetString("Cancel", Culture);
			}
		}
		
		public static string Close {
			get {
				return ResourceManager.GetString("Close", Culture);
			}
		}
		
		public static string CommaAndNewlineFormat {
			get {
				return ResourceManager.GetString("CommaAndNewlineFormat", Culture);
			}
		}
		
		public static string Copy {
			get {
				return ResourceManager.GetString("Copy", Culture);
			}
		}
		
		public static string CopyDisabled {
			get {
				return ResourceManager.GetString("CopyDisabled", Culture);
			}
		}
		
		public static string CopyError {
			get {
				return ResourceManager.GetString("CopyError", Culture);
			}
		}
		
		public static string CopyToClipboardTooltip {
			get {
				return ResourceManager.GetString("CopyToClipboardTooltip", Culture);
			}
		}
		
		public static string CreateNewAttributeSet {
			get {
				return ResourceManager.GetString("CreateNewAttributeSet", Culture);
			}
		}
		
		public static string CreateNewAttributeSetPropmt {
			get {
				return ResourceManager.GetString("CreateNewAttributeSetPropmt", Culture);
			}
		}

		public static string Default {
			get {
				return ResourceManager.GetString("Default", Culture);
			}
		}
		
		public static string DefaultDisplay {
			get {
				return ResourceManager.GetString("DefaultDisplay", Culture);
			}
		}
		
		public static string Delete {
			get {
				return ResourceManager.GetString("Delete", Culture);
			}
		}
		
		public static string DeleteConfirmationMessage {
			get {
				return ResourceManager.GetString("DeleteConfirmationMessage", Culture);
			}
		}
		
		public static string DeleteDisabled {
			get {
				return ResourceManager.GetString("DeleteDisabled", Culture);
			}
		}
		
		public static string DiscardChanges {
			get {
				return ResourceManager.GetString("DiscardChanges", Culture);
			}
		}

		public static string EmptyAttributeSetNameError {
			get {
				return ResourceManager.GetString("EmptyAttributeSetNameError", Culture);
			}
		}
		
		public static string EventReplacementLabel {
			get {
				return ResourceManager.GetString("EventReplacementLabel", Culture);
			}
		}
		
		public static string FieldNameLabel {
			get {
				return ResourceManager.GetString("FieldNameLabel", Culture);
			}
		}
		
		public static string Import {
			get {
				return ResourceManager.GetString("Import", Culture);
			}
		}
		
		public static string InvalidRhasFile {
			get {
				return ResourceManager.GetString("InvalidRhasFile", Culture);
			}
		}
		
		public static string LayerTypeLabel {
			get {
				return ResourceManager.GetString("LayerTypeLabel", Culture);
			}
		}
		
		public static string LearnMoreAboutAttributeSets {
			get {
				return ResourceManager.GetString("LearnMoreAboutAttributeSets", Culture);
			}
		}
		
		public static string LineAttributeSet {
			get {
				return ResourceManager.GetString("LineAttributeSet", Culture);
			}
		}
		
		public static string LineEvent {
			get {
				return ResourceManager.GetString("LineEvent", Culture);
			}
		}
		
		public static string ManageAttributeSets {
			get {
				return ResourceManager.GetString("ManageAttributeSets", Culture);
			}
		}
		
		public static string MissingAttributesError {
			get {
				return ResourceManager.GetString("MissingAttributesError", Culture);
			}
		}
		
		public static string MissingLayersToolTip {
			get {
				return ResourceManager.GetString("MissingLayersToolTip", Culture);
			}
		}
		
		public static string PointAttributeSet {
			get {
				return ResourceManager.GetString("PointAttributeSet", Culture);
			}
		}
		
		public static string PointEvent {
			get {
				return ResourceManager.GetString("PointEvent", Culture);
			}
		}
		
		public static string RemoveAttributeSet {
			get {
				return ResourceManager.GetString("RemoveAttributeSet", Culture);
			}
		}
		
		public static string RemoveSelected {
			get {
				return ResourceManager.GetString("RemoveSelected", Culture);
			}
		}
		
		public static string Rename {
			get {
				return ResourceManager.GetString("Rename", Culture);
			}
		}
		
		public static string RenameDisabled {
			get {
				return ResourceManager.GetString("RenameDisabled", Culture);
			}
		}
		
		public static string RequiredAttributesLabel {
			get {
				return ResourceManager.GetString("RequiredAttributesLabel", Culture);
			}
		}
		
		public static string RhasFileExtension {
			get {
				return ResourceManager.GetString("RhasFileExtension", Culture);
			}
		}
		
		public static string Save {
			get {
				return ResourceManager.GetString("Save", Culture);
			}
		}
		
		public static string SaveAs {
			get {
				return ResourceManager.GetString("SaveAs", Culture);
			}
		}
		
		public static string SaveAsOverwritePrompt {
			get {
				return ResourceManager.GetString("SaveAsOverwritePrompt", Culture);
			}
		}
		
		public static string SavingAttributeSet {
			get {
				return ResourceManager.GetString("SavingAttributeSet", Culture);
			}
		}

		public static string SavingAttributeSetError {
			get {
				return ResourceManager.GetString("SavingAttributeSetError", Culture);
			}
		}

		public static string SetAsDefault {
			get {
				return ResourceManager.GetString("SetAsDefault", Culture);
			}
		}
		
		public static string SuggestedLineName {
			get {
				return ResourceManager.GetString("SuggestedLineName", Culture);
			}
		}
		
		public static string SuggestedPointName {
			get {
				return ResourceManager.GetString("SuggestedPointName", Culture);
			}
		}
		
		public static string ValueLabel {
			get {
				return ResourceManager.GetString("ValueLabel", Culture);
			}
		}

	}
}
