/*
 * Drives the suggestion-template page, where the user builds a template string that refers to
 * fields in braces. When the wizard model publishes FieldInfos, the page offers its string fields
 * sorted by name, behind a leading None entry. AddToTemplate appends a {field} token and resets
 * the list selection. Every change to the text runs Validate, which checks the braces and field
 * names and, on success, writes the template into the model. Clearing the layer or changing the
 * active map resets the field choices and the text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal class CreateCategorySuggestionsViewModel : CreateCategoryWizardPageViewModelBase
	{
		private FieldNameInfo _templateField;

		private string _validationErrorMessage = string.Empty;

		private List<FieldNameInfo> _templateFields = new List<FieldNameInfo>();

		/// <summary>
		/// A value of -1 means no field is selected in the list.
		/// </summary>
		private int _selectedFieldIndex = -1;

		private string _templateText = string.Empty;

		public CreateCategorySuggestionsViewModel()
		{
			IsValid = false;
		}

		protected override void OnInitialize()
		{
			SetValidationToolTip();
			if (CategoryWizardContent != null)
			{
				CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
			}
		}

		private void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CreateCategoryWizardModel model = sender as CreateCategoryWizardModel;
			if (model == null)
			{
				return;
			}
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName<FeatureLayer>(() => model.SelectedLayer))
			{
				if (model.SelectedLayer == null)
				{
					// Setting TemplateText runs Validate, so the emptied page turns invalid here
					// and again in the final Validate call.
					TemplateField = null;
					SelectedFieldIndex = -1;
					TemplateFields = new List<FieldNameInfo>();
					TemplateText = string.Empty;
				}
			}
			else if (e.PropertyName == "ActiveMap")
			{
				TemplateField = null;
				SelectedFieldIndex = -1;
				TemplateFields = new List<FieldNameInfo>();
				TemplateText = string.Empty;
			}
			else if (e.PropertyName == GenericExtensionMethods.GetPropertyName<List<FieldNameInfo>>(() => model.FieldInfos))
			{
				TemplateField = null;
				TemplateText = string.Empty;
				// The None placeholder is inserted after the list has been assigned, which is why
				// an explicit TemplateFields notification follows.
				TemplateFields = model.FieldInfos.Where((FieldNameInfo fi) => IsAllowableTemplateFieldType(fi.DataType)).OrderBy((FieldNameInfo fi) => fi.Name).Select((FieldNameInfo f) => f)
					.ToList();
				// Validate treats index 0 as this placeholder and rejects any template reference
				// that matches only it.
				TemplateFields.Insert(0, new FieldNameInfo
				{
					Alias = CreateCategoryWizardRes.None,
					Name = CreateCategoryWizardRes.None,
					DataType = FieldType.String
				});
				NotifyPropertyChanged(() => TemplateFields);
				NotifyPropertyChanged(() => EnableAddButton);
			}
			Validate();
		}

		public string InstructionalText => CreateCategoryWizardRes.InstructionText_SuggestionsTemplate;

		public List<FieldNameInfo> TemplateFields
		{
			get
			{
				return _templateFields;
			}
			set
			{
				SetProperty(ref _templateFields, value, () => TemplateFields);
			}
		}

		public FieldNameInfo TemplateField
		{
			get
			{
				return _templateField;
			}
			set
			{
				// Bypasses SetProperty, so TemplateField and EnableAddButton are raised on every
				// assignment, even when the same field is set again.
				_templateField = value;
				NotifyPropertyChanged(() => TemplateField);
				NotifyPropertyChanged(() => EnableAddButton);
			}
		}

		public int SelectedFieldIndex
		{
			get
			{
				return _selectedFieldIndex;
			}
			set
			{
				SetProperty(ref _selectedFieldIndex, value, () => SelectedFieldIndex);
			}
		}

		/// <summary>
		/// False when nothing is chosen or when the None placeholder is chosen, compared by Name.
		/// </summary>
		public bool EnableAddButton => TemplateField != null && TemplateField.Name != CreateCategoryWizardRes.None;

		public string TemplateText
		{
			get
			{
				return _templateText;
			}
			set
			{
				// Validate runs on every assignment, including the one from AddToTemplate, so the
				// model's template follows the text.
				_templateText = value;
				NotifyPropertyChanged(() => TemplateText);
				Validate();
			}
		}

		public void AddToTemplate(string fieldName)
		{
			// For example, TemplateText Room and fieldName Floor give Room{Floor}. Setting
			// SelectedFieldIndex to 0 moves the list back to the None entry.
			TemplateText = TemplateText + "{" + fieldName + "}";
			SelectedFieldIndex = 0;
			Validate();
		}

		public string Error => string.Empty;

		internal static bool IsAllowableTemplateFieldType(FieldType dataType)
		{
			return dataType == FieldType.String;
		}

		/// <summary>
		/// Resets to valid, then fails on empty text or an embedded double quote, then scans the
		/// braces. The tooltip and IsValid notification are refreshed on every call, and the result
		/// is returned.
		/// </summary>
		public bool Validate()
		{
			IsValid = true;
			_validationErrorMessage = string.Empty;
			if (string.IsNullOrEmpty(TemplateText))
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
			}
			else if (TemplateText.IndexOf('"') != -1)
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.NoEmbeddedDoubleQuote;
			}
			// Walks each {name} pair in order. Any name not among TemplateFields past the None entry
			// at index 0 makes the page invalid, and count is the number of valid references. For
			// example, "{A} x {B}" with both fields present gives count 2.
			int count = 0;
			int firstIndex = TemplateText.IndexOf('{');
			int lastIndex = TemplateText.IndexOf('}', firstIndex + 1);
			for (; firstIndex != -1 && lastIndex != -1 && lastIndex > firstIndex; lastIndex = ((firstIndex != -1) ? TemplateText.IndexOf('}', firstIndex + 1) : (-1)))
			{
				string name = TemplateText.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
				// FindLastIndex returns -1 when the name is absent and 0 for the None entry, so
				// both count as invalid. Names are compared case-sensitively.
				if (TemplateFields.FindLastIndex((FieldNameInfo f) => f.Name.Equals(name)) <= 0)
				{
					IsValid = false;
					_validationErrorMessage = CreateCategoryWizardRes.InvalidFieldParameter;
				}
				else
				{
					count++;
				}
				// The next search starts at the closing brace just found, so each opening brace is
				// paired with the next closing brace after it.
				firstIndex = TemplateText.IndexOf('{', lastIndex);
			}
			// An opening brace with no closing brace after it, as in Room{Floor, fails even when
			// earlier tokens were valid.
			if (IsValid && firstIndex != -1 && lastIndex == -1)
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.InvalidFieldParameter;
			}
			// Plain text with no valid {field} token is treated the same as an empty template.
			if (IsValid && count == 0)
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
			}
			SetValidationToolTip();
			NotifyPropertyChanged(() => IsValid);
			if (IsValid)
			{
				// The model receives only a template that passed every check; an invalid edit
				// leaves its previous SuggestionTemplate in place.
				CategoryWizardContent.SuggestionTemplate = TemplateText;
			}
			return IsValid;
		}

		protected override void SetValidationToolTip()
		{
			string tooltip = CreateCategoryWizardRes.ToolTip_SuggestionsPage;
			if (!IsValid)
			{
				tooltip = tooltip + "\n" + _validationErrorMessage;
			}
			base.Tooltip = tooltip;
		}
	}
}
