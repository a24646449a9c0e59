using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.DefinitionQueryBuilder
{
  /// <summary>
  /// The definition queries that the definition query builder control edits for a map member: the queries it
  /// was configured with, of which one is active, and whether they changed since.
  /// </summary>
  internal class MultipleDefinitionQueryViewModel : PropertyChangedBase
  {
    private readonly List<CIMDefinitionFilter> _filters = new List<CIMDefinitionFilter>();
    private CIMDefinitionFilter _activeFilter;
    private bool _isModified;

    /// <summary>True once the queries changed since the last initialization.</summary>
    public bool IsModified
    {
      get => _isModified;
      set => SetProperty(ref _isModified, value, () => IsModified);
    }

    /// <summary>
    /// Takes the map member's queries: the active one is the query of that name among them; an active query that
    /// is not among them (given by its name and expression) is added to them. The queries start unmodified.
    /// </summary>
    internal Task InitializeAsync(MapMember mapMember, string activeName, string activeExpression, CIMDefinitionFilter[] filters, bool isChild)
    {
      _filters.Clear();
      _filters.AddRange((filters ?? new CIMDefinitionFilter[0]).Where(f => f != null));
      _activeFilter = _filters.FirstOrDefault(f => f.Name == activeName);
      if (_activeFilter == null && (activeName != null || activeExpression != null))
      {
        _activeFilter = new CIMDefinitionFilter { Name = activeName, DefinitionExpression = activeExpression };
        _filters.Add(_activeFilter);
      }
      IsModified = false;
      return Task.CompletedTask;
    }

    /// <summary>The active query; null for none.</summary>
    internal CIMDefinitionFilter GetActiveDefinitionFilter() => _activeFilter;

    /// <summary>All the queries, the active one among them.</summary>
    internal IEnumerable<CIMDefinitionFilter> GetDefinitionFilters() => _filters.ToList();

    /// <summary>Removes every query, the active one too.</summary>
    internal void RemoveAllQueries()
    {
      _filters.Clear();
      _activeFilter = null;
    }
  }
}
