using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    /// <summary>
    /// Edits one chart lead text source: either a field name or an expression. The entry
    /// "[Expression]" in Field stands for expression mode.
    /// </summary>
    internal class ChartLeadTextViewModel : ViewModelBase
    {
        private bool _Original_IsExpression;
        private string _Original_Field;
        private string _Original_Expression;

        private ObservableCollection<string> _SourceFields;
        public ObservableCollection<string> SourceFields
        {
            get { return _SourceFields; }
            set { SetProperty(ref _SourceFields, value, "SourceFields"); }
        }

        private bool _IsExpression;
        /// <summary>
        /// bool for whether or not the selection is an expression
        /// </summary>
        public bool IsExpression
        {
            get { return _IsExpression; }
            set { SetProperty(ref _IsExpression, value, "IsExpression"); }
        }

        private string _Field;
        /// <summary>
        /// The proposed field selection. if this value is "[Expression]" then Expression is also valid
        /// </summary>
        public string Field
        {
            get { return _Field; }
            set
            {
                // Setting Field through this property always leaves expression mode. The change
                // handler then drops "[Expression]" from the list and clears the expression.
                IsExpression = false;
                SetProperty(ref _Field, value, "Field");
            }
        }

        private string _Expression;
        /// <summary>
        /// The expression for this test, this is valid only if Type is "expression"
        /// </summary>
        public string Expression
        {
            get { return _Expression; }
            set { SetProperty(ref _Expression, value, "Expression"); }
        }

        /// <summary>
        /// SourceFields is not created here. UpdateSourceFields must run before Field or Expression
        /// changes, because the handler reads that list.
        /// </summary>
        public ChartLeadTextViewModel()
        {
            PropertyChanged += ChartLeadTextField_PropertyChanged;
        }

        public ChartLeadTextViewModel(ChartLeadText textField)
        {
            SourceFields = new ObservableCollection<string>();
            // Backing fields are written directly so the Field setter cannot reset IsExpression.
            // For example, an expression-type value V gives Field "[Expression]" and Expression V,
            // while a field-type value F gives Field F and Expression "".
            _Original_IsExpression = IsExpression = textField.Type == ChartLeadFieldType.expression;
            _Original_Field = _Field = IsExpression ? "[Expression]" : textField.Value;
            _Original_Expression = _Expression = IsExpression ? textField.Value : "";
            PropertyChanged += ChartLeadTextField_PropertyChanged;
            NotifyPropertyChanged("Field");
        }

        private void ChartLeadTextField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "Field": //when the field is set, clear the expression
                    if (IsExpression)
                    {
                        return;
                    }

                    if (SourceFields.Contains("[Expression]"))
                    {
                        SourceFields.Remove("[Expression]");
                    }

                    _Expression = "";
                    break;
                case "Expression": //when the expression is set, clear the field
                    // A blank or whitespace expression leaves Field as it is.
                    if (string.IsNullOrWhiteSpace(Expression))
                    {
                        return;
                    }

                    // The backing field is set directly to bypass the setter, which would switch
                    // off expression mode.
                    IsExpression = true;
                    _Field = "[Expression]";
                    NotifyPropertyChanged("Field");

                    if (!SourceFields.Contains("[Expression]"))
                    {
                        SourceFields.Insert(0, "[Expression]");
                    }

                    break;
            }
        }

        /// <summary>
        /// Updates source fields for selection
        /// </summary>
        /// <param name="fields">Valid text fields for the chart leads table</param>
        public void UpdateSourceFields(System.Collections.Generic.List<string> fields)
        {
            // In expression mode "[Expression]" is put back at index 0, so the current choice
            // stays selectable.
            SourceFields = new ObservableCollection<string>(fields);
            if (IsExpression)
            {
                SourceFields.Insert(0, "[Expression]");
            }
        }

        /// <summary>
        /// Undoes any changes to the instance. Used when cancelling changes but not the entire tab set.
        /// </summary>
        public void UndoChanges()
        {
            // Originals are restored through backing fields. The Field and Expression
            // notifications then run the handler, which adds or removes the "[Expression]" entry
            // to match.
            _IsExpression = _Original_IsExpression;
            _Field = _Original_Field;
            _Expression = _Original_Expression;
            NotifyPropertyChanged("Field");
            NotifyPropertyChanged("Expression");
        }
    }
}
