using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation;

/// <summary>
/// The change reporter's filter dialog (ChangeReporterFilterView): a query builder on the chart
/// changes workspace of the pane that opened it.
/// </summary>
internal class ChangeReporterFilterViewModel : ViewModelBase
{
    private readonly ChangeReporterPaneViewModel _paneViewModel;
    private readonly string _connectionString;
    private QueryBuilderVM _queryBuilder;

    public ChangeReporterFilterViewModel(ChangeReporterPaneViewModel paneViewModel, string connectionString)
    {
        _paneViewModel = paneViewModel;
        _connectionString = connectionString;
    }

    public QueryBuilderVM QueryBuilder
    {
        get => _queryBuilder;
        private set => SetProperty(ref _queryBuilder, value, () => QueryBuilder);
    }

    internal void InitializeQueryBuilder()
    {
        QueryBuilder = new QueryBuilderVM(_connectionString);
    }
}
