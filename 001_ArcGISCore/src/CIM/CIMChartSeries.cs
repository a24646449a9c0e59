/*
 * Holds the settings that every chart series kind shares: data fields, grouping and ordering,
 * filter, axis assignment, labels, visibility and locations. It moves these settings between
 * memory and three persisted forms. Each property setter stores the value and then raises a change
 * notification keyed by the XML element name. XML is read element by element through name
 * matching, after the base class has had the first chance at each element, and is written in a
 * fixed sequence after the base. JSON uses camel-case keys, and the binary form writes and reads
 * fields by position, so the two binary methods must stay in lockstep with each other and with the
 * base class.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  #region CIMChartSeries
  /// <summary>
  /// Base class for chart visualizations.
  /// </summary>
  public abstract class CIMChartSeries : CIMObject
  {
      #region Constants
      /// <summary>
      /// Each constant serves twice: as the XML element name and as the name the matching setter
      /// passes to RaisePropertyChanged. Renaming one therefore changes both the tag written to XML
      /// and the name that change listeners receive.
      /// </summary>
      private const string _xml_element_Name = "Name";
      private const string _xml_element_UniqueName = "UniqueName";
      private const string _xml_element_Fields = "Fields";
      private const string _xml_element_OrderFields = "OrderFields";
      private const string _xml_element_GroupFields = "GroupFields";
      private const string _xml_element_WhereClause = "WhereClause";
      private const string _xml_element_ShowLabels = "ShowLabels";
      private const string _xml_element_HorizontalAxis = "HorizontalAxis";
      private const string _xml_element_VerticalAxis = "VerticalAxis";
      private const string _xml_element_ColorType = "ColorType";
      private const string _xml_element_FieldAggregation = "FieldAggregation";
      private const string _xml_element_OrderFieldsSortTypes = "OrderFieldsSortTypes";
      private const string _xml_element_Visible = "Visible";
      private const string _xml_element_DataLabelText = "DataLabelText";
      private const string _xml_element_MultiSeries = "MultiSeries";
      private const string _xml_element_Locations = "Locations";
      private const string _xml_element_FieldExpressions = "FieldExpressions";

      #endregion

      #region Members
      /// <summary>
      /// Every serializer reads and writes these backing fields directly rather than going through
      /// the properties. Deserialization therefore raises no change notifications.
      /// </summary>
      private string _name;
      private string _uniqueName;
      private string[] _fields;
      private string[] _orderFields;
      private string[] _groupFields;
      private string _whereClause;
      /// <summary>
      /// The initial values false, 0, 1, true and false for ShowLabels, HorizontalAxis,
      /// VerticalAxis, Visible and MultiSeries reappear as the default arguments in the JSON
      /// Serialize calls, so keep both places in agreement when editing either.
      /// </summary>
      private bool _showLabels = false;
      private int _horizontalAxis = 0;
      private int _verticalAxis = 1;
      /// <summary>
      /// With no initializer this starts as the ChartColorType member whose value is 0. The binary
      /// form stores it as that integer and JSON stores it as the member name.
      /// </summary>
      private ChartColorType _colorType;
      private string[] _fieldAggregation;
      private int[] _orderFieldsSortTypes;
      private bool _visible = true;
      private CIMChartTextProperties _dataLabelText;
      private bool _multiSeries = false;
      private CIMChartLocationDefinition[] _locations;
      private CIMExpressionInfo[] _fieldExpressions;
      #endregion

      #region Properties
      /// <summary>
      /// User defined name for the series used by the legend.  For a series using an
      /// expression, this will be the formatted expression with aggregation functions removed.
      /// </summary>
      /// <value>The name.</value>
      public string Name
      {
          get { return _name; }
          set
          {
            // The value is stored before the notification is raised, so a handler that reads Name
            // sees the new value.
            _name = value;
            RaisePropertyChanged(_xml_element_Name);
          }
      }
      /// <summary>
      /// Uniquely identifies the series. A GUID.
      /// </summary>
      /// <value>The unique name.</value>
      public string UniqueName
      {
          get { return _uniqueName; }
          set
          {
            _uniqueName = value;
            RaisePropertyChanged(_xml_element_UniqueName);
          }
      }
      /// <summary>
      /// Fields used in the series - for value lists (the field underneath the expression, if an expression is used).
      /// </summary>
      /// <value>The fields.</value>
      public string[] Fields
      {
          get { return _fields; }
          set
          {
            // The array is kept by reference, not copied. Changing its elements later alters the
            // series without raising a notification, so assign a new array when listeners must
            // hear of a change; the same holds for every array-typed property here.
            _fields = value;
            RaisePropertyChanged(_xml_element_Fields);
          }
      }
      /// <summary>
      /// Ordering fields, for example when a time series chart is used.
      /// </summary>
      /// <value>The order fields.</value>
      public string[] OrderFields
      {
          get { return _orderFields; }
          set
          {
            _orderFields = value;
            RaisePropertyChanged(_xml_element_OrderFields);
          }
      }
      /// <summary>
      /// Fields used to group the series when a pie chart is used.
      /// </summary>
      /// <value>The group fields.</value>
      public string[] GroupFields
      {
          get { return _groupFields; }
          set
          {
            _groupFields = value;
            RaisePropertyChanged(_xml_element_GroupFields);
          }
      }
      /// <summary>
      /// Where clause applied only to the series.
      /// </summary>
      /// <value>The where clause.</value>
      public string WhereClause
      {
          get { return _whereClause; }
          set
          {
            _whereClause = value;
            RaisePropertyChanged(_xml_element_WhereClause);
          }
      }
      /// <summary>
      /// Indicates whether series labels should be shown.
      /// </summary>
      /// <value><c>true</c> if [show labels]; otherwise, <c>false</c>.</value>
      public bool ShowLabels
      {
          get { return _showLabels; }
          set
          {
            _showLabels = value;
            RaisePropertyChanged(_xml_element_ShowLabels);
          }
      }
      /// <summary>
      /// 0 bottom/left, 1 top/right - Used for top/bottom bars, left/right columns, and bi-axial line charts.
      /// </summary>
      /// <value>The horizontal axis.</value>
      public int HorizontalAxis
      {
          get { return _horizontalAxis; }
          set
          {
            _horizontalAxis = value;
            RaisePropertyChanged(_xml_element_HorizontalAxis);
          }
      }
      /// <summary>
      /// 0 bottom/left, 1 top/right - Used for top/bottom bars, left/right columns, and bi-axial line charts.
      /// </summary>
      /// <value>The vertical axis.</value>
      public int VerticalAxis
      {
          get { return _verticalAxis; }
          set
          {
            _verticalAxis = value;
            RaisePropertyChanged(_xml_element_VerticalAxis);
          }
      }
      /// <summary>
      /// Series color type.
      /// </summary>
      /// <value>The type of the color.</value>
      public ChartColorType ColorType
      {
          get { return _colorType; }
          set
          {
            _colorType = value;
            RaisePropertyChanged(_xml_element_ColorType);
          }
      }
      /// <summary>
      /// Field aggregation - SQL like functions, for "Group by" queries and pie charts.
      /// </summary>
      /// <value>The field aggregation.</value>
      public string[] FieldAggregation
      {
          get { return _fieldAggregation; }
          set
          {
            _fieldAggregation = value;
            RaisePropertyChanged(_xml_element_FieldAggregation);
          }
      }
      /// <summary>
      /// Ordering fields, for use with pie charts where field(fields) are grouped via 'GroupFields" property.
      /// </summary>
      /// <value>The order fields sort types.</value>
      public int[] OrderFieldsSortTypes
      {
          get { return _orderFieldsSortTypes; }
          set
          {
            _orderFieldsSortTypes = value;
            RaisePropertyChanged(_xml_element_OrderFieldsSortTypes);
          }
      }
      /// <summary>
      /// Indicates whether the chart series should be visible.
      /// </summary>
      /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
      public bool Visible
      {
          get { return _visible; }
          set
          {
            _visible = value;
            RaisePropertyChanged(_xml_element_Visible);
          }
      }
      /// <summary>
      /// Chart data label text.
      /// </summary>
      /// <value>The data label text.</value>
      public CIMChartTextProperties DataLabelText
      {
          get { return _dataLabelText; }
          set
          {
            _dataLabelText = value;
            RaisePropertyChanged(_xml_element_DataLabelText);
          }
      }
      /// <summary>
      /// Indicates whether the series has multiple fields.
      /// </summary>
      /// <value><c>true</c> if multi series; otherwise, <c>false</c>.</value>
      public bool MultiSeries
      {
          get { return _multiSeries; }
          set
          {
            _multiSeries = value;
            RaisePropertyChanged(_xml_element_MultiSeries);
          }
      }
      /// <summary>
      /// Locations used in spectral profile charts.
      /// </summary>
      /// <value>The locations.</value>
      public CIMChartLocationDefinition[] Locations
      {
          get { return _locations; }
          set
          {
            _locations = value;
            RaisePropertyChanged(_xml_element_Locations);
          }
      }
      /// <summary>
      /// Expression used to bin values.
      /// </summary>
      /// <value>The field expressions.</value>
      public CIMExpressionInfo[] FieldExpressions
      {
          get { return _fieldExpressions; }
          set
          {
            _fieldExpressions = value;
            RaisePropertyChanged(_xml_element_FieldExpressions);
          }
      }
      #endregion

    #region Overrides
/// <summary>
/// Reads the XML element.
/// </summary>
/// <param name="reader">The reader.</param>
/// <returns><c>true</c> if a matching element was read from xml; otherwise, <c>false</c>.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class is offered the element first, and this class's names are tested only when
      // the base declines. A true return tells the caller the element has been consumed.
      if (base.ReadXmlElement(reader))
        return true;
      // Matching is an exact, case-sensitive string comparison on the current element name. Each
      // branch returns at once and the names are distinct, so the order of these tests never
      // changes which field is set, and elements may arrive in any order.
      if (reader.Name == _xml_element_Name)
        {
            _name = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_UniqueName)
        {
            _uniqueName = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_Fields)
        {
            // The array read here is assigned to the field wholesale, replacing any previous array
            // rather than appending to it.
            _fields = reader.ReadCIMSimpleArrayElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_OrderFields)
        {
            _orderFields = reader.ReadCIMSimpleArrayElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_GroupFields)
        {
            _groupFields = reader.ReadCIMSimpleArrayElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_WhereClause)
        {
            _whereClause = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_ShowLabels)
        {
            _showLabels = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_HorizontalAxis)
        {
            _horizontalAxis = reader.ReadBasicElement<int>();
            return true;
        }
        if (reader.Name == _xml_element_VerticalAxis)
        {
            _verticalAxis = reader.ReadBasicElement<int>();
            return true;
        }
        if (reader.Name == _xml_element_ColorType)
        {
          // The color type is parsed as the ChartColorType enum by the same basic-element reader
          // used for the string, bool and int fields.
          _colorType = reader.ReadBasicElement<ChartColorType>();
            return true;
        }
        if (reader.Name == _xml_element_FieldAggregation)
        {
            _fieldAggregation = reader.ReadCIMSimpleArrayElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_OrderFieldsSortTypes)
        {
            _orderFieldsSortTypes = reader.ReadCIMSimpleArrayElement<int>();
            return true;
        }
        if (reader.Name == _xml_element_Visible)
        {
            _visible = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_DataLabelText)
        {
            // The nested text properties object uses the single CIM element reader, while
            // Locations and FieldExpressions below use the array form for arrays of CIM objects.
            _dataLabelText = reader.ReadCIMElement<CIMChartTextProperties>();
            return true;
        }
        if (reader.Name == _xml_element_MultiSeries)
        {
            _multiSeries = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_Locations)
        {
            _locations = reader.ReadCIMArrayElement<CIMChartLocationDefinition>();
            return true;
        }
        if (reader.Name == _xml_element_FieldExpressions)
        {
            _fieldExpressions = reader.ReadCIMArrayElement<CIMExpressionInfo>();
            return true;
        }
      // Returning false leaves the element for the caller to handle when neither this class nor
      // its base recognises its name.
      return false;
    }

/// <summary>
/// Writes the elements.
/// </summary>
/// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's, and the calls below fix the output order.
      // Reading matches by name, so reordering these calls changes the document layout but not
      // what can be read back.
      base.WriteXmlElements(writer);
                writer.WriteElement(_xml_element_Name, _name);
                writer.WriteElement(_xml_element_UniqueName, _uniqueName);
                // Array fields go through WriteArrayElement, while scalars and nested objects go
                // through WriteElement. Keep each field's write call in step with its read branch
                // above, using the same constant.
                writer.WriteArrayElement(_xml_element_Fields, _fields);
                writer.WriteArrayElement(_xml_element_OrderFields, _orderFields);
                writer.WriteArrayElement(_xml_element_GroupFields, _groupFields);
                writer.WriteElement(_xml_element_WhereClause, _whereClause);
                writer.WriteElement(_xml_element_ShowLabels, _showLabels);
                writer.WriteElement(_xml_element_HorizontalAxis, _horizontalAxis);
                writer.WriteElement(_xml_element_VerticalAxis, _verticalAxis);
                writer.WriteElement(_xml_element_ColorType, _colorType);
                writer.WriteArrayElement(_xml_element_FieldAggregation, _fieldAggregation);
                writer.WriteArrayElement(_xml_element_OrderFieldsSortTypes, _orderFieldsSortTypes);
                writer.WriteElement(_xml_element_Visible, _visible);
                writer.WriteElement(_xml_element_DataLabelText, _dataLabelText);
                writer.WriteElement(_xml_element_MultiSeries, _multiSeries);
                writer.WriteArrayElement(_xml_element_Locations, _locations);
                writer.WriteArrayElement(_xml_element_FieldExpressions, _fieldExpressions);
    }
            #region JSON
            #region Json Constants
            /// <summary>
            /// JSON keys are camel-case forms of the XML element names but are separate constants,
            /// so a JSON key can change without touching the XML tag or the change-notification
            /// name.
            /// </summary>
            private const string _json_property_name = "name";
            private const string _json_property_uniqueName = "uniqueName";
            private const string _json_property_fields = "fields";
            private const string _json_property_orderFields = "orderFields";
            private const string _json_property_groupFields = "groupFields";
            private const string _json_property_whereClause = "whereClause";
            private const string _json_property_showLabels = "showLabels";
            private const string _json_property_horizontalAxis = "horizontalAxis";
            private const string _json_property_verticalAxis = "verticalAxis";
            private const string _json_property_colorType = "colorType";
            private const string _json_property_fieldAggregation = "fieldAggregation";
            private const string _json_property_orderFieldsSortTypes = "orderFieldsSortTypes";
            private const string _json_property_visible = "visible";
            private const string _json_property_dataLabelText = "dataLabelText";
            private const string _json_property_multiSeries = "multiSeries";
            private const string _json_property_locations = "locations";
            private const string _json_property_fieldExpressions = "fieldExpressions";
            #endregion
            #region Json Overrides
            /// <summary>
            /// Serializes the specified j object.
            /// </summary>
            /// <param name="jObject">The j object.</param>
            /// <param name="settings">The settings.</param>
            internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
            {
                // Base properties are added first, then this class's properties in the same order
                // as the fields are declared.
                base.Serialize(jObject, settings);
                jObject.AddValueProperty(_json_property_name, _name, true);
                jObject.AddValueProperty(_json_property_uniqueName, _uniqueName, true);
                jObject.AddSimpleArrayProperty(_json_property_fields, _fields);
                jObject.AddSimpleArrayProperty(_json_property_orderFields, _orderFields);
                jObject.AddSimpleArrayProperty(_json_property_groupFields, _groupFields);
                jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
                jObject.AddValueProperty(_json_property_showLabels, _showLabels, false, settings);
                jObject.AddValueProperty(_json_property_horizontalAxis, _horizontalAxis, 0, settings);
                jObject.AddValueProperty(_json_property_verticalAxis, _verticalAxis, 1, settings);
                // Unlike the other properties, the color type is assigned straight into the object
                // as its enum member name, so this key is set on every call. A value with no named
                // member would be written as its numeric text, which is how Enum.ToString behaves.
                jObject[_json_property_colorType] = _colorType.ToString();
                jObject.AddSimpleArrayProperty(_json_property_fieldAggregation, _fieldAggregation);
                jObject.AddSimpleArrayProperty(_json_property_orderFieldsSortTypes, _orderFieldsSortTypes);
                jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
                jObject.AddCIMObjectProperty(_json_property_dataLabelText, _dataLabelText, settings);
                jObject.AddValueProperty(_json_property_multiSeries, _multiSeries, false, settings);
                jObject.AddCIMObjectArrayProperty(_json_property_locations, _locations, settings);
                jObject.AddCIMObjectArrayProperty(_json_property_fieldExpressions, _fieldExpressions, settings);
            }

            internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
            {
                // Base members are restored first. Each TrySet call writes through a ref to the
                // backing field, so no setter runs and no change notification is raised.
                base.Deserialize(jObject, settings);
                jObject.TrySetSimpleMember(_json_property_name, ref _name);
                jObject.TrySetSimpleMember(_json_property_uniqueName, ref _uniqueName);
                jObject.TrySetSimpleArrayMember(_json_property_fields, ref _fields);
                jObject.TrySetSimpleArrayMember(_json_property_orderFields, ref _orderFields);
                jObject.TrySetSimpleArrayMember(_json_property_groupFields, ref _groupFields);
                jObject.TrySetSimpleMember(_json_property_whereClause, ref _whereClause);
                jObject.TrySetSimpleMember(_json_property_showLabels, ref _showLabels);
                jObject.TrySetSimpleMember(_json_property_horizontalAxis, ref _horizontalAxis);
                jObject.TrySetSimpleMember(_json_property_verticalAxis, ref _verticalAxis);
                // colorType is read through the enum-specific helper, matching the member-name
                // string written by Serialize. Of these calls, only the object-valued members
                // below are handed the settings.
                jObject.TrySetEnumMember(_json_property_colorType, ref _colorType);
                jObject.TrySetSimpleArrayMember(_json_property_fieldAggregation, ref _fieldAggregation);
                jObject.TrySetSimpleArrayMember(_json_property_orderFieldsSortTypes, ref _orderFieldsSortTypes);
                jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
                jObject.TrySetCIMObjectMember<CIMChartTextProperties>(_json_property_dataLabelText, ref _dataLabelText, settings);
                jObject.TrySetSimpleMember(_json_property_multiSeries, ref _multiSeries);
                jObject.TrySetCIMObjectArrayMember(_json_property_locations, ref _locations, settings);
                jObject.TrySetCIMObjectArrayMember(_json_property_fieldExpressions, ref _fieldExpressions, settings);
            }
            #endregion
            #endregion
    #region Binary
    internal override void Deserialize(BinaryReader reader)
    {
            // The binary layout is positional, with no names or tags: base data first, then these
            // fields in exactly the order Serialize writes them. Inserting, removing or reordering
            // a read here without the same change in Serialize shifts every later value.
            base.Deserialize(reader);
            // Strings are read with a character-count length prefix, the same size type that
            // Serialize uses when writing them.
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _uniqueName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _fields = BinaryUtil.ReadStringArray(reader);
            _orderFields = BinaryUtil.ReadStringArray(reader);
            _groupFields = BinaryUtil.ReadStringArray(reader);
            _whereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _showLabels = BinaryUtil.ReadVariantBool(reader, true);
            _horizontalAxis = reader.ReadInt32();
            _verticalAxis = reader.ReadInt32();
            // The integer is cast to ChartColorType without a range check, so a number that has no
            // named member is kept as it is.
            _colorType = (ChartColorType)reader.ReadInt32();
            _fieldAggregation = BinaryUtil.ReadStringArray(reader);
            _orderFieldsSortTypes = BinaryUtil.ReadIntArray(reader);
            _visible = BinaryUtil.ReadVariantBool(reader, true);
            // The as cast yields null, rather than throwing, when the object read is not a
            // CIMChartTextProperties.
            _dataLabelText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
            _multiSeries = BinaryUtil.ReadVariantBool(reader, true);
            // Object arrays are filled through a ref parameter instead of a return value, so the
            // helper assigns the field itself.
            BinaryUtil.ReadCIMObjectArray(ref _locations, reader);
            BinaryUtil.ReadCIMObjectArray(ref _fieldExpressions, reader);
    }

    /// <summary>
    /// The writeCLSID flag is not passed on, and the base always receives false. A concrete series
    /// such as CIMChartSpectralProfileSeries writes its own CLSID before calling down to this
    /// method.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_uniqueName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteSimpleArray(_fields, writer);
            BinaryUtil.WriteSimpleArray(_orderFields, writer);
            BinaryUtil.WriteSimpleArray(_groupFields, writer);
            BinaryUtil.WriteString(_whereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_showLabels, writer);
            // The axis indices and the color type are written as raw 32-bit integers, four bytes
            // each, matching the ReadInt32 calls in Deserialize.
            writer.Write(_horizontalAxis);
      writer.Write(_verticalAxis);
      writer.Write((int)_colorType);
            BinaryUtil.WriteSimpleArray(_fieldAggregation, writer);
            BinaryUtil.WriteSimpleArray(_orderFieldsSortTypes, writer);
            BinaryUtil.WriteVariantBool(_visible, writer);
            // The nested object and the two object arrays are written through the CIM helpers, so
            // Deserialize can rebuild them with ReadCIMObject and ReadCIMObjectArray.
            BinaryUtil.WriteCIMObject(_dataLabelText, writer);
            BinaryUtil.WriteVariantBool(_multiSeries, writer);
            BinaryUtil.WriteCIMObjectArray(_locations, writer);
            BinaryUtil.WriteCIMObjectArray(_fieldExpressions, writer);
    }
    #endregion
      #endregion
  }
  #endregion
}
