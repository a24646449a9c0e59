/*
 * Builds a selectable entry for one aggregated provenance row, where column 0 holds a count and
 * the following columns hold the grouping property values in the order their names were given. The
 * constructor creates one holder per name and then calls UpdatePropertiesFromAggregatedObject.
 * That method reads each value and field type, sets the icon, derives Source through
 * UpdateDisplayExpressionBasedOnDomain, reads Count and, when a second grouping property exists,
 * maps its value to a source type. SourceDisplayName and DisplayIcon are computed on each read
 * from the source type and grouping values.
 */
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Data;
using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_SelectableProvenanceSource : QueryResultValue_SelectableObject
  {
    private string _provenanceSourceDocumentName;
    public string ProvenanceSourceDocumentName
    {
      get => _provenanceSourceDocumentName;
      set
      {
        // The document name feeds SourceDisplayName, so a change here notifies that property too.
        if (SetProperty(ref _provenanceSourceDocumentName, value))
          NotifyPropertyChanged(nameof(SourceDisplayName));
      }
    }

    public ImageSource ProvenanceSourceDocumentIcon { get; set; }

    private string _source;
    public string Source
    {
      get => _source;
      private set
      {
        if (SetProperty(ref _source, value))
          NotifyPropertyChanged(nameof(SourceDisplayName));
      }
    }

    /// <summary>
    /// Picks the first match of: the document name for Document sources, the localized null text
    /// when the first grouping value is null, the formatted text of a temporal first value, and
    /// finally Source.
    /// </summary>
    public string SourceDisplayName
    {
      get
      {
        if( this.SourceType == ProvenanceSourceType.Document &&
            !string.IsNullOrEmpty(ProvenanceSourceDocumentName))
          return ProvenanceSourceDocumentName;

        // With no grouping list, or an empty one, this passes null to IsValueNull.
        if (Utilities.IsValueNull(PropertiesUsedForGrouping?.FirstOrDefault()?.Value))
          return Resources.Null;

        string value;
        if (Utilities.GetValueStringIfValueIsTemporalType(this.PropertiesUsedForGrouping[0].Value, this.PropertiesUsedForGrouping[0].FieldType, out value))
          return value;

        return this.Source;
      }
    }

    /// <summary>
    /// URL and String sources get a fixed image regardless of what was assigned; Document sources
    /// prefer the document icon when set; other or unset types use the stored base icon.
    /// </summary>
    public override ImageSource DisplayIcon
    {
      get
      {
        if (this.SourceType == ProvenanceSourceType.Document)
        {
          if (this.ProvenanceSourceDocumentIcon != null)
            return this.ProvenanceSourceDocumentIcon;
          else
            return base.DisplayIcon;
        }
        else if (this.SourceType == ProvenanceSourceType.URL)
        {
          return Utilities.GetImage("GenericOverlayLinked16");
        }
        else if (this.SourceType == ProvenanceSourceType.String)
        {
          return Utilities.GetImage("EsriFieldTypeString16");
        }
        else
          return base.DisplayIcon;
      }
      set
      {
        // Writes always go to the base icon, which the getter shows only for Document sources
        // lacking a document icon and for other or unset source types.
        base.DisplayIcon = value;
      }
    }

    public string SourceDisplayType { get; set; }

    public long Count { get; private set; }

    public ProvenanceSourceType? SourceType { get; private set; }
    public string SourceTypeValue { get; private set; }

    public List<ProvenancePropertyGroupingDataHolder> PropertiesUsedForGrouping { get; private set; }


    /// <summary>
    /// Always constructs a new instance from the manager's connection and context menu ID; nothing
    /// is looked up or cached.
    /// </summary>
    internal static QueryResultValue_SelectableProvenanceSource GetOrCreateInstance(
      IGraphRow gr,
      QueryResultsManager qrm,
      List<string> propertyNames,
      Dictionary<string, DomainDataHolder> provenanceDomain,
      bool showDomainCodeDescription)
    {
      return new QueryResultValue_SelectableProvenanceSource(gr, qrm.DataConnection, qrm.ContextMenuID, propertyNames, provenanceDomain, showDomainCodeDescription);
    }


    public QueryResultValue_SelectableProvenanceSource(
        IGraphRow gr,
        CIMWorkspaceConnection dataConnection,
        string contextMenuID,
        List<string> propertyNames,
        Dictionary<string, DomainDataHolder> provenanceDomain,
        bool showDomainCodeDescription) : base(dataConnection, contextMenuID)
    {
      this.Dataset = KnowledgeGraphItemType.ProvenanceSource;

      this.PropertiesUsedForGrouping = new List<ProvenancePropertyGroupingDataHolder>();
      // Null or empty names leave the grouping list empty.
      if (propertyNames != null && propertyNames.Any())
        foreach (var p in propertyNames)
          PropertiesUsedForGrouping.Add(new ProvenancePropertyGroupingDataHolder() { PropertyName = p });

      UpdatePropertiesFromAggregatedObject(gr, provenanceDomain, showDomainCodeDescription);
    }

    internal void UpdatePropertiesFromAggregatedObject(
        IGraphRow gr,
        Dictionary<string, DomainDataHolder> provenanceDomain,
        bool showDomainCodeDescription)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();
      // An exception anywhere below is swallowed, leaving properties with the values assigned
      // before it was thrown.
      try
      {

        var sourceTypePairs = new Dictionary<string, ProvenanceSourceType?>();
        var provenanceProperties = DataModelHelper.GetProvenancePropertiesNameAndType(this.DataConnection);

        int i = 0;
        for (i = 0; i < this.PropertiesUsedForGrouping.Count; i++)
        {
          this.PropertiesUsedForGrouping[i].FieldType = quaraRel.esriFieldType.esriFieldTypeString;

          // Grouping value i comes from column i + 1 because column 0 holds the count; with names
          // a and b, a is read from column 1 and b from column 2.
          gr.QueryValueAndDataType(i + 1, out object valueObject, out esriGraphDataValueType gValueType);

          (this.PropertiesUsedForGrouping[i].Value, quaraRel.esriFieldType? fieldType) =
            Utilities.Get_Value_FieldType_FromValue(this.PropertiesUsedForGrouping[i].PropertyName,
                                                    valueObject,
                                                    gValueType,
                                                    provenanceProperties);
          // When no field type is detected the entry falls back to string.
          this.PropertiesUsedForGrouping[i].FieldType = fieldType.HasValue ? fieldType.Value : quaraRel.esriFieldType.esriFieldTypeString;

        }

        // The icon reflects the field type of the first grouping property.
        this.DisplayIcon = Utilities.GetImageFromEsriFieldType(this.PropertiesUsedForGrouping[0].FieldType);

        UpdateDisplayExpressionBasedOnDomain(provenanceDomain, showDomainCodeDescription);

        gr.QueryValueAndDataType(0, out object countValue, out esriDataSourcesGDB.esriGraphDataValueType dType);
        // The unboxing cast needs a boxed long in column 0; any other type throws and ends the
        // update.
        this.Count = (long)countValue;

        var listOfPairs = DataModelHelper.GetProvenanceSourceTypeValueBehaviourPairs(this.DataConnection);

        if (listOfPairs != null)
          foreach (var item in listOfPairs)
            sourceTypePairs[item.Item1] = Utilities.ProvenanceHelper.ConvertToProvenanceSourceType(item.Item2);

        // Only the second grouping value selects the source type, using its text as the key; an
        // unmapped value gives null, and with one grouping property SourceType and SourceTypeValue
        // stay unset.
        if (PropertiesUsedForGrouping.Count > 1)
        {
          this.SourceType = sourceTypePairs.ContainsKey(PropertiesUsedForGrouping.ElementAt(1).Value.ToString()) ? sourceTypePairs[PropertiesUsedForGrouping.ElementAt(1).Value.ToString()] : null;
          this.SourceTypeValue = PropertiesUsedForGrouping[1].Value.ToString();
        }

        // The first grouping property's name is shown as the source's type.
        this.SourceDisplayType = PropertiesUsedForGrouping[0].PropertyName;
      }
      catch { }
    }

    internal void UpdateDisplayExpressionBasedOnDomain(Dictionary<string, DomainDataHolder> provDict, bool showDomainCodeDescription)
    {
      // With no grouping properties, Source becomes empty. With no domain dictionary, Source is the
      // first grouping value's text. SourceDisplayName can then fall back to that string.
      if (PropertiesUsedForGrouping == null || PropertiesUsedForGrouping.Count == 0)
      {
        this.Source = string.Empty;
        return;
      }
      if (provDict == null || !provDict.Any())
      {
        this.Source = PropertiesUsedForGrouping[0].Value?.ToString() ?? string.Empty;
        return;
      }

      // The domain helper receives the first property's name, its raw value and that value's text.
      this.Source = DisplayExpressionHelper.DisplayExpressionFromDomain(showDomainCodeDescription,
                                                                        provDict,
                                                                        PropertiesUsedForGrouping.ElementAt(0).PropertyName,
                                                                        PropertiesUsedForGrouping.ElementAt(0).Value,
                                                                        PropertiesUsedForGrouping.ElementAt(0).Value.ToString()
                                                                       );
    }
  }

  /// <summary>
  /// Holds one grouping property of a provenance row: the name is set at construction, and the
  /// value and field type are filled in by UpdatePropertiesFromAggregatedObject.
  /// </summary>
  public class ProvenancePropertyGroupingDataHolder
  {
    public object Value { get; set; }
    public quaraRel.esriFieldType FieldType { get; set; }
    public string PropertyName { get; set; }
  }
}
