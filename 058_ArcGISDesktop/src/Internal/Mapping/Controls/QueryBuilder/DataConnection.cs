using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Rewrites the table names that prefix fields in a query expression ("Table.Field") to the
  /// qualified form of a data connection's workspace (the database and owner of its dataset).
  /// </summary>
  public static class DataConnection
  {
    /// <summary>
    /// Each of tableNames, where the expression uses it as a field prefix, is replaced by its name
    /// qualified as the connection's dataset is (or, with unqualify, by its bare name).
    /// </summary>
    public static Task<string> UpdateQualifiedNames(CIMDataConnection connection, string expression, IList<string> tableNames, bool unqualify)
    {
      if (string.IsNullOrEmpty(expression) || tableNames == null)
        return Task.FromResult(expression);

      string dataset = connection switch
      {
        CIMStandardDataConnection standard => standard.Dataset,
        CIMFeatureDatasetDataConnection featureDataset => featureDataset.Dataset,
        CIMSqlQueryDataConnection sqlQuery => sqlQuery.Dataset,
        _ => null
      };
      int qualifierEnd = dataset?.LastIndexOf('.') ?? -1;
      string qualifier = qualifierEnd >= 0 ? dataset.Substring(0, qualifierEnd + 1) : string.Empty;

      foreach (string tableName in tableNames)
      {
        string bareName = tableName.Substring(tableName.LastIndexOf('.') + 1);
        string newName = unqualify ? bareName : qualifier + bareName;
        // The table name as written or bare, not inside another name, followed by the field's dot;
        // quoted values are matched first so that they stay as they are.
        string pattern = @"'(?:[^']|'')*'|(?<![\w.])(?:" + Regex.Escape(tableName) + "|" + Regex.Escape(bareName) + @")(?=\.)";
        expression = Regex.Replace(expression, pattern, match => match.Value.StartsWith('\'') ? match.Value : newName, RegexOptions.IgnoreCase);
      }
      return Task.FromResult(expression);
    }
  }
}
