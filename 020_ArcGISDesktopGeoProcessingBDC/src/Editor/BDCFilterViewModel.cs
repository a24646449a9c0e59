/*
 * Lets the user build a SQL filter clause with the query builder, against the dataset described by
 * the BDCDatasetProperties in Data[0]. InitializeAsync creates a table-type
 * CIMStandardDataConnection from BDCFilePath and Name. It then initializes the shared
 * QueryExpression with that connection and the stored clause. After that, every property change on
 * QueryExpression writes its current text back to QueryExpressionClauses, storing "0=0" when the
 * text is empty. CanQuery becomes true only once the builder has initialized without throwing.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    internal class BDCFilterViewModel : Page
    {
        public ICommand LearnMoreCmd => new RelayCommand(() =>
        {
            FrameworkApplication.ShowHelpTopic("120002734");
        }, () => { return true; });

        private BDCDatasetProperties _datasetProperties;

        /// <summary>
        /// No storage of its own; reads and writes pass straight to the dataset properties, so they
        /// need _datasetProperties to be set.
        /// </summary>
        public QueryBuilderExpression QueryExpression
        {
            get { return _datasetProperties.QueryExpression; }
            set { _datasetProperties.QueryExpression = value; }
        }

        private bool _canQuery;
        public bool CanQuery
        {
            get { return _canQuery; }
            set { SetProperty(ref _canQuery, value, () => CanQuery); }
        }

        private object _sourceObject; 

        protected override async Task InitializeAsync()
        {
            _datasetProperties = Data[0] as BDCDatasetProperties;

            if (_datasetProperties is null)
                return;

            // For a BDCFilePath of C:\data\x.bdc, the connection string is
            // "DATABASE=C:\data\x.bdc", and Name selects the dataset inside it.
            var bdcConnectionString = $"DATABASE={_datasetProperties.BDCFilePath}";
            var bdcName = _datasetProperties.Name;

            _sourceObject = new CIMStandardDataConnection()
            {
                WorkspaceConnectionString = bdcConnectionString,
                Dataset = bdcName,
                DatasetType = esriDatasetType.esriDTTable,
                WorkspaceFactory = WorkspaceFactory.BigDataConnection
            };

            await InitializeQueryBuilderAsync();
        }

        private async Task InitializeQueryBuilderAsync()
        {
            // Stays false if there is no expression or if initialization throws.
            CanQuery = false;

            if (QueryExpression is null)
                return;

            // Subscribed before InitializeAsync, so any change the builder raises while loading
            // also updates QueryExpressionClauses.
            QueryExpression.PropertyChanged += QueryExpression_PropertyChanged;

            try
            {
                // "0=0" is the stored form of an empty filter, so it is passed as null and the
                // builder starts with no clause.
                if (_datasetProperties.QueryExpressionClauses == "0=0")
                {
                    _datasetProperties.QueryExpressionClauses = null;
                }

                await QueryExpression.InitializeAsync(new object[] { _sourceObject }, _datasetProperties.QueryExpressionClauses, Progressor.None, false);

                CanQuery = true;
            }
            catch
            {
                // The exception is swallowed and only traced; the page stays open with CanQuery
                // false.
                System.Diagnostics.Trace.WriteLine($"--------> {nameof(BDCFilterViewModel)} : Failed to initialize SQLQueryBuilder");
            }
        }

        private void QueryExpression_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var queryBuilderExpression = sender as QueryBuilderExpression;

            if (queryBuilderExpression is null)
                return;


            // Empty text is stored as "0=0", a clause true for every row, so the stored clause is
            // never empty.
            if (string.IsNullOrEmpty(queryBuilderExpression.Text))
            {
                _datasetProperties.QueryExpressionClauses = "0=0";
            }
            else
            {
                _datasetProperties.QueryExpressionClauses = queryBuilderExpression.Text;
            }

            // Only "State" changes re-raise IsValid, so the wizard re-reads the page's validity
            // when the expression state changes.
            if (string.Equals(e.PropertyName, "State"))
            {
                this.NotifyPropertyChanged("IsValid");
            }
        }
    }
}
