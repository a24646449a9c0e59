/*
 * Holds the settings of a standalone table definition in private fields and exposes them through
 * properties that raise a change notification on every set. The same fields move to and from three
 * formats: XML elements, a Newtonsoft JSON JObject, and a binary stream. Each format's method
 * first delegates to the CIMDefinition base and then handles this class's fields. The XML and JSON
 * readers find each value by name, so the order of entries and missing entries do not matter to
 * them. The binary reader and writer walk the fields in one fixed sequence that must stay
 * identical in both. All readers assign fields directly, so loading raises no property-changed
 * notifications.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
    #region CIMStandaloneTable.cs

    /// <summary>
    /// The base CIMDefinition supplies RaisePropertyChanged, the overridable XML, JSON and binary
    /// hooks, and its own fields. Each override here hands those base fields to the base class
    /// before touching its own.
    /// </summary>
    public class CIMStandaloneTable : CIMDefinition
    {
        #region XML element name by property
        /// <summary>
        /// Each XML element name is the same text as the public property it belongs to, which is
        /// why the setters can pass these constants to RaisePropertyChanged as the property name.
        /// Renaming one changes both the XML tag and the notification name, and XML written with
        /// the old tag would no longer match in ReadXmlElement.
        /// </summary>
        private const string _xml_element_DefinitionExpression = "DefinitionExpression";
        private const string _xml_element_DefinitionExpressionName = "DefinitionExpressionName";
        private const string _xml_element_DefinitionFilterChoices = "DefinitionFilterChoices";
        private const string _xml_element_DisplayField = "DisplayField";
        private const string _xml_element_Editable = "Editable";
        private const string _xml_element_Relates = "Relates";
        private const string _xml_element_FieldDescriptions = "FieldDescriptions";
        private const string _xml_element_TimeFields = "TimeFields";
        private const string _xml_element_TimeDefinition = "TimeDefinition";
        private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";
        private const string _xml_element_TimeDimensionFields = "TimeDimensionFields";
        private const string _xml_element_RangeDefinitions = "RangeDefinitions";
        private const string _xml_element_ActiveRangeName = "ActiveRangeName";
        private const string _xml_element_SelectRelatedData = "SelectRelatedData";
        private const string _xml_element_BindVariables = "BindVariables";
        private const string _xml_element_SubtypeValue = "SubtypeValue";
        private const string _xml_element_UseSubtypeValue = "UseSubtypeValue";
        private const string _xml_element_DisplayExpressionInfo = "DisplayExpressionInfo";
        private const string _xml_element_SelectionSetURI = "SelectionSetURI";
        private const string _xml_element_FloorAwareTableProperties = "FloorAwareTableProperties";
        private const string _xml_element_RouteIDFieldName = "RouteIDFieldName";
        private const string _xml_element_DatabaseRelates = "DatabaseRelates";
        private const string _xml_element_FormInfo = "FormInfo";
        private const string _xml_element_DataConnection = "DataConnection";
        private const string _xml_element_Description = "Description";
        private const string _xml_element_AutoGenerateRowTemplates = "AutoGenerateRowTemplates";
        private const string _xml_element_RowTemplates = "RowTemplates";
        private const string _xml_element_ServiceTableID = "ServiceTableID";
        private const string _xml_element_ShowPopups = "ShowPopups";
        private const string _xml_element_PopupInfo = "PopupInfo";
        private const string _xml_element_Charts = "Charts";
        private const string _xml_element_PageDefinition = "PageDefinition";
        private const string _xml_element_CustomProperties = "CustomProperties";
        private const string _xml_element_WebMapTableID = "WebMapTableID";
        private const string _xml_element_Searchable = "Searchable";
        private const string _xml_element_UseVisibilityTimeExtent = "UseVisibilityTimeExtent";
        private const string _xml_element_VisibilityTimeExtent = "VisibilityTimeExtent";
        #endregion

        #region default member variables
        /// <summary>
        /// These fields are what every serializer reads and writes directly. Unless an initializer
        /// is given, each starts as null, false or 0 after construction, and the XML readers leave
        /// it at that value when the input has no entry for it.
        /// </summary>
        private string _definitionExpression;
        private string _definitionExpressionName;
        private CIMDefinitionFilter[] _definitionFilterChoices;
        private string _displayField;
        /// <summary>
        /// Starts true, so a new table is editable and XML input without an Editable element stays
        /// editable. The JSON writer passes the same true alongside this value.
        /// </summary>
        private bool _editable = true;
        private CIMRelateInfoBase[] _relates;
        private CIMFieldDescription[] _fieldDescriptions;
        private CIMTimeTableDefinition _timeFields;
        private CIMTimeDataDefinition _timeDefinition;
        private CIMTimeDisplayDefinition _timeDisplayDefinition;
        private CIMTimeDimensionDefinition _timeDimensionFields;
        private CIMRangeDefinition[] _rangeDefinitions;
        private string _activeRangeName;
        private bool _selectRelatedData;
        private CIMBindVariable[] _bindVariables;
        /// <summary>
        /// Stored on its own; nothing in this class checks it against _useSubtypeValue or clears it
        /// when that flag is false.
        /// </summary>
        private int _subtypeValue;
        private bool _useSubtypeValue;
        private CIMExpressionInfo _displayExpressionInfo;
        private string _selectionSetURI;
        private CIMFloorAwareTableProperties _floorAwareTableProperties;
        private string _routeIDFieldName;
        private CIMDatabaseRelateInfo[] _databaseRelates;
        private CIMFormInfo _formInfo;
        private CIMDataConnection _dataConnection;
        private string _description;
        private bool _autoGenerateRowTemplates;
        private CIMEditingTemplate[] _rowTemplates;
        /// <summary>
        /// Starts at -1 rather than 0, and the JSON writer passes -1 alongside it. If this
        /// initializer changes, that argument in Serialize should change with it.
        /// </summary>
        private int _serviceTableID = -1;
        /// <summary>
        /// Starts true like _editable, and the JSON writer likewise passes true next to it.
        /// </summary>
        private bool _showPopups = true;
        private CIMPopupInfo _popupInfo;
        private CIMChart[] _charts;
        private CIMPageDefinition _pageDefinition;
        private CIMStringMap[] _customProperties;
        private string _webMapTableID;
        private bool _searchable;
        /// <summary>
        /// This flag and the extent below are independent fields; setting one never creates, checks
        /// or clears the other.
        /// </summary>
        private bool _useVisibilityTimeExtent;
        private TimeExtent _visibilityTimeExtent;
        #endregion

        /// <summary>
        /// Construction relies only on the field initializers: Editable and ShowPopups are true,
        /// ServiceTableID is -1, and every other field is null, false or 0.
        /// </summary>
        public CIMStandaloneTable() { }

        #region public properties

        /// <summary>
        /// Each setter stores the value and then raises a notification named by the matching XML
        /// constant. It does this every time, even when the new value equals the old one. Readers
        /// below write the fields directly and bypass these setters.
        /// </summary>
        public string DefinitionExpression { get { return _definitionExpression; } set { _definitionExpression = value; RaisePropertyChanged(_xml_element_DefinitionExpression); } }

        /// <summary>
        /// The name is stored independently of DefinitionExpression; setting one does not change or
        /// check the other.
        /// </summary>
        public string DefinitionExpressionName { get { return _definitionExpressionName; } set { _definitionExpressionName = value; RaisePropertyChanged(_xml_element_DefinitionExpressionName); } }

        /// <summary>
        /// Array properties return and accept the stored array itself. Changing an element through
        /// the returned array alters this object with no notification; only assigning a new array
        /// raises one.
        /// </summary>
        public CIMDefinitionFilter[] DefinitionFilterChoices { get { return _definitionFilterChoices; } set { _definitionFilterChoices = value; RaisePropertyChanged(_xml_element_DefinitionFilterChoices); } }

        /// <summary>
        /// A plain string; nothing here checks that it names one of the entries in
        /// FieldDescriptions.
        /// </summary>
        public string DisplayField { get { return _displayField; } set { _displayField = value; RaisePropertyChanged(_xml_element_DisplayField); } }

        public bool Editable { get { return _editable; } set { _editable = value; RaisePropertyChanged(_xml_element_Editable); } }

        public CIMRelateInfoBase[] Relates { get { return _relates; } set { _relates = value; RaisePropertyChanged(_xml_element_Relates); } }

        public CIMFieldDescription[] FieldDescriptions { get { return _fieldDescriptions; } set { _fieldDescriptions = value; RaisePropertyChanged(_xml_element_FieldDescriptions); } }

        public CIMTimeTableDefinition TimeFields { get { return _timeFields; } set { _timeFields = value; RaisePropertyChanged(_xml_element_TimeFields); } }

        public CIMTimeDataDefinition TimeDefinition { get { return _timeDefinition; } set { _timeDefinition = value; RaisePropertyChanged(_xml_element_TimeDefinition); } }

        public CIMTimeDisplayDefinition TimeDisplayDefinition { get { return _timeDisplayDefinition; } set { _timeDisplayDefinition = value; RaisePropertyChanged(_xml_element_TimeDisplayDefinition); } }

        public CIMTimeDimensionDefinition TimeDimensionFields { get { return _timeDimensionFields; } set { _timeDimensionFields = value; RaisePropertyChanged(_xml_element_TimeDimensionFields); } }

        public CIMRangeDefinition[] RangeDefinitions { get { return _rangeDefinitions; } set { _rangeDefinitions = value; RaisePropertyChanged(_xml_element_RangeDefinitions); } }

        /// <summary>
        /// Kept as plain text; nothing here checks that it matches the name of any entry in
        /// RangeDefinitions.
        /// </summary>
        public string ActiveRangeName { get { return _activeRangeName; } set { _activeRangeName = value; RaisePropertyChanged(_xml_element_ActiveRangeName); } }

        public bool SelectRelatedData { get { return _selectRelatedData; } set { _selectRelatedData = value; RaisePropertyChanged(_xml_element_SelectRelatedData); } }

        public CIMBindVariable[] BindVariables { get { return _bindVariables; } set { _bindVariables = value; RaisePropertyChanged(_xml_element_BindVariables); } }

        public int SubtypeValue { get { return _subtypeValue; } set { _subtypeValue = value; RaisePropertyChanged(_xml_element_SubtypeValue); } }

        /// <summary>
        /// Raising a change for this flag raises none for SubtypeValue, and the two can be set in
        /// either order.
        /// </summary>
        public bool UseSubtypeValue { get { return _useSubtypeValue; } set { _useSubtypeValue = value; RaisePropertyChanged(_xml_element_UseSubtypeValue); } }

        public CIMExpressionInfo DisplayExpressionInfo { get { return _displayExpressionInfo; } set { _displayExpressionInfo = value; RaisePropertyChanged(_xml_element_DisplayExpressionInfo); } }

        public string SelectionSetURI { get { return _selectionSetURI; } set { _selectionSetURI = value; RaisePropertyChanged(_xml_element_SelectionSetURI); } }

        public CIMFloorAwareTableProperties FloorAwareTableProperties { get { return _floorAwareTableProperties; } set { _floorAwareTableProperties = value; RaisePropertyChanged(_xml_element_FloorAwareTableProperties); } }

        public string RouteIDFieldName { get { return _routeIDFieldName; } set { _routeIDFieldName = value; RaisePropertyChanged(_xml_element_RouteIDFieldName); } }

        public CIMDatabaseRelateInfo[] DatabaseRelates { get { return _databaseRelates; } set { _databaseRelates = value; RaisePropertyChanged(_xml_element_DatabaseRelates); } }

        public CIMFormInfo FormInfo { get { return _formInfo; } set { _formInfo = value; RaisePropertyChanged(_xml_element_FormInfo); } }

        public CIMDataConnection DataConnection { get { return _dataConnection; } set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); } }

        public string Description { get { return _description; } set { _description = value; RaisePropertyChanged(_xml_element_Description); } }

        /// <summary>
        /// Setting this flag neither adds nor clears anything in RowTemplates; both are serialized
        /// as they stand.
        /// </summary>
        public bool AutoGenerateRowTemplates { get { return _autoGenerateRowTemplates; } set { _autoGenerateRowTemplates = value; RaisePropertyChanged(_xml_element_AutoGenerateRowTemplates); } }

        public CIMEditingTemplate[] RowTemplates { get { return _rowTemplates; } set { _rowTemplates = value; RaisePropertyChanged(_xml_element_RowTemplates); } }

        /// <summary>
        /// Any int is accepted here, including the -1 the field starts with.
        /// </summary>
        public int ServiceTableID { get { return _serviceTableID; } set { _serviceTableID = value; RaisePropertyChanged(_xml_element_ServiceTableID); } }

        /// <summary>
        /// Independent of PopupInfo: turning popups off keeps any PopupInfo, and every writer below
        /// still writes it.
        /// </summary>
        public bool ShowPopups { get { return _showPopups; } set { _showPopups = value; RaisePropertyChanged(_xml_element_ShowPopups); } }

        public CIMPopupInfo PopupInfo { get { return _popupInfo; } set { _popupInfo = value; RaisePropertyChanged(_xml_element_PopupInfo); } }

        public CIMChart[] Charts { get { return _charts; } set { _charts = value; RaisePropertyChanged(_xml_element_Charts); } }

        public CIMPageDefinition PageDefinition { get { return _pageDefinition; } set { _pageDefinition = value; RaisePropertyChanged(_xml_element_PageDefinition); } }

        public CIMStringMap[] CustomProperties { get { return _customProperties; } set { _customProperties = value; RaisePropertyChanged(_xml_element_CustomProperties); } }

        public string WebMapTableID { get { return _webMapTableID; } set { _webMapTableID = value; RaisePropertyChanged(_xml_element_WebMapTableID); } }

        public bool Searchable { get { return _searchable; } set { _searchable = value; RaisePropertyChanged(_xml_element_Searchable); } }

        /// <summary>
        /// Setting this true does not create or check a VisibilityTimeExtent, which may still be
        /// null.
        /// </summary>
        public bool UseVisibilityTimeExtent { get { return _useVisibilityTimeExtent; } set { _useVisibilityTimeExtent = value; RaisePropertyChanged(_xml_element_UseVisibilityTimeExtent); } }

        /// <summary>
        /// Unlike the other object-valued properties, this one is read from XML through
        /// ReadExternalElement and a cast, as ReadXmlElement shows.
        /// </summary>
        public TimeExtent VisibilityTimeExtent { get { return _visibilityTimeExtent; } set { _visibilityTimeExtent = value; RaisePropertyChanged(_xml_element_VisibilityTimeExtent); } }

        #endregion

        #region XmlElement methods
        /// <summary>
        /// Handles one element at a time. The base class gets the first chance; after that, the
        /// element name is compared against this class's constants in turn. A match reads the
        /// element into its field and returns true. No match returns false, leaving the caller to
        /// deal with the element. The comparison is exact and case-sensitive, so an element named
        /// "editable" would not match "Editable".
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Because the base is asked first, a base element whose name equaled one of the names
            // below would be consumed by the base and never reach these checks.
            if (base.ReadXmlElement(reader))
              return true;

            // An element that appears twice overwrites the earlier value, and one that never
            // appears leaves its field at its initializer.
            if(reader.Name == _xml_element_DefinitionExpression)
            {
              _definitionExpression = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_DefinitionExpressionName)
            {
              _definitionExpressionName = reader.ReadBasicElement<string>();
              return true;
            }

            if(reader.Name == _xml_element_DefinitionFilterChoices)
            {
              // Arrays go through ReadCIMArrayElement, single CIM objects through ReadCIMElement,
              // and strings, bools and ints through ReadBasicElement with the field's type as
              // argument. A new field must use the reader that matches its declared type.
              _definitionFilterChoices = reader.ReadCIMArrayElement<CIMDefinitionFilter>();
              return true;
            }

            if(reader.Name == _xml_element_DisplayField)
            {
              _displayField = reader.ReadBasicElement<string>();
              return true;
            }

            if(reader.Name == _xml_element_Editable)
            {
              // A document without this element keeps _editable true from its initializer, not
              // false.
              _editable = reader.ReadBasicElement<bool>();
              return true;
            }

            if(reader.Name == _xml_element_Relates)
            {
              _relates = reader.ReadCIMArrayElement<CIMRelateInfoBase>();
              return true;
            }

            if(reader.Name == _xml_element_FieldDescriptions)
            {
              _fieldDescriptions = reader.ReadCIMArrayElement<CIMFieldDescription>();
              return true;
            }

            if(reader.Name == _xml_element_TimeFields)
            {
              // Absent time elements leave these fields null, since they have no initializer.
              _timeFields = reader.ReadCIMElement<CIMTimeTableDefinition>();
              return true;
            }

            if(reader.Name == _xml_element_TimeDefinition)
            {
              _timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
              return true;
            }

            if(reader.Name == _xml_element_TimeDisplayDefinition)
            {
              _timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
              return true;
            }

            if(reader.Name == _xml_element_TimeDimensionFields)
            {
              _timeDimensionFields = reader.ReadCIMElement<CIMTimeDimensionDefinition>();
              return true;
            }

            if(reader.Name == _xml_element_RangeDefinitions)
            {
              _rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
              return true;
            }

            if(reader.Name == _xml_element_ActiveRangeName)
            {
              _activeRangeName = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_SelectRelatedData)
            {
              _selectRelatedData = reader.ReadBasicElement<bool>();
              return true;
            }

            if(reader.Name == _xml_element_BindVariables)
            {
              _bindVariables = reader.ReadCIMArrayElement<CIMBindVariable>();
              return true;
            }

            if(reader.Name == _xml_element_SubtypeValue)
            {
              // Read as an int regardless of UseSubtypeValue; the two elements may come in either
              // order.
              _subtypeValue = reader.ReadBasicElement<int>();
              return true;
            }

            if(reader.Name == _xml_element_UseSubtypeValue)
            {
              _useSubtypeValue = reader.ReadBasicElement<bool>();
              return true;
            }

            if(reader.Name == _xml_element_DisplayExpressionInfo)
            {
              _displayExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
              return true;
            }

            if (reader.Name == _xml_element_SelectionSetURI)
            {
              _selectionSetURI = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_FloorAwareTableProperties)
            {
              _floorAwareTableProperties = reader.ReadCIMElement<CIMFloorAwareTableProperties>();
              return true;
            }

            if (reader.Name == _xml_element_RouteIDFieldName)
            {
              _routeIDFieldName = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_DatabaseRelates)
            {
              _databaseRelates = reader.ReadCIMArrayElement<CIMDatabaseRelateInfo>();
              return true;
            }

            if (reader.Name == _xml_element_FormInfo)
            {
              _formInfo = reader.ReadCIMElement<CIMFormInfo>();
              return true;
            }

            if (reader.Name == _xml_element_DataConnection)
            {
              _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
              return true;
            }

            if (reader.Name == _xml_element_Description)
            {
              _description = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_AutoGenerateRowTemplates)
            {
              _autoGenerateRowTemplates = reader.ReadBasicElement<bool>();
              return true;
            }

            if (reader.Name == _xml_element_RowTemplates)
            {
              _rowTemplates = reader.ReadCIMArrayElement<CIMEditingTemplate>();
              return true;
            }

            if (reader.Name == _xml_element_ServiceTableID)
            {
              // Likewise, a document lacking ServiceTableID keeps -1 rather than 0.
              _serviceTableID = reader.ReadBasicElement<int>();
              return true;
            }

            if (reader.Name == _xml_element_ShowPopups)
            {
              _showPopups = reader.ReadBasicElement<bool>();
              return true;
            }

            if (reader.Name == _xml_element_PopupInfo)
            {
              _popupInfo = reader.ReadCIMElement<CIMPopupInfo>();
              return true;
            }

            if (reader.Name == _xml_element_Charts)
            {
              _charts = reader.ReadCIMArrayElement<CIMChart>();
              return true;
            }

            if (reader.Name == _xml_element_PageDefinition)
            {
              _pageDefinition = reader.ReadCIMElement<CIMPageDefinition>();
              return true;
            }

            if (reader.Name == _xml_element_CustomProperties)
            {
              _customProperties = reader.ReadCIMArrayElement<CIMStringMap>();
              return true;
            }

            if (reader.Name == _xml_element_WebMapTableID)
            {
              _webMapTableID = reader.ReadBasicElement<string>();
              return true;
            }

            if (reader.Name == _xml_element_Searchable)
            {
              _searchable = reader.ReadBasicElement<bool>();
              return true;
            }

            if (reader.Name == _xml_element_UseVisibilityTimeExtent)
            {
              _useVisibilityTimeExtent = reader.ReadBasicElement<bool>();
              return true;
            }

            if (reader.Name == _xml_element_VisibilityTimeExtent)
            {
              // The result of ReadExternalElement is cast explicitly, so a value of another type
              // throws InvalidCastException here. The binary reader's 'as' would give null in that
              // case instead.
              _visibilityTimeExtent = (TimeExtent)reader.ReadExternalElement<TimeExtent>();
              return true;
            }

            // Reaching this point means neither the base nor any constant above matched the
            // element name.
            return false;
        }

        /// <summary>
        /// Writes the base class's elements first, then one element per field in declaration order,
        /// the same order ReadXmlElement tests them. ReadXmlElement matches by name, so it does not
        /// depend on this order, but the order keeps the output stable from run to run.
        /// </summary>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression, false);
            writer.WriteElement(_xml_element_DefinitionExpressionName, _definitionExpressionName, false);
            // Array fields use WriteArrayElement and all others use WriteElement; every call
            // passes the same false as its last argument.
            writer.WriteArrayElement(_xml_element_DefinitionFilterChoices, _definitionFilterChoices, false);
            writer.WriteElement(_xml_element_DisplayField, _displayField, false);
            writer.WriteElement(_xml_element_Editable, _editable, false);
            writer.WriteArrayElement(_xml_element_Relates, _relates, false);
            writer.WriteArrayElement(_xml_element_FieldDescriptions, _fieldDescriptions, false);
            writer.WriteElement(_xml_element_TimeFields, _timeFields, false);
            writer.WriteElement(_xml_element_TimeDefinition, _timeDefinition, false);
            writer.WriteElement(_xml_element_TimeDisplayDefinition, _timeDisplayDefinition, false);
            writer.WriteElement(_xml_element_TimeDimensionFields, _timeDimensionFields, false);
            writer.WriteArrayElement(_xml_element_RangeDefinitions, _rangeDefinitions, false);
            writer.WriteElement(_xml_element_ActiveRangeName, _activeRangeName, false);
            writer.WriteElement(_xml_element_SelectRelatedData, _selectRelatedData, false);
            writer.WriteArrayElement(_xml_element_BindVariables, _bindVariables, false);
            writer.WriteElement(_xml_element_SubtypeValue, _subtypeValue, false);
            writer.WriteElement(_xml_element_UseSubtypeValue, _useSubtypeValue, false);
            writer.WriteElement(_xml_element_DisplayExpressionInfo, _displayExpressionInfo, false);
            writer.WriteElement(_xml_element_SelectionSetURI, _selectionSetURI, false);
            writer.WriteElement(_xml_element_FloorAwareTableProperties, _floorAwareTableProperties, false);
            writer.WriteElement(_xml_element_RouteIDFieldName, _routeIDFieldName, false);
            writer.WriteArrayElement(_xml_element_DatabaseRelates, _databaseRelates, false);
            writer.WriteElement(_xml_element_FormInfo, _formInfo, false);
            writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
            writer.WriteElement(_xml_element_Description, _description, false);
            writer.WriteElement(_xml_element_AutoGenerateRowTemplates, _autoGenerateRowTemplates, false);
            writer.WriteArrayElement(_xml_element_RowTemplates, _rowTemplates, false);
            writer.WriteElement(_xml_element_ServiceTableID, _serviceTableID, false);
            writer.WriteElement(_xml_element_ShowPopups, _showPopups, false);
            writer.WriteElement(_xml_element_PopupInfo, _popupInfo, false);
            writer.WriteArrayElement(_xml_element_Charts, _charts, false);
            writer.WriteElement(_xml_element_PageDefinition, _pageDefinition, false);
            writer.WriteArrayElement(_xml_element_CustomProperties, _customProperties, false);
            writer.WriteElement(_xml_element_WebMapTableID, _webMapTableID, false);
            writer.WriteElement(_xml_element_Searchable, _searchable, false);
            writer.WriteElement(_xml_element_UseVisibilityTimeExtent, _useVisibilityTimeExtent, false);
            writer.WriteElement(_xml_element_VisibilityTimeExtent, _visibilityTimeExtent, false);
        }
        #endregion

        #region JSON property name
        /// <summary>
        /// Each JSON name is the XML name with its first letter lower-cased; for example,
        /// "DisplayField" becomes "displayField". Both sets must be kept in step with the fields by
        /// hand.
        /// </summary>
        private const string _json_property_definitionExpression = "definitionExpression";
        private const string _json_property_definitionExpressionName = "definitionExpressionName";
        private const string _json_property_definitionFilterChoices = "definitionFilterChoices";
        private const string _json_property_displayField = "displayField";
        private const string _json_property_editable = "editable";
        private const string _json_property_relates = "relates";
        private const string _json_property_fieldDescriptions = "fieldDescriptions";
        private const string _json_property_timeFields = "timeFields";
        private const string _json_property_timeDefinition = "timeDefinition";
        private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";
        private const string _json_property_timeDimensionFields = "timeDimensionFields";
        private const string _json_property_rangeDefinitions = "rangeDefinitions";
        private const string _json_property_activeRangeName = "activeRangeName";
        private const string _json_property_selectRelatedData = "selectRelatedData";
        private const string _json_property_bindVariables = "bindVariables";
        private const string _json_property_subtypeValue = "subtypeValue";
        private const string _json_property_useSubtypeValue = "useSubtypeValue";
        private const string _json_property_displayExpressionInfo = "displayExpressionInfo";
        private const string _json_property_selectionSetURI = "selectionSetURI";
        private const string _json_property_floorAwareTableProperties = "floorAwareTableProperties";
        private const string _json_property_routeIDFieldName = "routeIDFieldName";
        private const string _json_property_databaseRelates = "databaseRelates";
        private const string _json_property_formInfo = "formInfo";
        private const string _json_property_dataConnection = "dataConnection";
        private const string _json_property_description = "description";
        private const string _json_property_autoGenerateRowTemplates = "autoGenerateRowTemplates";
        private const string _json_property_rowTemplates = "rowTemplates";
        private const string _json_property_serviceTableID = "serviceTableID";
        private const string _json_property_showPopups = "showPopups";
        private const string _json_property_popupInfo = "popupInfo";
        private const string _json_property_charts = "charts";
        private const string _json_property_pageDefinition = "pageDefinition";
        private const string _json_property_customProperties = "customProperties";
        private const string _json_property_webMapTableID = "webMapTableID";
        private const string _json_property_searchable = "searchable";
        private const string _json_property_useVisibilityTimeExtent = "useVisibilityTimeExtent";
        private const string _json_property_visibilityTimeExtent = "visibilityTimeExtent";
        #endregion

        #region JSON
        /// <summary>
        /// Adds this class's properties to a JObject the base has already filled, so the base's
        /// properties come first. CIM objects go through AddCIMObjectProperty and arrays through
        /// AddCIMObjectArrayProperty, both passing the settings on.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Strings pass true as the third argument and, unlike bools and ints, receive no
            // settings.
            jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
            jObject.AddValueProperty(_json_property_definitionExpressionName, _definitionExpressionName, true);
            jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, _definitionFilterChoices, settings);
            jObject.AddValueProperty(_json_property_displayField, _displayField, true);
            // For bool and int fields, the third argument equals the field's initializer or its
            // type default. It is true for editable and showPopups, -1 for serviceTableID, and
            // false or 0 for the rest; a changed initializer should be mirrored here.
            jObject.AddValueProperty(_json_property_editable, _editable, true, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_relates, _relates, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_fieldDescriptions, _fieldDescriptions, settings);
            jObject.AddCIMObjectProperty(_json_property_timeFields, _timeFields, settings);
            jObject.AddCIMObjectProperty(_json_property_timeDefinition, _timeDefinition, settings);
            jObject.AddCIMObjectProperty(_json_property_timeDisplayDefinition, _timeDisplayDefinition, settings);
            jObject.AddCIMObjectProperty(_json_property_timeDimensionFields, _timeDimensionFields, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_rangeDefinitions, _rangeDefinitions, settings);
            jObject.AddValueProperty(_json_property_activeRangeName, _activeRangeName, true);
            // False here because _selectRelatedData has no initializer and so starts at the bool
            // default.
            jObject.AddValueProperty(_json_property_selectRelatedData, _selectRelatedData, false, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_bindVariables, _bindVariables, settings);
            jObject.AddValueProperty(_json_property_subtypeValue, _subtypeValue, 0, settings);
            jObject.AddValueProperty(_json_property_useSubtypeValue, _useSubtypeValue, false, settings);
            jObject.AddCIMObjectProperty(_json_property_displayExpressionInfo, _displayExpressionInfo, settings);
            jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
            jObject.AddCIMObjectProperty(_json_property_floorAwareTableProperties, _floorAwareTableProperties, settings);
            jObject.AddValueProperty(_json_property_routeIDFieldName, _routeIDFieldName, true);
            jObject.AddCIMObjectArrayProperty(_json_property_databaseRelates, _databaseRelates, settings);
            jObject.AddCIMObjectProperty(_json_property_formInfo, _formInfo, settings);
            jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
            jObject.AddValueProperty(_json_property_description, _description, true);
            jObject.AddValueProperty(_json_property_autoGenerateRowTemplates, _autoGenerateRowTemplates, false, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_rowTemplates, _rowTemplates, settings);
            // This -1 must stay equal to the _serviceTableID initializer, just as true must for
            // editable and showPopups.
            jObject.AddValueProperty(_json_property_serviceTableID, _serviceTableID, -1, settings);
            jObject.AddValueProperty(_json_property_showPopups, _showPopups, true, settings);
            jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_charts, _charts, settings);
            jObject.AddCIMObjectProperty(_json_property_pageDefinition, _pageDefinition, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_customProperties, _customProperties, settings);
            jObject.AddValueProperty(_json_property_webMapTableID, _webMapTableID, true);
            jObject.AddValueProperty(_json_property_searchable, _searchable, false, settings);
            jObject.AddValueProperty(_json_property_useVisibilityTimeExtent, _useVisibilityTimeExtent, false, settings);
            // The TimeExtent goes through AddCIMObjectProperty like the CIM objects above, and
            // Deserialize reads it back through TrySetCIMObjectMember.
            jObject.AddCIMObjectProperty(_json_property_visibilityTimeExtent, _visibilityTimeExtent, settings);
        }

        /// <summary>
        /// Mirrors Serialize: the base reads its members first, then each property is looked up by
        /// its JSON name and stored straight into the field. The order of properties inside the
        /// JObject is therefore irrelevant, and no setter or notification runs.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // TrySet is typically used for setting members since the value may not exist
            jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
            // Each field is passed by ref so the helper writes into it directly. The CIM object
            // and array variants also receive the settings; the simple variant does not.
            jObject.TrySetSimpleMember(_json_property_definitionExpressionName, ref _definitionExpressionName);
            jObject.TrySetCIMObjectArrayMember(_json_property_definitionFilterChoices, ref _definitionFilterChoices, settings);
            jObject.TrySetSimpleMember(_json_property_displayField, ref _displayField);
            jObject.TrySetSimpleMember(_json_property_editable, ref _editable);
            jObject.TrySetCIMObjectArrayMember(_json_property_relates, ref _relates, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_fieldDescriptions, ref _fieldDescriptions, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeFields, ref _timeFields, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeDefinition, ref _timeDefinition, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeDisplayDefinition, ref _timeDisplayDefinition, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeDimensionFields, ref _timeDimensionFields, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_rangeDefinitions, ref _rangeDefinitions, settings);
            jObject.TrySetSimpleMember(_json_property_activeRangeName, ref _activeRangeName);
            jObject.TrySetSimpleMember(_json_property_selectRelatedData, ref _selectRelatedData);
            jObject.TrySetCIMObjectArrayMember(_json_property_bindVariables, ref _bindVariables, settings);
            jObject.TrySetSimpleMember(_json_property_subtypeValue, ref _subtypeValue);
            jObject.TrySetSimpleMember(_json_property_useSubtypeValue, ref _useSubtypeValue);
            jObject.TrySetCIMObjectMember(_json_property_displayExpressionInfo, ref _displayExpressionInfo, settings);
            jObject.TrySetSimpleMember(_json_property_selectionSetURI, ref _selectionSetURI);
            jObject.TrySetCIMObjectMember(_json_property_floorAwareTableProperties, ref _floorAwareTableProperties, settings);
            jObject.TrySetSimpleMember(_json_property_routeIDFieldName, ref _routeIDFieldName);
            jObject.TrySetCIMObjectArrayMember(_json_property_databaseRelates, ref _databaseRelates, settings);
            jObject.TrySetCIMObjectMember(_json_property_formInfo, ref _formInfo, settings);
            jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
            jObject.TrySetSimpleMember(_json_property_description, ref _description);
            jObject.TrySetSimpleMember(_json_property_autoGenerateRowTemplates, ref _autoGenerateRowTemplates);
            jObject.TrySetCIMObjectArrayMember(_json_property_rowTemplates, ref _rowTemplates, settings);
            // Int fields use TrySetSimpleMember, the same as strings and bools; only CIM objects
            // and arrays take settings.
            jObject.TrySetSimpleMember(_json_property_serviceTableID, ref _serviceTableID);
            jObject.TrySetSimpleMember(_json_property_showPopups, ref _showPopups);
            jObject.TrySetCIMObjectMember(_json_property_popupInfo, ref _popupInfo, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_charts, ref _charts, settings);
            jObject.TrySetCIMObjectMember(_json_property_pageDefinition, ref _pageDefinition, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_customProperties, ref _customProperties, settings);
            jObject.TrySetSimpleMember(_json_property_webMapTableID, ref _webMapTableID);
            jObject.TrySetSimpleMember(_json_property_searchable, ref _searchable);
            jObject.TrySetSimpleMember(_json_property_useVisibilityTimeExtent, ref _useVisibilityTimeExtent);
            jObject.TrySetCIMObjectMember(_json_property_visibilityTimeExtent, ref _visibilityTimeExtent, settings);
        }

        /// <summary>
        /// Converts JSON data into a <see cref="CIMStandaloneTable"/> instance.
        /// </summary>
        /// <param name="json">The JSON data.</param>
        /// <param name="settings">Settings for the <see cref="JsonDeserializationSettings"/>.</param>
        /// <returns>The converted <see cref="CIMStandaloneTable"/> instance.</returns>
        public static CIMStandaloneTable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Delegates to the generic JsonUtils helper with this type as the argument; settings
            // defaults to null here.
            return JsonUtils.FromJson<CIMStandaloneTable>(json, settings);
        }

        /// <summary>
        /// Converts the object to JSON.
        /// </summary>
        /// <param name="settings">Serialization settings.</param>
        /// <returns>JSON data.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            // As an override, a call made through a CIMDefinition reference also reaches this
            // method for a table instance.
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Create a new instance of this object and deep clone its attribute values.
        /// </summary>
        public CIMStandaloneTable Clone()
        {
            // The result is typed as CIMStandaloneTable; the copying itself is done by
            // ProJsonUtils.Clone.
            return ProJsonUtils.Clone<CIMStandaloneTable>(this);
        }

        #endregion

        #region Binary methods

        /// <summary>
        /// Deserializes data from the binary reader.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // Reads the fields in exactly the order Serialize below writes them, and the stream
            // carries no names or tags. The two methods must therefore change together. For
            // example, a value added to Serialize after _editable but not here would make the next
            // read, the _relates array, consume that value's bytes instead, and every later field
            // would be misread.
            base.Deserialize(reader);
            _definitionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _definitionExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Arrays are filled through a ref parameter, while the single objects below come back
            // as return values.
            BinaryUtil.ReadCIMObjectArray<CIMDefinitionFilter>(ref _definitionFilterChoices, reader);
            _displayField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The second argument to ReadVariantBool is true for every bool read here, whatever
            // that field's initializer is.
            _editable = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadCIMObjectArray<CIMRelateInfoBase>(ref _relates, reader);
            BinaryUtil.ReadCIMObjectArray<CIMFieldDescription>(ref _fieldDescriptions, reader);
            // Each ReadCIMObject result is narrowed with 'as', so an object of an unexpected type
            // leaves the field null instead of throwing.
            _timeFields = BinaryUtil.ReadCIMObject(reader) as CIMTimeTableDefinition;
            _timeDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDataDefinition;
            _timeDisplayDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDisplayDefinition;
            _timeDimensionFields = BinaryUtil.ReadCIMObject(reader) as CIMTimeDimensionDefinition;
            BinaryUtil.ReadCIMObjectArray<CIMRangeDefinition>(ref _rangeDefinitions, reader);
            _activeRangeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _selectRelatedData = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadCIMObjectArray<CIMBindVariable>(ref _bindVariables, reader);
            // BinaryReader.ReadInt32 consumes the four little-endian bytes that writer.Write(int)
            // produces in Serialize.
            _subtypeValue = reader.ReadInt32();
            _useSubtypeValue = BinaryUtil.ReadVariantBool(reader, true);
            _displayExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
            _selectionSetURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _floorAwareTableProperties = BinaryUtil.ReadCIMObject(reader) as CIMFloorAwareTableProperties;
            _routeIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.ReadCIMObjectArray<CIMDatabaseRelateInfo>(ref _databaseRelates, reader);
            _formInfo = BinaryUtil.ReadCIMObject(reader) as CIMFormInfo;
            _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
            _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _autoGenerateRowTemplates = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadCIMObjectArray<CIMEditingTemplate>(ref _rowTemplates, reader);
            // A ServiceTableID of -1 arrives as the bytes FF FF FF FF and is read back as -1.
            _serviceTableID = reader.ReadInt32();
            _showPopups = BinaryUtil.ReadVariantBool(reader, true);
            _popupInfo = BinaryUtil.ReadCIMObject(reader) as CIMPopupInfo;
            BinaryUtil.ReadCIMObjectArray<CIMChart>(ref _charts, reader);
            _pageDefinition = BinaryUtil.ReadCIMObject(reader) as CIMPageDefinition;
            BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customProperties, reader);
            _webMapTableID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _searchable = BinaryUtil.ReadVariantBool(reader, true);
            _useVisibilityTimeExtent = BinaryUtil.ReadVariantBool(reader, true);
            // The TimeExtent is read last, narrowed with 'as' like the CIM objects above.
            _visibilityTimeExtent = BinaryUtil.ReadCIMObject(reader) as TimeExtent;
        }

        /// <summary>
        /// When writeCLSID is true, this type's GUID goes out before any field data. Deserialize
        /// above reads no GUID and starts directly with the base fields.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID) 
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }
            // Passing false stops the base from writing a GUID of its own, so only this class's
            // GUID precedes the combined base and derived fields.
            base.Serialize(writer, false);
            // From here the order must match Deserialize step for step. Strings use the
            // CharacterCount size type on both sides; changing the size type on one side alone
            // would shift every later read.
            BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_definitionExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObjectArray<CIMDefinitionFilter>(_definitionFilterChoices, writer);
            BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Bools go through WriteVariantBool rather than writer.Write(bool), matching the
            // ReadVariantBool calls on the read side.
            BinaryUtil.WriteVariantBool(_editable, writer);
            BinaryUtil.WriteCIMObjectArray<CIMRelateInfoBase>(_relates, writer);
            BinaryUtil.WriteCIMObjectArray<CIMFieldDescription>(_fieldDescriptions, writer);
            BinaryUtil.WriteCIMObject(_timeFields, writer);
            BinaryUtil.WriteCIMObject(_timeDefinition, writer);
            BinaryUtil.WriteCIMObject(_timeDisplayDefinition, writer);
            BinaryUtil.WriteCIMObject(_timeDimensionFields, writer);
            BinaryUtil.WriteCIMObjectArray<CIMRangeDefinition>(_rangeDefinitions, writer);
            BinaryUtil.WriteString(_activeRangeName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_selectRelatedData, writer);
            BinaryUtil.WriteCIMObjectArray<CIMBindVariable>(_bindVariables, writer);
            // writer.Write with an int emits four bytes, which ReadInt32 consumes on the read
            // side.
            writer.Write(_subtypeValue);
            BinaryUtil.WriteVariantBool(_useSubtypeValue, writer);
            BinaryUtil.WriteCIMObject(_displayExpressionInfo, writer);
            BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_floorAwareTableProperties, writer);
            BinaryUtil.WriteString(_routeIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObjectArray<CIMDatabaseRelateInfo>(_databaseRelates, writer);
            BinaryUtil.WriteCIMObject(_formInfo, writer);
            BinaryUtil.WriteCIMObject(_dataConnection, writer);
            BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_autoGenerateRowTemplates, writer);
            BinaryUtil.WriteCIMObjectArray<CIMEditingTemplate>(_rowTemplates, writer);
            // The same four-byte form carries ServiceTableID, including its initial -1.
            writer.Write(_serviceTableID);
            BinaryUtil.WriteVariantBool(_showPopups, writer);
            BinaryUtil.WriteCIMObject(_popupInfo, writer);
            BinaryUtil.WriteCIMObjectArray<CIMChart>(_charts, writer);
            BinaryUtil.WriteCIMObject(_pageDefinition, writer);
            BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customProperties, writer);
            BinaryUtil.WriteString(_webMapTableID, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_searchable, writer);
            BinaryUtil.WriteVariantBool(_useVisibilityTimeExtent, writer);
            BinaryUtil.WriteCIMObject(_visibilityTimeExtent, writer);
        }

        /// <summary>
        /// A fixed identifier for this type, built once when the class is first used and written by
        /// Serialize when writeCLSID is true. Changing it would make existing binary data carry a
        /// different identifier from the one this type writes.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(0x954F6F4D, 0xA17E, 0x4469, 0x8C, 0x41, 0xA6, 0xBB, 0x5F, 0x98, 0x21, 0x8F);
        #endregion

    }
    #endregion
}
