/*
 * Stores the layout and styling settings of a grid of mini charts on top of the Enabled flag
 * inherited from CIMMultiSeriesChartProperties, and serializes them in XML, JSON and binary form.
 * Every setter stores the value and raises a change notification named after the XML element,
 * while every reader assigns fields directly and raises none. Each format handles the base members
 * first and then this class's nine members in one fixed order. The binary reader consumes them in
 * that same order, so a member added or moved must be changed in both binary methods together.
 * Nested objects such as ScatterProperties handle their own members.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using MethodImplAttribute = System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = System.Runtime.CompilerServices.MethodImplOptions;
using Guid = System.Guid;
using Convert = System.Convert;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using SharedJObjectExtensions = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using JProperty = Newtonsoft.Json.Linq.JProperty;
using JObject = Newtonsoft.Json.Linq.JObject;
using JArray = Newtonsoft.Json.Linq.JArray;
using JToken = Newtonsoft.Json.Linq.JToken;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;

namespace ArcGIS.Core.CIM
{
 ///<summary>CIM grid chart properties</summary>
 public class CIMGridChartProperties : CIMMultiSeriesChartProperties
 {
   #region XML ElementNames
   /// <summary>
   /// XML element names; they also serve as the names sent in change notifications, so renaming one
   /// changes both the stored format and what listeners receive.
   /// </summary>
   private const string _xml_element_MiniChartsPerRow = "MiniChartsPerRow";
   private const string _xml_element_SelectedMiniChart = "SelectedMiniChart";
   private const string _xml_element_ShowPreviewChart = "ShowPreviewChart";
   private const string _xml_element_UseSeriesMinMaxForAxisX = "UseSeriesMinMaxForAxisX";
   private const string _xml_element_UseSeriesMinMaxForAxisY = "UseSeriesMinMaxForAxisY";
   private const string _xml_element_SelectionLineSymbolProperties = "SelectionLineSymbolProperties";
   private const string _xml_element_MiniChartOutlineSymbolProperties = "MiniChartOutlineSymbolProperties";
   private const string _xml_element_MiniChartTitleText = "MiniChartTitleText";
   private const string _xml_element_ScatterProperties = "ScatterProperties";
   #endregion

   #region JSON property names
   /// <summary>
   /// JSON keys are the camel-case forms of the XML names, one for each of the same nine members.
   /// </summary>
   private const string _json_property_miniChartsPerRow = "miniChartsPerRow";
   private const string _json_property_selectedMiniChart = "selectedMiniChart";
   private const string _json_property_showPreviewChart = "showPreviewChart";
   private const string _json_property_useSeriesMinMaxForAxisX = "useSeriesMinMaxForAxisX";
   private const string _json_property_useSeriesMinMaxForAxisY = "useSeriesMinMaxForAxisY";
   private const string _json_property_selectionLineSymbolProperties = "selectionLineSymbolProperties";
   private const string _json_property_miniChartOutlineSymbolProperties = "miniChartOutlineSymbolProperties";
   private const string _json_property_miniChartTitleText = "miniChartTitleText";
   private const string _json_property_scatterProperties = "scatterProperties";
   #endregion


   /// <summary>The number of charts that will show in a row of the grid chart.</summary>
   public int MiniChartsPerRow
   {
     get => _miniChartsPerRow;

     set
     {
       _miniChartsPerRow = value;
       RaisePropertyChanged(_xml_element_MiniChartsPerRow);
     }
   }
   /// <summary>
   /// Starts at 0, which is also the default handed to the JSON writer for this member.
   /// </summary>
   private int _miniChartsPerRow;

   /// <summary>The field value of the mini-chart the reader wants to see selected in the grid chart, if
   ///  one is selected.</summary>
   public int SelectedMiniChart
   {
     get => _selectedMiniChart;

     set
     {
       _selectedMiniChart = value;
       RaisePropertyChanged(_xml_element_SelectedMiniChart);
     }
   }
   /// <summary>
   /// -1 is the initial value when no mini chart is selected, and the JSON writer is given the same
   /// -1 as its default. A new instance read from JSON keeps -1 unless the helper assigns the
   /// field.
   /// </summary>
   private int _selectedMiniChart = -1;

   /// <summary>Allows the chart to be configured to show/hide the preview chart to set min/max values.</summary>
   public bool ShowPreviewChart
   {
     get => _showPreviewChart;

     set
     {
       _showPreviewChart = value;
       RaisePropertyChanged(_xml_element_ShowPreviewChart);
     }
   }
   private bool _showPreviewChart;

   /// <summary>Used when using a shared Y-Axis figure out what min/max for the axis values should be.</summary>
   public bool UseSeriesMinMaxForAxisX
   {
     get => _useSeriesMinMaxForAxisX;

     set
     {
       _useSeriesMinMaxForAxisX = value;
       RaisePropertyChanged(_xml_element_UseSeriesMinMaxForAxisX);
     }
   }
   private bool _useSeriesMinMaxForAxisX;

   /// <summary>Used when using a shared Y-Axis figure out what min/max for the axis values should be.</summary>
   public bool UseSeriesMinMaxForAxisY
   {
     get => _useSeriesMinMaxForAxisY;

     set
     {
       _useSeriesMinMaxForAxisY = value;
       RaisePropertyChanged(_xml_element_UseSeriesMinMaxForAxisY);
     }
   }
   private bool _useSeriesMinMaxForAxisY;

   /// <summary>The symbol properties for the date range for use in dashboard charting</summary>
   public CIMChartLineSymbolProperties SelectionLineSymbolProperties
   {
     get => _selectionLineSymbolProperties;

     set
     {
       _selectionLineSymbolProperties = value;
       RaisePropertyChanged(_xml_element_SelectionLineSymbolProperties);
     }
   }
   /// <summary>
   /// Has no initializer, so it stays null until it is set or loaded, as do the other three nested
   /// objects.
   /// </summary>
   private CIMChartLineSymbolProperties _selectionLineSymbolProperties;

   /// <summary>The symbol properties for the date range for use in dashboard charting</summary>
   public CIMChartLineSymbolProperties MiniChartOutlineSymbolProperties
   {
     get => _miniChartOutlineSymbolProperties;

     set
     {
       _miniChartOutlineSymbolProperties = value;
       RaisePropertyChanged(_xml_element_MiniChartOutlineSymbolProperties);
     }
   }
   private CIMChartLineSymbolProperties _miniChartOutlineSymbolProperties;

   /// <summary>Properties for the textual elements of a chart.</summary>
   public CIMChartTextProperties MiniChartTitleText
   {
     get => _miniChartTitleText;

     set
     {
       _miniChartTitleText = value;
       RaisePropertyChanged(_xml_element_MiniChartTitleText);
     }
   }
   private CIMChartTextProperties _miniChartTitleText;

   /// <summary>Defines the attributes of the scatterplot matrix for use in charting</summary>
   public CIMGridScatterProperties ScatterProperties
   {
     get => _scatterProperties;

     set
     {
       _scatterProperties = value;
       RaisePropertyChanged(_xml_element_ScatterProperties);
     }
   }
   private CIMGridScatterProperties _scatterProperties;

   #region XML read

   /// <summary>
   /// Each call handles one XML element. The base gets the first chance, then the element name is
   /// compared with this class's nine names, and false leaves the element to the caller.
   /// </summary>
   protected override bool ReadXmlElement(XmlReader reader)
   {
     if (base.ReadXmlElement(reader))
     {
       return true;
     }

     if (reader.Name == _xml_element_MiniChartsPerRow)
     {
       // Fields are assigned directly rather than through the setters, so loading raises no change
       // notifications.
       _miniChartsPerRow = reader.ReadBasicElement<int>();
       return true;
     }
     if (reader.Name == _xml_element_SelectedMiniChart)
     {
       _selectedMiniChart = reader.ReadBasicElement<int>();
       return true;
     }
     if (reader.Name == _xml_element_ShowPreviewChart)
     {
       _showPreviewChart = reader.ReadBasicElement<bool>();
       return true;
     }
     if (reader.Name == _xml_element_UseSeriesMinMaxForAxisX)
     {
       _useSeriesMinMaxForAxisX = reader.ReadBasicElement<bool>();
       return true;
     }
     if (reader.Name == _xml_element_UseSeriesMinMaxForAxisY)
     {
       _useSeriesMinMaxForAxisY = reader.ReadBasicElement<bool>();
       return true;
     }
     if (reader.Name == _xml_element_SelectionLineSymbolProperties)
     {
       // ReadCIMElement is given the declared property type as its type argument; the two
       // line-symbol members share that type but keep separate elements.
       _selectionLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
       return true;
     }
     if (reader.Name == _xml_element_MiniChartOutlineSymbolProperties)
     {
       _miniChartOutlineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
       return true;
     }
     if (reader.Name == _xml_element_MiniChartTitleText)
     {
       _miniChartTitleText = reader.ReadCIMElement<CIMChartTextProperties>();
       return true;
     }
     if (reader.Name == _xml_element_ScatterProperties)
     {
       _scatterProperties = reader.ReadCIMElement<CIMGridScatterProperties>();
       return true;
     }

     return false;
   }

   #endregion

   #region XML write

   /// <summary>
   /// Writes the base elements first, then the nine members. ReadXmlElement matches by name and
   /// does not depend on this order.
   /// </summary>
   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
   {
     base.WriteXmlElements(writer);
     writer.WriteElement(_xml_element_MiniChartsPerRow, _miniChartsPerRow, false);
     writer.WriteElement(_xml_element_SelectedMiniChart, _selectedMiniChart, false);
     writer.WriteElement(_xml_element_ShowPreviewChart, _showPreviewChart, false);
     writer.WriteElement(_xml_element_UseSeriesMinMaxForAxisX, _useSeriesMinMaxForAxisX, false);
     writer.WriteElement(_xml_element_UseSeriesMinMaxForAxisY, _useSeriesMinMaxForAxisY, false);
     writer.WriteElement(_xml_element_SelectionLineSymbolProperties, _selectionLineSymbolProperties, false);
     writer.WriteElement(_xml_element_MiniChartOutlineSymbolProperties, _miniChartOutlineSymbolProperties, false);
     writer.WriteElement(_xml_element_MiniChartTitleText, _miniChartTitleText, false);
     writer.WriteElement(_xml_element_ScatterProperties, _scatterProperties, false);
   }

   #endregion

   #region JSON Write

   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
     base.Serialize(jObject, settings);

     // The third argument is the default for each value member. The defaults match the field
     // initializers: 0 for MiniChartsPerRow, -1 for SelectedMiniChart and false for the three
     // flags.
     jObject.AddValueProperty(_json_property_miniChartsPerRow, _miniChartsPerRow, 0, settings);
     jObject.AddValueProperty(_json_property_selectedMiniChart, _selectedMiniChart, -1, settings);
     jObject.AddValueProperty(_json_property_showPreviewChart, _showPreviewChart, false, settings);
     jObject.AddValueProperty(_json_property_useSeriesMinMaxForAxisX, _useSeriesMinMaxForAxisX, false, settings);
     jObject.AddValueProperty(_json_property_useSeriesMinMaxForAxisY, _useSeriesMinMaxForAxisY, false, settings);
     // Nested objects take no default argument; AddCIMObjectProperty receives the field even when
     // it is null.
     jObject.AddCIMObjectProperty(_json_property_selectionLineSymbolProperties, _selectionLineSymbolProperties, settings);
     jObject.AddCIMObjectProperty(_json_property_miniChartOutlineSymbolProperties, _miniChartOutlineSymbolProperties, settings);
     jObject.AddCIMObjectProperty(_json_property_miniChartTitleText, _miniChartTitleText, settings);
     jObject.AddCIMObjectProperty(_json_property_scatterProperties, _scatterProperties, settings);
   }

   #endregion

   #region JSON Read

   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
     base.Deserialize(jObject, settings);

     // Each field is passed by ref so the helper can overwrite it; a field the helper leaves alone
     // keeps its current value.
     jObject.TrySetSimpleMember(_json_property_miniChartsPerRow, ref _miniChartsPerRow);
     jObject.TrySetSimpleMember(_json_property_selectedMiniChart, ref _selectedMiniChart);
     jObject.TrySetSimpleMember(_json_property_showPreviewChart, ref _showPreviewChart);
     jObject.TrySetSimpleMember(_json_property_useSeriesMinMaxForAxisX, ref _useSeriesMinMaxForAxisX);
     jObject.TrySetSimpleMember(_json_property_useSeriesMinMaxForAxisY, ref _useSeriesMinMaxForAxisY);
     jObject.TrySetCIMObjectMember(_json_property_selectionLineSymbolProperties, ref _selectionLineSymbolProperties, settings);
     jObject.TrySetCIMObjectMember(_json_property_miniChartOutlineSymbolProperties, ref _miniChartOutlineSymbolProperties, settings);
     jObject.TrySetCIMObjectMember(_json_property_miniChartTitleText, ref _miniChartTitleText, settings);
     jObject.TrySetCIMObjectMember(_json_property_scatterProperties, ref _scatterProperties, settings);
   }

   #endregion

   #region Deserialization methods

   /// <summary>
   /// Declared static new to hide the base class's FromJson and return this type.
   /// JsonUtils.FromJson does the work with the same settings, which may be null.
   /// </summary>
   public static new CIMGridChartProperties FromJson(string json, JsonDeserializationSettings settings = null)
   {
     return JsonUtils.FromJson<CIMGridChartProperties>(json, settings);
   }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

   #region Clone
   /// <summary>
   /// This is not an override: it returns the result of ProJsonUtils.Clone typed as
   /// CIMGridChartProperties, so callers need no cast.
   /// </summary>
   public CIMGridChartProperties Clone()
   {
     return ProJsonUtils.Clone<CIMGridChartProperties>(this);
   }

    #endregion


    #region Binary Read

    internal override void Deserialize(System.IO.BinaryReader reader)
   {
     // The base fields come first. No CLSID is read here, so the stream must already be positioned
     // past any class id.
     base.Deserialize(reader);

     // Two Int32 values, MiniChartsPerRow then SelectedMiniChart, in the order Serialize writes
     // them.
     _miniChartsPerRow = reader.ReadInt32();
     _selectedMiniChart = reader.ReadInt32();
     // The three flags use BinaryUtil's variant bool encoding on both sides rather than
     // BinaryWriter's own bool.
     _showPreviewChart = BinaryUtil.ReadVariantBool(reader);
     _useSeriesMinMaxForAxisX = BinaryUtil.ReadVariantBool(reader);
     _useSeriesMinMaxForAxisY = BinaryUtil.ReadVariantBool(reader);

     // The as cast yields null instead of throwing when the stored object is of another type.
     _selectionLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
     _miniChartOutlineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
     _miniChartTitleText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
     _scatterProperties = BinaryUtil.ReadCIMObject(reader) as CIMGridScatterProperties;
   }
    #endregion

    /// <summary>
    /// Class id written ahead of the binary data when Serialize is asked to tag the object.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(4034752873, 61500, 16521, 150, 23, 119, 243, 146, 235, 233, 57);

   #region Binary write


   internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
   {
     // The class id is written only when the caller asks for it, and before anything else. The
     // base is then called with false, so it adds no id of its own.
     if (writeCLSID)
     {
       BinaryUtil.WriteGuid(CLSID, writer);
     }

     base.Serialize(writer, false);

     // The order here is two ints, three variant bools and then four nested objects. It must match
     // Deserialize exactly, because the binary stream carries no field names.
     writer.Write(_miniChartsPerRow);
     writer.Write(_selectedMiniChart);
     BinaryUtil.WriteVariantBool(_showPreviewChart, writer);
     BinaryUtil.WriteVariantBool(_useSeriesMinMaxForAxisX, writer);
     BinaryUtil.WriteVariantBool(_useSeriesMinMaxForAxisY, writer);

     BinaryUtil.WriteCIMObject(_selectionLineSymbolProperties, writer);
     BinaryUtil.WriteCIMObject(_miniChartOutlineSymbolProperties, writer);
     BinaryUtil.WriteCIMObject(_miniChartTitleText, writer);
     BinaryUtil.WriteCIMObject(_scatterProperties, writer);
   }
    #endregion



  }

}
