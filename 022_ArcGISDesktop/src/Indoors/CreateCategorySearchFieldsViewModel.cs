/*
 * Defines a row type for the search-field list and the wizard page that shows those rows. When the
 * wizard model publishes its field list, the page keeps only text fields, sorts them by name,
 * wraps each in a SearchableFieldInfo and listens to its IsSearchable flag. Each toggle rebuilds
 * the model's SearchFields from the checked rows, and the page is valid only while at least one
 * row is checked. Clearing the selected layer or changing the active map empties the list and
 * marks the page invalid.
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
	/// <summary>
	/// Only IsSearchable raises change notifications; Name, Alias and DataType are set once when
	/// the row is built.
	/// </summary>
	public class SearchableFieldInfo : PropertyChangedBase
	{
		private bool _isSearchable;

		public string Name { get; set; }

		public string Alias { get; set; }

		public string DataType { get; set; }

		public bool IsSearchable
		{
			get
			{
				return _isSearchable;
			}
			set
			{
				SetProperty(ref _isSearchable, value, () => IsSearchable);
			}
		}

		/// <summary>
		/// Removes every run of non-alphanumeric characters from Name, so a field called
		/// Room_Name-2 gives the suffix RoomName2 after the underscore separator. Name must not be
		/// null, because Regex.Replace throws on null input.
		/// </summary>
		public string AutomationId => CreateCategoryWizardRes.AutomationId_SearchFieldsDatagridRow + "_" + System.Text.RegularExpressions.Regex.Replace(Name, "[^0-9a-zA-Z]+", "");

		public string NarratorText => string.Format(CreateCategoryWizardRes.NarratorCheckBoxToggleSearchField, Name);
	}

	internal class CreateCategorySearchFieldsViewModel : CreateCategoryWizardPageViewModelBase
	{
		private string _validationErrorMessage = string.Empty;

		private List<SearchableFieldInfo> _candidateFields = new List<SearchableFieldInfo>();

		public CreateCategorySearchFieldsViewModel()
		{
			// Starts invalid, because no search field is chosen until field info arrives and a row
			// is checked.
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
			// Selecting a new, non-null layer changes nothing here; only a cleared layer resets
			// the page. The list itself is rebuilt when FieldInfos changes.
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName<FeatureLayer>(() => model.SelectedLayer))
			{
				if (model.SelectedLayer == null)
				{
					IsValid = false;
					SetValidationToolTip();
					CandidateFields = new List<SearchableFieldInfo>();
				}
			}
			else if (e.PropertyName == "ActiveMap")
			{
				IsValid = false;
				SetValidationToolTip();
				CandidateFields = new List<SearchableFieldInfo>();
			}
			else if (e.PropertyName == GenericExtensionMethods.GetPropertyName<List<FieldNameInfo>>(() => model.FieldInfos))
			{
				// New rows start unchecked, so the UpdateSearchFields call below leaves the page
				// invalid until the user checks a row.
				CandidateFields = model.FieldInfos.Where((FieldNameInfo fi) => IsSearchableDataType(fi.DataType)).OrderBy((FieldNameInfo fi) => fi.Name).Select((FieldNameInfo f) => new SearchableFieldInfo
				{
					Name = f.Name,
					Alias = f.Alias,
					DataType = GetSimpleDataTypeString(f.DataType)
				})
					.ToList();
				foreach (SearchableFieldInfo candidateField in CandidateFields)
				{
					candidateField.PropertyChanged += Field_PropertyChanged;
				}
				UpdateSearchFields();
			}
		}

		private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SearchableFieldInfo sfi = sender as SearchableFieldInfo;
			if (sfi != null && e != null && e.PropertyName == "IsSearchable")
			{
				UpdateSearchFields();
			}
		}

		public string InstructionalText => CreateCategoryWizardRes.InstructionText_SearchFields;

		public List<SearchableFieldInfo> CandidateFields
		{
			get
			{
				return _candidateFields;
			}
			set
			{
				SetProperty(ref _candidateFields, value, () => CandidateFields);
			}
		}

		public string Error => string.Empty;

		/// <summary>
		/// Only String fields qualify, so every row's DataType is shown as Text.
		/// </summary>
		internal static bool IsSearchableDataType(FieldType dataType)
		{
			return dataType == FieldType.String;
		}

		/// <summary>
		/// Maps a few field types to short display names; for example, SmallInteger gives Short and
		/// Integer gives Long. Any other type falls back to its enum name.
		/// </summary>
		internal static string GetSimpleDataTypeString(FieldType dataType)
		{
			return dataType switch
			{
				FieldType.Single => "Float", 
				FieldType.SmallInteger => "Short", 
				FieldType.Integer => "Long", 
				FieldType.String => "Text", 
				_ => dataType.ToString(), 
			};
		}

		protected override void SetValidationToolTip()
		{
			string tooltip = CreateCategoryWizardRes.ToolTip_SearchFieldsPage;
			if (!IsValid)
			{
				tooltip = tooltip + "\n" + _validationErrorMessage;
			}
			base.Tooltip = tooltip;
		}

		/// <summary>
		/// Collects the names of checked rows in list order. With none checked, the model's
		/// existing SearchFields list is cleared in place; otherwise it is replaced by the new
		/// list.
		/// </summary>
		private void UpdateSearchFields()
		{
			List<string> searchFields = new List<string>();
			foreach (SearchableFieldInfo flist in CandidateFields)
			{
				if (flist.IsSearchable)
				{
					searchFields.Add(flist.Name);
				}
			}
			if (searchFields.Count == 0)
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.SelectSearchField;
				CategoryWizardContent.SearchFields.Clear();
			}
			else
			{
				IsValid = true;
				_validationErrorMessage = string.Empty;
				CategoryWizardContent.SearchFields = searchFields;
			}
			SetValidationToolTip();
			NotifyPropertyChanged(() => IsValid);
		}
	}
}
