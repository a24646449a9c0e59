using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The group table as the container of its subtype value tables.</summary>
  public sealed partial class SubtypeGroupTable : IStandaloneTableContainer
  {
    /// <summary>The subtype value tables of the group, in its order.</summary>
    public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables =>
      new ReadOnlyObservableCollection<StandaloneTable>(new ObservableCollection<StandaloneTable>(GetSnapshot()));

    public StandaloneTable FindStandaloneTable(string tableURI) => GetSnapshot().FirstOrDefault(table => table.URI == tableURI);

    public IReadOnlyList<StandaloneTable> FindStandaloneTables(string name) => GetSnapshot().Where(table => table.Name == name).ToList();

    IReadOnlyList<StandaloneTable> IStandaloneTableContainer.GetSnapshot() => GetSnapshot();
  }
}
