using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGISInterop = ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// Custom Template Data source information collection.
  /// </summary>
  public class ReportCustomTemplateDataSourceInfo
  {
    #region Private Members

    //Values that describe the validity of this object as data source.
    private FieldDescription[] _fieldDescs;
    /// <summary>
    /// Instance is reused by TokenInfoValues; its list is replaced on each read.
    /// </summary>
    private TemplateTokenFieldInfoValues _tokenFieldInfos = new TemplateTokenFieldInfoValues();
    /// <summary>
    /// Keys come from the template's map elements. The positional setters below rely on dictionary
    /// enumeration order.
    /// </summary>
    private Dictionary<string, string> _mapValues = new Dictionary<string, string>();
    private Dictionary<string, string> _chartValues = new Dictionary<string, string>();

    #endregion
    #region Constructor
    /// <summary>
    /// Created only while parsing a template; all lists start empty and are never null.
    /// </summary>
    internal ReportCustomTemplateDataSourceInfo()
    {
      SourceSectionName = null;
      ParentSectionName = null;
      DrawOrderElements = new List<TemplateTokenFieldInfo>();
      GroupFields = new List<TemplateTokenFieldInfo>();
      Fields = new List<TemplateTokenFieldInfo>();
      StatFields = new List<TemplateTokenFieldInfo>();
      FieldNames = new List<TemplateTokenFieldInfo>();
      ExplicitFields = new List<TemplateTokenFieldInfo>();
      DrawOrderFieldNames = new List<TemplateTokenFieldInfo>();
      MapElements = new List<MapElementInfo>();
      ChartElements = new List<string>();
      DefinitionQuery = null;
      RelateName = null;
    }
    #endregion

    #region Properties
    internal string SourceSectionName { get; set; }
    //for Relate data sources, this item refers to the parent this section refers to.
    internal string ParentSectionName { get; set; }
    internal List<TemplateTokenFieldInfo> DrawOrderElements { get; } = null;
    internal List<TemplateTokenFieldInfo> GroupFields { get; } = null;
    internal List<TemplateTokenFieldInfo> Fields { get; } = null;
    internal List<TemplateTokenFieldInfo> StatFields { get; } = null;
    internal List<TemplateTokenFieldInfo> FieldNames { get; } = null;
    internal List<TemplateTokenFieldInfo> ExplicitFields { get; } = null;
    internal List<TemplateTokenFieldInfo> DrawOrderFieldNames { get; } = null;
    internal List<MapElementInfo> MapElements { get; } = null;
    internal List<string> ChartElements { get; } = null;

    /// <summary>
    /// MapElements list of Strings cooresponds to the map path ex. <c>maps/mapname1</c>
    /// </summary>
    public List<string> MapValues
    {
      get
      {
        return _mapValues.Values.ToList();
      }
      set
      {
        if (value == null)
          return;
        // Assigns by position over the existing keys only. Extra values are ignored and missing
        // ones leave old values. Example: 3 keys with 2 values updates the first two keys.
        for (int i = 0; i < _mapValues.Count && i < value.Count; i++)
        {
          var pair = _mapValues.ElementAt(i);
          _mapValues[pair.Key] = value.ElementAt(i);
        }
      }
    }

    /// <summary>
    /// ChartElements list of Strings cooresponds to the Chart URI.
    /// </summary>
    public List<string> ChartValues
    {
      get
      {
        return _chartValues.Values.ToList();
      }
      set
      {
        if (value == null)
          return;
        // Same positional rule as MapValues: no keys are added or removed.
        for (int i = 0; i < _chartValues.Count && i < value.Count; i++)
        {
          var pair = _chartValues.ElementAt(i);
          _chartValues[pair.Key] = value.ElementAt(i);
        }
      }
    }

    /// <summary>
    /// Dictionary of keys with map name as the value
    /// </summary>
    public Dictionary<string, string> MapValuesDictionary
    {
      // Exposes the live dictionary, so changes through it are seen by MapValues.
      get
      {
        return _mapValues;
      }
    }

    /// <summary>
    /// Dictionary of key with Chart uri strings corresponding to the chart name as the value
    /// </summary>
    public Dictionary<string, string> ChartValuesDictionary
    {
      get
      {
        return _chartValues;
      }
    }

    ///<summary>
    /// The set <see cref="MapMember"/> is associated with this Report Template Data Source.
    /// </summary>
    /// <remarks>Only one of <see cref="MapMember"/> or <see cref="DataConnection"/> may be set at a time.</remarks>
    public MapMember MapMember { get; internal set; } = null;

    ///<summary>
    /// The set <see cref="CIMDataConnection"/> is associated with this Report Template Data Source.
    /// </summary>
    /// <remarks>Only one of or <see cref="MapMember"/> or <see cref="DataConnection"/> may be set at a time.</remarks>
    public CIMDataConnection DataConnection { get; internal set; } = null;


    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the MapMember as the Report Template DataSource.
    /// <para>The first MapMember in the map that matches the path will be used to populate the DataSource object as the MapMember.</para>
    /// </summary>
    public void SetReportDataSource(MapMember mapMember)
    {
      ArcGISInterop.ThrowOnWrongThread();
      ArgumentNullException.ThrowIfNull(mapMember);
      // Defaults are filled from the new source before the check below, so an invalid source still
      // leaves its member set and its defaults applied.
      MapMember = mapMember;
      LoadFieldDescriptions();
      LoadDefaultFieldValues();
      LoadDefaultMapValues();
      LoadDefaultChartValues();
      // Cleared after loading, because LoadFieldDescriptions prefers MapMember anyway.
      DataConnection = null;
      // A source with no fields, or with an empty field list, is rejected after the assignment.
      if (_fieldDescs == null)
      {
        throw new ArgumentException("MapMember is not a valid report data source.", "MapMember");
      }
    }

    /// <summary>
    /// Sets the Datasource as a <see cref="DataConnection"/>.
    /// </summary>
    public void SetReportDataSource(CIMDataConnection dataConnection)
    {
      ArcGISInterop.ThrowOnWrongThread();
      ArgumentNullException.ThrowIfNull(dataConnection);
      // Set before loading so LoadFieldDescriptions reads from it. Map and chart defaults are not
      // refreshed for a connection.
      DataConnection = dataConnection;
      // Must be cleared before loading; a still-set MapMember would win inside
      // LoadFieldDescriptions.
      MapMember = null;
      LoadFieldDescriptions();
      LoadDefaultFieldValues();
      if (_fieldDescs == null)
      {
        throw new ArgumentException("DataConnection is not a valid report data source", "DataConnection");
      }
    }

    /// <summary>
    /// Definition query to filter the results from the underlying data source.
    /// </summary>
    public string DefinitionQuery { get; set; } = null;

    /// <summary>
    /// For related child datasources, the name of the related datasource using ReportDataSetInfo.
    /// </summary>
    public string RelateName { get; set; } = null;

    /// <summary>
    /// Drilldown information consisting of a TemplateTokenField item and the token string. The field has a name property in the .FieldName property to set field names in drilldown token builder.
    /// </summary>
    /// <remarks>Any token item's FieldName can be set from in the TokenInfo.FieldName property. The FieldName property must be a valid field name in the Datasource for the report to work properly. 
    /// Utilize the MapMember/DataConnection's ReportDataSource.FieldDescriptions or CIMDataConnection's GetFieldDescription() methods to get a list of valid FieldDescriptions for the data source.</remarks>
    public TemplateTokenFieldInfoValues TokenInfoValues
    {
      get
      {
        // Rebuilt on each read from the four token lists. Explicit and draw-order tokens are not
        // part of validation.
        List<TemplateTokenFieldInfo> keyValues = new List<TemplateTokenFieldInfo>();
        keyValues.AddRange(GroupFields);
        keyValues.AddRange(Fields);
        keyValues.AddRange(StatFields);
        keyValues.AddRange(FieldNames);

        List<TemplateTokenFieldInfo> keyValues1 = keyValues;
        _tokenFieldInfos._listOfFieldInfos = keyValues1;
        return _tokenFieldInfos;
      }
    }

    /// <summary>
    /// Indicates if this is data source is a related data source item.
    /// </summary>
    public bool IsRelateDataSource
    {
      get
      {
        return !String.IsNullOrEmpty(ParentSectionName);
      }
    }

    /// <summary>
    /// If <see cref="IsRelateDataSource"/> is true, this value indicates the element name of the report data source item that is the relate data source parent.
    /// </summary>
    public string RelateDataSourceParentElementName
    {
      get
      {
        return ParentSectionName;
      }
    }

    #endregion

    #region Internal Methods

    internal void LoadFieldDescriptions()
    {
      _fieldDescs = null;
      if (MapMember != null)
      {
        // MapMember takes precedence when both are set.
        _fieldDescs = FieldUtilities.GetFieldDescriptions(MapMember, true, RendererTarget.Undefined);
      }
      else if (DataConnection != null)
      {
        _fieldDescs = FieldUtilities.GetFieldDescriptions(DataConnection);
      }

      // An empty field array is stored as null, so there is one "no fields" state for Validate and
      // the setters.
      if (_fieldDescs != null && _fieldDescs.Length == 0)
      {
        _fieldDescs = null;
      }
    }

    internal bool Validate()
    {
      // At this point, either a MapMember or DataConnection must be defined
      // Both MapMember and DataConnection should not exist at the same time.
      if (MapMember is null && DataConnection is null)
        return false;
      // Also covers a source that was set but has no fields.
      if (_fieldDescs is null)// MapMember or DataConnection must be defined.
        return false;

      if (!TokenInfoValues.Validate(_fieldDescs))
      {
        return false;
      }
      return true;
    }

    internal void LoadDefaultFieldValues()
    {
      if (_fieldDescs is null || _fieldDescs.Length == 0)
        return;

      //Set the first group field first if it exists
      bool groupExists = false;
      // Draw-order tokens take fields in order: 0, 1, 2...
      int index = 0;

      foreach (TemplateTokenFieldInfo drawOrderTokenInfo in DrawOrderElements)
      {
        if (index < _fieldDescs.Length)
        {
          drawOrderTokenInfo.FieldName = _fieldDescs[index++].Name;
          if (drawOrderTokenInfo.TokenString.Contains("[group"))
          {
            groupExists = true;
          }
        }
      }

      // When a group token took field 0, draw-order names start at field 1. Example: fields A,B,C
      // with a group token: the group gets A and the names get B,C.
      index = groupExists ? 1 : 0;

      foreach (TemplateTokenFieldInfo drawOrderTokenFieldName in DrawOrderFieldNames)
      {
        if (index < _fieldDescs.Length)
        {
          drawOrderTokenFieldName.FieldName = _fieldDescs[index++].Name;
        }
      }

      List<FieldDescription> textFieldDescs = new List<FieldDescription>();
      List<FieldDescription> numericFieldDescs = new List<FieldDescription>();
      List<FieldDescription> dateFieldDescs = new List<FieldDescription>();

      // One field can fall into several lists if its type matches more than one category.
      foreach (FieldDescription fd in _fieldDescs)
      {
        if (fd.Type.IsTextField())
        {
          textFieldDescs.Add(fd);
        }
        if (fd.Type.IsNumericField())
        {
          numericFieldDescs.Add(fd);
        }
        if (fd.Type.IsAnyDateField())
        {
          dateFieldDescs.Add(fd);
        }
      }

      List<TemplateTokenFieldInfo> keyValues = new List<TemplateTokenFieldInfo>();

      keyValues.AddRange(GroupFields);
      keyValues.AddRange(Fields);
      keyValues.AddRange(StatFields);
      keyValues.AddRange(FieldNames);

      foreach (TemplateTokenFieldInfo kvp in keyValues)
      {
        // -1 means the last field of the category. An index past the end leaves FieldName
        // unchanged.
        bool useLast = kvp.FieldIndex == -1;

        if (kvp.FieldCategory == TemplateFieldCategory.Any)
        {
          // The -9999 default passes this bound check and would index out of range; parsed tokens
          // are expected to carry -1 or a real index.
          if (kvp.FieldIndex < _fieldDescs.Length)
          {
            kvp.FieldName = (useLast) ? _fieldDescs[_fieldDescs.Length - 1].Name : _fieldDescs[kvp.FieldIndex].Name;
          }
        }
        else if (kvp.FieldCategory == TemplateFieldCategory.Text)
        {
          if (kvp.FieldIndex < textFieldDescs.Count)
          {
            kvp.FieldName = (useLast) ? textFieldDescs[textFieldDescs.Count - 1].Name : textFieldDescs[(int)kvp.FieldIndex].Name;
          }
        }
        else if (kvp.FieldCategory == TemplateFieldCategory.Numeric)
        {
          if (kvp.FieldIndex < numericFieldDescs.Count)
          {
            kvp.FieldName = (useLast) ? numericFieldDescs[numericFieldDescs.Count - 1].Name : numericFieldDescs[(int)kvp.FieldIndex].Name;
          }
        }
        else if (kvp.FieldCategory == TemplateFieldCategory.Date)
        {
          if (kvp.FieldIndex < dateFieldDescs.Count)
          {
            kvp.FieldName = (useLast) ? dateFieldDescs[dateFieldDescs.Count - 1].Name : dateFieldDescs[(int)kvp.FieldIndex].Name;
          }
        }
      }

      foreach (TemplateTokenFieldInfo fieldItem in ExplicitFields)
      {
        // Explicit tokens keep their name only if a field with exactly that name (case-sensitive)
        // exists.
        FieldDescription field = _fieldDescs.FirstOrDefault(f => f.Name == fieldItem.TokenString);
        if (field != null)
          fieldItem.FieldName = field.Name;
      }
    }

    internal void LoadDefaultMapValues()
    {
      if (MapElements.Count == 0)
        return;
      // Needs a map-backed member; connections and members without a map keep their existing map
      // values.
      if (string.IsNullOrEmpty(MapMember?.Map?.URI))
        return;

      List<string> defaultmaps = new List<string>();

      //Alwys default to current map
      foreach (MapElementInfo mapElement in MapElements)
      {
        // Every map element defaults to the member's own map.
        defaultmaps.Add(MapMember.Map.URI);
      }

      MapValues = defaultmaps;
    }

    internal void LoadDefaultChartValues()
    {
      if (ChartElements.Count == 0)// No chart found
        return;
      // Unbound or chart-less members leave chart values unchanged.
      if (MapMember is null || ((IInternalMapMember)MapMember)?.HasCharts == false)
        return;

      List<string> defaultCharts = new List<string>();

      CIMChart[] charts = null;

      if (MapMember is Layer)
      {
        charts = ChartFrame.GetCIMCharts(MapMember as Layer);
      }
      else if (MapMember is StandaloneTable)
      {
        charts = ChartFrame.GetCIMCharts(MapMember as StandaloneTable);
      }

      if (charts != null && charts.Length >= 1)
      {
        foreach (string chartElement in ChartElements)
        {
          // Every chart element defaults to the first chart on the member.
          defaultCharts.Add(charts[0].Name);
        }
      }
      // An empty list leaves existing values unchanged, because the setter only overwrites by
      // position.
      ChartValues = defaultCharts;
    }
    #endregion

  }


  /// <summary>
  /// Encapsulation of information for a template token that references a field.
  /// </summary>
  /// <remarks>Instances of this class will be returned but cannot be created outside this assembly. Any information necessary
  /// for an end user to use this class will be provided</remarks>
  public class TemplateTokenFieldInfo
  {
    /// <summary>
    /// The element name for this token field info.
    /// </summary>
    public string ElementName { get; internal set; } = null;

    /// <summary>
    /// The full token text.
    /// </summary>
    public string TokenString { get; internal set; } = null;

    /// <summary>
    /// For 'rac' tokens, this refers to the index within the percentage array.
    /// For [group] tokens, this refers to the group being referenced (-1 = last). last index determines the name of the related datasource.
    /// For [fieldname] tokens, this refers to the field being referenced (-1 = last)
    /// </summary>
    public long FieldIndex { get; internal set; } = -9999;

    /// <summary>
    /// The token category.
    /// </summary>
    internal string TokenCategory { get; set; } = null;

    /// <summary>
    /// The field category describes the field type of the template token (ie text, numeric or date).
    /// </summary>
    /// <remarks>This category is used by the report generation client to categorize available items.</remarks>
    public TemplateFieldCategory FieldCategory { get; internal set; } = TemplateFieldCategory.Any;

    internal TemplateTokenFieldInfo()
    {
      ElementName = null;
      TokenString = null;
      // -9999 marks an index that was never set.
      FieldIndex = -9999;
      TokenCategory = null;
      FieldCategory = TemplateFieldCategory.Any;
    }

    /// <summary>
    /// Set the field description index into the fieldname.
    /// </summary>
    public string FieldName { get; set; } = null;

    internal bool Validate(FieldDescription[] fieldDescs)
    {
      // An unset FieldName counts as valid, so untouched tokens don't block a report.
      if (String.IsNullOrEmpty(FieldName))// FieldName has no value, if empty, then it is skipped as valid.
        return true;
      // A null TokenString throws here, before the empty check below.
      if (TokenString.Contains("field-name"))
        return true;
      if (String.IsNullOrEmpty(TokenString))
        return false;

      // Check for alias first in case a field name and alias have the same name field names can never have an empty space, but aliases can.
      FieldDescription field = fieldDescs.FirstOrDefault(b => string.Equals(b.Alias, FieldName, StringComparison.OrdinalIgnoreCase));
      if (field is null)
        field = fieldDescs.FirstOrDefault(c => String.Equals(c.Name, FieldName, StringComparison.OrdinalIgnoreCase));

      
      if (field is null)
        return false;

      return true;
    }
  }

  /// <summary>
  /// The Field name values key'val collection for the [rac], [group], [fieldname], and [field]
  /// </summary>
  public class TemplateTokenFieldInfoValues
  {
    internal List<TemplateTokenFieldInfo> _listOfFieldInfos;

    /// <summary>
    /// The template token field infos
    /// </summary>
    public IReadOnlyList<TemplateTokenFieldInfo> TemplateFieldInfos
    {
      get
      {
        // Null until TokenInfoValues has been read once.
        return _listOfFieldInfos;
      }
    }

    /// <summary>
    /// Gets or sets the field name of a field information based on the token name.
    /// </summary>
    public object this[string tokenString]
    {
      get
      {
        List<TemplateTokenFieldInfo> infos = GetTemplateTokenFieldInfoValue(tokenString);
        if (infos == null || infos.Count == 0)
        {
          throw new ArgumentException("Token name does not exist.");
        }
        return infos;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException("tokenString");

        string val = value as string;
        if (val != null)
        {
          SetTemplateTokenFieldInfoValueFieldName(tokenString, val);
          return;
        }
        throw new InvalidCastException("The assigned value must be a string.");
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TemplateTokenFieldInfoValues()
    { }

    internal virtual bool Validate(FieldDescription[] fieldDescs)
    {
      foreach (TemplateTokenFieldInfo item in _listOfFieldInfos)
      {
        if (!item.Validate(fieldDescs))
        {
          return false;
        }
      }
      return true;
    }

    private List<TemplateTokenFieldInfo> GetTemplateTokenFieldInfoValue(string key)
    {
      // Substring match, case-sensitive: "[field" also matches "[fieldname...]" tokens, so one key
      // can set several tokens at once.
      return _listOfFieldInfos.FindAll(tfi => tfi.TokenString.Contains(key));
    }

    private void SetTemplateTokenFieldInfoValueFieldName(string key, string fieldName)
    {
      List<TemplateTokenFieldInfo> infos = GetTemplateTokenFieldInfoValue(key);

      if (infos == null || infos.Count == 0)
      {
        throw new ArgumentException("Token name does not exist.");
      }

      // Every matching token gets the same field name.
      foreach (var info in infos)
        info.FieldName = fieldName;
    }
  }
}
