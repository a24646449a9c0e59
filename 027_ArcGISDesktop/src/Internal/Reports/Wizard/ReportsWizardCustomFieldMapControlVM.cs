/*
 * Maps template field tokens to source fields for a report wizard. Initialize splits the given
 * fields into text, numeric and date lists, each starting with a shared remove entry. It then
 * builds one ReportsWizardFieldItemVM per usable token, choosing the list from the token's
 * category and a default pick from its FieldIndex. GetFieldMap later reads back the picks for
 * unique-token (-9999) and explicit tokens only, and OnPropertyChanged receives change reports
 * from the items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Reports;
using R = ArcGIS.Desktop.Internal.Reports.LocalResources.ReportRes;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    internal class ReportsWizardCustomFieldMapControlVM : ViewModelBase, IReportsWizardFieldItemController
    {
        public ReportsWizardCustomFieldMapControlVM()
        {
        }

        private ReportsWizardFieldItemVM _selectedItem;
        private ObservableCollection<ReportsWizardFieldItemVM> _fieldItems = new ObservableCollection<ReportsWizardFieldItemVM>();
        /// <summary>
        /// Null arguments leave the existing items untouched. The caller's fields list is changed
        /// in place: the remove entry is inserted at its position 0.
        /// </summary>
        public void Initialize (List<TemplateTokenFieldInfo> templateTokenFieldInfosList, List<ReportWizardFieldViewModel> fields)
        {
            if(templateTokenFieldInfosList == null || fields == null)
            {
                return;
            }
            _fieldItems.Clear();

            List<ReportWizardFieldViewModel> txtFields = new List<ReportWizardFieldViewModel>();
            List<ReportWizardFieldViewModel> numFields = new List<ReportWizardFieldViewModel>();
            List<ReportWizardFieldViewModel> dateFields = new List<ReportWizardFieldViewModel>();
            // A field can land in more than one category list if its type passes more than one
            // check.
            foreach (ReportWizardFieldViewModel field in fields)
            {
                if (field.Type.IsTextField())
                {
                    txtFields.Add(field);
                }
                if (field.Type.IsNumericField())
                {
                    numFields.Add(field);
                }
                if(field.Type.IsAnyDateField())
                {
                    dateFields.Add(field);
                }
            }
            ReportWizardFieldViewModel removeFieldSelection = new ReportWizardFieldViewModel()
            {
                FieldName = R.WizardReportRemoveItem
            };
            fields.Insert(0, removeFieldSelection);
            txtFields.Insert(0, removeFieldSelection);
            numFields.Insert(0, removeFieldSelection);
            dateFields.Insert(0, removeFieldSelection);

            // One counter shared by all -9999 tokens across categories: the first such token gets
            // index 1 of its list, the next gets index 2, and so on. For example, a text token
            // followed by a numeric token picks txtFields[1] and then numFields[2].
            int iUniqueTokenField = 1; // 0 is the remove selection
            foreach (TemplateTokenFieldInfo templateFieldInfo in templateTokenFieldInfosList)
            {
                // Negative indexes other than -1 and -9999 are skipped and get no item.
                if (templateFieldInfo.FieldIndex < -1 && templateFieldInfo.FieldIndex != -9999)
                {
                    continue;
                }
                ReportsWizardFieldItemVM fieldItem = new ReportsWizardFieldItemVM(this)
                {
                    TemplateField = templateFieldInfo.TokenString,
                    TemplateElementName = templateFieldInfo.ElementName,
                    TemplateFieldIndex = templateFieldInfo.FieldIndex,
                    TemplateFieldCategory = templateFieldInfo.FieldCategory
                };
                if (templateFieldInfo.FieldCategory == TemplateFieldCategory.Any || templateFieldInfo.FieldCategory == TemplateFieldCategory.Explicit)
                {
                    fieldItem.Fields = new ObservableCollection<ReportWizardFieldViewModel>(fields);
                }
                if (templateFieldInfo.FieldCategory == TemplateFieldCategory.Text)
                {
                    fieldItem.Fields = new ObservableCollection<ReportWizardFieldViewModel>(txtFields);
                }
                if (templateFieldInfo.FieldCategory == TemplateFieldCategory.Numeric)
                {
                    fieldItem.Fields = new ObservableCollection<ReportWizardFieldViewModel>(numFields);
                }
                if (templateFieldInfo.FieldCategory == TemplateFieldCategory.Date)
                {
                    fieldItem.Fields = new ObservableCollection<ReportWizardFieldViewModel>(dateFields);
                }
                // Each item defaults to the remove entry, which every list holds at index 0.
                fieldItem.SelectedField = fieldItem.Fields[0];
                if (templateFieldInfo.FieldCategory == TemplateFieldCategory.Explicit)
                {
                    // An explicit token is matched to a field whose name equals the token text,
                    // ignoring case; with no match it keeps the remove entry.
                    ReportWizardFieldViewModel matchingField = fields.Find(f => string.Equals(f.FieldName, fieldItem.TemplateField, StringComparison.OrdinalIgnoreCase));
                    if (matchingField != null)
                    {
                        fieldItem.SelectedField = fieldItem.Fields[fieldItem.Fields.IndexOf(matchingField)];
                    }
                }
                else if (templateFieldInfo.FieldIndex == -9999)
                {
                    if (iUniqueTokenField < fieldItem.Fields.Count)
                    {
                        fieldItem.SelectedField = fieldItem.Fields[iUniqueTokenField++];
                    }
                }
                else if (templateFieldInfo.FieldIndex == -1)
                {
                    // -1 selects the last field in the category list.
                    fieldItem.SelectedField = fieldItem.Fields[fieldItem.Fields.Count - 1];
                }
                else if (templateFieldInfo.FieldIndex >= 0 && templateFieldInfo.FieldIndex < fieldItem.Fields.Count - 1)
                {
                    fieldItem.SelectedField = fieldItem.Fields[(int)templateFieldInfo.FieldIndex + 1];
                }
                _fieldItems.Add(fieldItem);
            }

            NotifyPropertyChanged("FieldItems");
        }

        /// <summary>
        /// Only -9999 and explicit items are reported, each with its index, category and the picked
        /// field's name, which may be the remove entry's text.
        /// </summary>
        public List<TokenFieldItem> GetFieldMap() 
        {
            List<TokenFieldItem> pairs = new List<TokenFieldItem>();
            foreach (ReportsWizardFieldItemVM item in _fieldItems)
            {
                if (item.TemplateFieldIndex == -9999 || item.TemplateFieldCategory == TemplateFieldCategory.Explicit)
                {
                    TokenFieldItem tokenFieldItem = new TokenFieldItem()
                    {
                        TokenFieldIndex = item.TemplateFieldIndex,
                        TokenFieldCategory = item.TemplateFieldCategory,
                        SourceFieldName = item.SelectedField.FieldName
                    };
                    pairs.Add(tokenFieldItem);
                }
            }
            return pairs;
        }

        public ObservableCollection<ReportsWizardFieldItemVM> FieldItems
        {
            get
            {
                return _fieldItems;
            }
            set
            {
                _fieldItems = value;
            }
        }

        public ReportsWizardFieldItemVM SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                SetProperty<ReportsWizardFieldItemVM>(ref _selectedItem, value, "SelectedItem");
            }
        }

        private bool _displayElementName = true;
        /// <summary>
        /// A change also re-announces FieldItems so bound views redraw the items.
        /// </summary>
        public bool DisplayElementName
        {
            get
            {
                return _displayElementName;
            }
            set
            {
                if(SetProperty<bool>(ref _displayElementName, value, "DisplayElementName"))
                {
                    NotifyPropertyChanged("FieldItems");
                }
            }
        }

        /// <summary>
        /// The reporting item becomes the selection, and FieldItems is re-announced so views
        /// refresh.
        /// </summary>
        public void OnPropertyChanged(ReportsWizardFieldItemVM item)
        {
            SelectedItem = item;
            NotifyPropertyChanged("FieldItems");
        }
    }
}
