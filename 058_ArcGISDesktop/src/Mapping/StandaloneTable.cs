using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of a map that is not drawn: its rows are viewed and edited in a table pane.</summary>
  public class StandaloneTable : MapMember
  {
    private string _definitionQuery = string.Empty;

    internal StandaloneTable() { }

    /// <summary>The where clause that limits the rows the table shows.</summary>
    public string DefinitionQuery => _definitionQuery;

    /// <summary>The definition query in force as a filter (its expression is <see cref="DefinitionQuery"/>); null when there is none.</summary>
    public CIMDefinitionFilter DefinitionFilter =>
      string.IsNullOrEmpty(_definitionQuery) ? null : new CIMDefinitionFilter { DefinitionExpression = _definitionQuery };

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.DefinitionQuery, ref _definitionQuery, !creating, () => DefinitionQuery);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (prop != LayerProperty.DefinitionQuery)
      {
        base.SyncProperty(prop, value);
        return;
      }
      _definitionQuery = value as string ?? string.Empty;
      NotifyPropertyChanged(nameof(DefinitionQuery));
      NotifyPropertyChanged(nameof(DefinitionFilter));
    }

    protected internal override object GetProperty(LayerProperty prop) =>
      prop == LayerProperty.DefinitionQuery ? _definitionQuery : base.GetProperty(prop);

    /// <summary>The map or composite layer that holds the table.</summary>
    public IStandaloneTableContainer Container { get; internal set; }

    /// <summary>The table's CIM definition as the engine holds it now.</summary>
    public CIMStandaloneTable GetDefinition()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService.QueryStandaloneTableDefinitions(ProjectID, new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMStandaloneTable;
    }

    /// <summary>Hands the engine a new CIM definition of the table.</summary>
    public void SetDefinition(CIMStandaloneTable definition)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateStandaloneTableDefinitions(ProjectID, new[] { Map?.URI }, new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML));
    }

    /// <summary>The table as the engine opened it (with the table's joins).</summary>
    public Table GetTable() => GetTableFromEngine();

    /// <summary>The table's rows that are selected in its map.</summary>
    public Selection GetSelection() => GetSelectionFromEngine();

    /// <summary>How the table shows each of its fields.</summary>
    public System.Collections.Generic.List<FieldDescription> GetFieldDescriptions() => GetFieldDescriptionsFromEngine(true);

    /// <summary>Clears the selection of the table's rows.</summary>
    public void ClearSelection() => ClearSelectionInEngine();
  }
}
