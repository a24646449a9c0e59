/*
 * Contract for a query builder control's state: error, enabled and initialization flags, an action
 * command, options and expression, plus an async UpdateQuery that loads an IQuery and can force
 * re-initialization.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.Controls.QueryBuilder
{
	internal interface IQueryBuilder
	{
		string ErrorMessage { get; set; }
		bool HasError { get; set; }
		bool IsEnabled { get; set; }
		bool IsInitializing { get; set; }
		bool IsInitialized { get; set; }
		RelayCommand QueryActionCommand { get; }
		QueryBuilderControlInternalOptions QueryBuilderOptions { get; }
		QueryBuilderExpression QueryExpression { get; set; }
		Task UpdateQuery(IQuery model, bool forceInitialization = false);
	}
}
