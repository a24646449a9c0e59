using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// One filter row of the grid. The value list is filled from the field's domain when one
    /// exists, otherwise from values stored in the jobs table.
    /// </summary>
    internal class QueryFilterViewModel : ViewModelBase, IDisposable
    {
        private QueryFilterHelper queryFilterHelper;
        private QueryFilterArgs queryFilterArgs;
        // Incremented by each value list load; only the most recent load fills the list.
        private int fieldValuesLoadVersion;
        
        public QueryFilterViewModel(QueryTable jobsTable, QueryFilterHelper helper)
        {
            queryFilterHelper = helper;            
            // Only JTX_JOBS columns are offered, matching the helper's JTX_JOBS-only lookup; the
            // prefix test is case-sensitive.
            FilterFields = jobsTable.QueryColumnsList.Select(x => x.FieldFullName).ToList().Where(x => x.StartsWith("JTX_JOBS")).ToList();
            // Sets the defaults = and AND before any stored row is applied.
            InitializeFilterQueries();
            // The row raises ItemRemoved with itself as both sender and argument.
            RemoveRowCommand = new RelayCommand(() =>
            {
                itemRemoved(this, this);
            }, true);
        }

        /// <summary>
        /// Restores a parsed row. The field goes into the backing field, bypassing the setter, so
        /// the value list loads once and is awaited before the stored value is matched against it.
        /// </summary>
        public async Task initializeAsync(QueryFilterArgs args)
        {
            this.queryFilterArgs = args;    // there will be times when passed in args are not valid
            selectedFilterField = args.Field;
            await LoadFieldValues(args.Field);
            // make sure the logic operator and query keyword are in the list
            SelectedLogicOperator = args.Operator;
            SelectedQueryKeyword = args.AndOr;
            // make sure the field value is in the list
            
            string val = args.Value;
            // The stored value is a code, so it is matched against Value ignoring case; a miss
            // yields the default pair, whose Key is null. Example: a stored -1 on a boolean field
            // displays True.
            var match = ValueItems.FirstOrDefault(x => x.Value.Equals(val,StringComparison.CurrentCultureIgnoreCase));
            if (match.Key == null)
            {
                // this means there is no match for the value - so we will just display what was saved
                SelectedValueText = val;
            }
            else
            {
                // we found a match to a domain value
                SelectedValueText = match.Key;
            }
        }


        #region public properties
        public bool ShowWhereClause { get; set; }

        /// <summary>
        /// Starts as an empty handler so raising it never meets null.
        /// </summary>
        EventHandler<QueryFilterViewModel> itemRemoved = (a, b) => { };
        /// <summary>
        /// To know when the remove row button is clicked
        /// </summary>
        internal event EventHandler<QueryFilterViewModel> ItemRemoved
        {
            add { itemRemoved += value; }
            remove { itemRemoved -= value; }
        }

        /// <summary>
        /// Delete this row
        /// </summary>
        public RelayCommand RemoveRowCommand
        {
            get;
            set;
        }

        private string selectedLogicOperator;
        public string SelectedLogicOperator
        {
            get
            {
                return selectedLogicOperator;
            }
            set
            {
                SetProperty(ref selectedLogicOperator, value, () => SelectedLogicOperator);
            }

        }

        private List<string> logicOperators;
        public List<string> LogicOperators
        {
            get
            {
                return logicOperators;
            }
            set
            {
                SetProperty(ref logicOperators, value, () => LogicOperators);
            }
        }

        private string selectedQueryKeyword;
        public string SelectedQueryKeyword
        {
            get
            {
                return selectedQueryKeyword;
            }
            set
            {
                SetProperty(ref selectedQueryKeyword, value, () => SelectedQueryKeyword);
            }
        }

        private List<string> queryKeywords;
        public List<string> QueryKeywords
        {
            get
            {
                return queryKeywords;
            }
            set
            {
                SetProperty(ref queryKeywords, value, () => QueryKeywords);
            }
        }

        private string selectedFilterField; //table.field
        public string SelectedFilterField
        {
            get
            {
                return selectedFilterField;
            }
            set
            {
                // The value list load below is not awaited; it finishes after the setter returns,
                // and its errors are logged inside LoadFieldValues.
                SetProperty(ref selectedFilterField, value, () => SelectedFilterField);
                // Load the values list for given field (PS - the value in this filter is the "Key" value in view model sense)
                LoadFieldValues(value);
            }

        }

        /// <summary>
        /// A list of field names available from the JTX_Jobs table
        /// </summary>
        private List<string> filterFields = new List<string>();
        public List<string> FilterFields
        {
            get { return filterFields; }
            set
            {
                SetProperty(ref filterFields, value, () => FilterFields);
            }
        }

        private KeyValuePair<string, string> selectedValue;
        public KeyValuePair<string,string> SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                SetProperty(ref selectedValue, value, () => SelectedValue);
            }

        }

        public string SelectedValueText
        {
            get
            {
                return selectedValueText;
            }
            set
            {
                // Typed text that matches a display key ignoring case is stored with the key's own
                // casing, so true becomes True; any other text is kept as typed.
                var match = ValueItems.FirstOrDefault(x => x.Key.Equals(value, StringComparison.CurrentCultureIgnoreCase));
                if (match.Key == null)
                {
                    SetProperty(ref selectedValueText, value, () => SelectedValueText);
                }
                else
                {
                    SetProperty(ref selectedValueText, match.Key, () => SelectedValueText);
                }
            }
        }

        private string selectedValueText;
        /// <summary>
        /// The set of Keys/Values that can be displayed in the query dropdown list
        /// </summary>
        private ObservableCollection<KeyValuePair<string,string>> valueItems = new ObservableCollection<KeyValuePair<string, string>>();
        public ObservableCollection<KeyValuePair<string, string>> ValueItems
        {
            get
            {
                return valueItems;
            }
            set
            {
                SetProperty(ref valueItems, value, () => ValueItems);
            }
        }

        #endregion

        #region private methods


        /// <summary>
        /// Returns the code of the matching display key, else the typed text, which may be null or
        /// empty.
        /// </summary>
        public string getSelectedValue()
        {
            var vals = ValueItems.FirstOrDefault(x => x.Key.Equals(this.selectedValueText, StringComparison.CurrentCultureIgnoreCase));
            if (vals.Key == null)
            {
                // couldn't find a match so this isn't a value from the domain - assume this is something the user typed in
                // to compare against so just use what they typed in for the query
                return selectedValueText;
            }
            else
            {
                return vals.Value;
            }
        }


        /// <summary>
        /// Load items in the comboboxes
        /// </summary>
        private void InitializeFilterQueries()
        {
            // List of logical operators (=, !=, <=, >=, <, >, IN, CONTAINS, DOES NOT CONTAIN)
            List<string> logicOperators = new List<string>();
            logicOperators.Add("=");
            logicOperators.Add("!=");
            logicOperators.Add("<=");
            logicOperators.Add(">=");
            logicOperators.Add("<");
            logicOperators.Add(">");
            logicOperators.Add("IN");
            logicOperators.Add("CONTAINS");
            logicOperators.Add("DOES NOT CONTAIN");
            this.LogicOperators = logicOperators;
            

            // List of query keywords (AND, OR)
            List<string> queryKeywords = new List<string>();
            queryKeywords.Add("AND");
            queryKeywords.Add("OR");
            this.QueryKeywords = queryKeywords;

            // Set default selections
            this.SelectedLogicOperator = this.LogicOperators[0];
            this.SelectedQueryKeyword = this.QueryKeywords[0];
        }

        // Populate the items in the Value dropdown list based on the field
        private async Task LoadFieldValues(string tableFieldName)
        {
            // Domain values come first; stored job values are read only when the domain is empty.
            // The domain lookup takes the full name, the stored-value query the bare name, e.g.
            // IS_PAPER_JOB from JTX_JOBS.IS_PAPER_JOB, or the whole name when there is no dot.
            try
            {
                int loadVersion = ++fieldValuesLoadVersion;
                // Remove the table name from the table.field name 
                int index = tableFieldName.LastIndexOf('.');
                string fieldName = tableFieldName.Substring(index + 1);

                // Cleared before either source so values of the previous field never remain.
                ValueItems.Clear();

                // First check the cached domain if there is one. This is ASGN_METHOD basically.
                List<KeyValuePair<String, int>> values = this.queryFilterHelper.GetFieldDomain(tableFieldName);
                if (values.Count > 0)
                {
                    // cache domain available for this field - add this to the "value list"
                    values.ForEach(x => ValueItems.Add(new KeyValuePair<string, string>(x.Key, x.Value.ToString())));
                }
                else
                {
                    // Get Jobs field values from db. We will go through the jobs table - so the field name is JTX_JOBS.field name.
                    List<string> jobsValues = (await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobsTableValuesAsync(fieldName)).ToList();
                    if (loadVersion != fieldValuesLoadVersion)
                    {
                        // a newer load has started for another selection - its values win
                        return;
                    }
                    // Fields whose names end in date keep the returned order; others are sorted as
                    // text, so 10 comes before 9.
                    if (!fieldName.EndsWith("date", StringComparison.CurrentCultureIgnoreCase)){
                        jobsValues.Sort();
                    }
                    // Stored values serve as both display key and code.
                    jobsValues.ForEach(x => ValueItems.Add(new KeyValuePair<string, string>(x,x)));
                }
            }
            catch (Exception exp)
            {
                // Errors are only logged, and the list stays as far as it was filled; a null field
                // name also ends up here.
                Logger.Log(() => { return string.Format("Error loading table values for '{0}' : {1}", tableFieldName, exp.Message); }, 
                    Level.Error, "LoadFieldValues");
            }
        }




        public void Dispose()
        {
            // Nulling the command lets Dispose run more than once.
            if (this.RemoveRowCommand != null)
            {
                this.RemoveRowCommand.Disconnect();
                this.RemoveRowCommand = null;
            }
        }
        #endregion
    }
}
