/*
 * Collects the source table columns a provenance depends on, and adds a helper that flattens async
 * per-item results. Column-sourced values name their column directly, while expression-sourced
 * values are parsed as Arcade on the QueuedTask to find the fields they read; the two lists are
 * then merged without repeats.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class ProvenanceInfoModel
  {
    /// <summary>The source table's columns this provenance reads: its values taken from a column, and the fields its expressions read.</summary>
    public async Task<IEnumerable<string>> GetUsedColumnNamesAsync()
    {
      // Pairs each of the four built-in provenance fields with its value source, its text and its
      // expression, so one query can filter them all.
      var values = new (PropertyValueSourceType Source, string Value, ExpressionInfoModel Expression)[]
      {
        (_sourceValueSource, _source, _sourceExpression), (_sourceTypeValueSource, _sourceType, _sourceTypeExpression),
        (_sourceNameValueSource, _sourceName, _sourceNameExpression), (_commentValueSource, _comment, _commentExpression)
      };
      // A column-sourced field counts only when its column name is non-empty.
      var columns = values.Where(v => v.Source == PropertyValueSourceType.IsColumn && !string.IsNullOrEmpty(v.Value)).Select(v => v.Value).ToList();
      // Expression-sourced fields with no expression model are skipped, so Expression is never
      // read through null.
      var expressions = values.Where(v => v.Source == PropertyValueSourceType.IsExpression && v.Expression != null).Select(v => v.Expression.Expression).ToList();
      // The parser is only called, on the QueuedTask, when at least one expression exists.
      if (expressions.Count > 0)
        columns.AddRange(await QueuedTask.Run(() => expressions.SelectMany(e => Utilities.GetFieldNamesInExpression(e, LabelExpressionEngine.Arcade)).ToList()));
      // Duplicates drop out under default case-sensitive string equality; for example, a source
      // column "Doc" plus a comment expression reading $feature.Doc yields "Doc" once, while "DOC"
      // would still be kept separately.
      return columns.Distinct();
    }
  }

  /// <summary>
  /// Holds the async counterpart of SelectMany used with provenance models.
  /// </summary>
  internal static class AsyncEnumerableExtensions
  {
    /// <summary>The items' results, awaited one item after the other, flattened as they come.</summary>
    public static async IAsyncEnumerable<TResult> SelectManyAsync<T, TResult>(this IEnumerable<T> source, System.Func<T, Task<IEnumerable<TResult>>> selector)
    {
      // Each selector call is awaited before the next item's call starts, so calls never overlap
      // and results keep the source order; an empty source yields nothing.
      foreach (var item in source)
        foreach (var result in await selector(item))
          yield return result;
    }
  }
}
