using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The provenance columns a details grid shows, in display order.
  /// </summary>
  public class ProvenanceColumnCollection
  {
    public IList<ProvenanceColumn> Columns { get; set; }
  }

  /// <summary>
  /// One provenance column of a details grid: the provenance property it shows and how it is edited.
  /// </summary>
  public class ProvenanceColumn
  {
    public string Header { get; set; }

    public string ProvenancePropertyName { get; set; }

    public bool IsValueColumn { get; set; }

    public bool IsReadOnly { get; set; }

    public quaraRel.esriFieldType Type { get; set; }

    public bool IsNullAllowed { get; set; }

    public bool IsRequired { get; set; }

    public bool IsSystemMaintained { get; set; }

    public bool IsAlwaysVisible { get; set; }

    public object DefaultValue { get; set; }
  }
}
