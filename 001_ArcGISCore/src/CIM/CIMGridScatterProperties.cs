/*
 * Stores the settings of a scatterplot matrix: the R-squared text style, which cells to show, a
 * color ramp and break colors, the sort key and direction, and whether p values appear. It
 * serializes them in XML, JSON and binary form. Setters store the value and raise a change
 * notification named after the XML element, while readers assign fields directly. The three enum
 * members are written as their names in JSON and as Int32 numbers in binary. Renaming an enum
 * member therefore changes the JSON, and renumbering one changes the binary data.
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
 ///<summary>CIM grid scatterplot chart specific properties</summary>
 public class CIMGridScatterProperties : CIMObject
 {
   #region XML ElementNames
   private const string _xml_element_RSquareText = "RSquareText";
   private const string _xml_element_DisplayOption = "DisplayOption";
   private const string _xml_element_ColorRamp = "ColorRamp";
   private const string _xml_element_BreakColors = "BreakColors";
   private const string _xml_element_SortByType = "SortByType";
   private const string _xml_element_SortDirection = "SortDirection";
   private const string _xml_element_ShowPValue = "ShowPValue";
   #endregion

   #region JSON property names
   private const string _json_property_rSquareText = "rSquareText";
   private const string _json_property_displayOption = "displayOption";
   private const string _json_property_colorRamp = "colorRamp";
   private const string _json_property_breakColors = "breakColors";
   private const string _json_property_sortByType = "sortByType";
   private const string _json_property_sortDirection = "sortDirection";
   private const string _json_property_showPValue = "showPValue";
   #endregion


   /// <summary>Properties for the textual elements of a chart.
   ///  Any of the text properties may be null.</summary>
   public CIMChartTextProperties RSquareText
   {
     get => _rSquareText;

     set
     {
       _rSquareText = value;
       RaisePropertyChanged(_xml_element_RSquareText);
     }
   }
   /// <summary>
   /// Can be null, as the summary notes; nothing here gives it a default.
   /// </summary>
   private CIMChartTextProperties _rSquareText;

   /// <summary>Defines whether to show only the lower triangle cells, upper triangle cells, or just the identity cells in the matrix</summary>
   public ChartScatterDisplayOption DisplayOption
   {
     get => _displayOption;

     set
     {
       _displayOption = value;
       RaisePropertyChanged(_xml_element_DisplayOption);
     }
   }
   /// <summary>
   /// Starts at the enum's zero value, as do SortByType and SortDirection, since none of them has
   /// an initializer.
   /// </summary>
   private ChartScatterDisplayOption _displayOption;

   /// <summary>A Color Ramp</summary>
   public CIMColorRamp ColorRamp
   {
     get => _colorRamp;

     set
     {
       _colorRamp = value;
       RaisePropertyChanged(_xml_element_ColorRamp);
     }
   }
   /// <summary>
   /// Typed as the abstract CIMColorRamp, so the stored value is a concrete subclass or null.
   /// </summary>
   private CIMColorRamp _colorRamp;

   /// <summary>Color Break colors</summary>
   public CIMColor[] BreakColors
   {
     get => _breakColors;

     set
     {
       _breakColors = value;
       RaisePropertyChanged(_xml_element_BreakColors);
     }
   }
   /// <summary>
   /// The setter stores the array reference itself, so later changes to its elements raise no
   /// notification.
   /// </summary>
   private CIMColor[] _breakColors;

   /// <summary>Defines the attribute to sort the matrix of scatterplots by</summary>
   public ChartSPMSortByType SortByType
   {
     get => _sortByType;

     set
     {
       _sortByType = value;
       RaisePropertyChanged(_xml_element_SortByType);
     }
   }
   private ChartSPMSortByType _sortByType;

   /// <summary>The direction of the sort</summary>
   public ChartSortDirection SortDirection
   {
     get => _sortDirection;

     set
     {
       _sortDirection = value;
       RaisePropertyChanged(_xml_element_SortDirection);
     }
   }
   private ChartSortDirection _sortDirection;

   /// <summary>Whether or not to show the p values in the identity cells</summary>
   public bool ShowPValue
   {
     get => _showPValue;

     set
     {
       _showPValue = value;
       RaisePropertyChanged(_xml_element_ShowPValue);
     }
   }
   private bool _showPValue;

   #region XML read

   protected override bool ReadXmlElement(XmlReader reader)
   {
     if (base.ReadXmlElement(reader))
     {
       return true;
     }

     if (reader.Name == _xml_element_RSquareText)
     {
       _rSquareText = reader.ReadCIMElement<CIMChartTextProperties>();
       return true;
     }
     if (reader.Name == _xml_element_DisplayOption)
     {
       _displayOption = reader.ReadBasicElement<ChartScatterDisplayOption>();
       return true;
     }
     if (reader.Name == _xml_element_ColorRamp)
     {
       // The abstract CIMColorRamp is the type argument; which concrete ramp gets created is left
       // to ReadCIMElement.
       _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
       return true;
     }
     if (reader.Name == _xml_element_BreakColors)
     {
       // The array is read with ReadCIMArrayElement, the counterpart of the WriteArrayElement call
       // used when writing.
       _breakColors = reader.ReadCIMArrayElement<CIMColor>();
       return true;
     }
     if (reader.Name == _xml_element_SortByType)
     {
       _sortByType = reader.ReadBasicElement<ChartSPMSortByType>();
       return true;
     }
     if (reader.Name == _xml_element_SortDirection)
     {
       _sortDirection = reader.ReadBasicElement<ChartSortDirection>();
       return true;
     }
     if (reader.Name == _xml_element_ShowPValue)
     {
       _showPValue = reader.ReadBasicElement<bool>();
       return true;
     }

     return false;
   }

   #endregion

   #region XML write

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
   {
     base.WriteXmlElements(writer);
     writer.WriteElement(_xml_element_RSquareText, _rSquareText, false);
     writer.WriteElement(_xml_element_DisplayOption, _displayOption, false);
     writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
     writer.WriteArrayElement(_xml_element_BreakColors, _breakColors, false);
     writer.WriteElement(_xml_element_SortByType, _sortByType, false);
     writer.WriteElement(_xml_element_SortDirection, _sortDirection, false);
     writer.WriteElement(_xml_element_ShowPValue, _showPValue, false);
   }

   #endregion

   #region JSON Write

   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
     base.Serialize(jObject, settings);

     jObject.AddCIMObjectProperty(_json_property_rSquareText, _rSquareText, settings);
     // The indexer assigns the key unconditionally, with the enum's name as a string. Unlike the
     // AddValueProperty call below, no default is passed.
     jObject[_json_property_displayOption] = (JToken)_displayOption.ToString();
     jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
     // BreakColors uses the array form of the helpers on every path: AddCIMObjectArrayProperty
     // here, TrySetCIMObjectArrayMember when reading, and the ObjectArray pair in binary.
     jObject.AddCIMObjectArrayProperty(_json_property_breakColors, _breakColors, settings);
     jObject[_json_property_sortByType] = (JToken)_sortByType.ToString();
     jObject[_json_property_sortDirection] = (JToken)_sortDirection.ToString();
     jObject.AddValueProperty(_json_property_showPValue, _showPValue, false, settings);
   }

   #endregion

   #region JSON Read

   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
     base.Deserialize(jObject, settings);

     jObject.TrySetCIMObjectMember(_json_property_rSquareText, ref _rSquareText, settings);
     // TrySetEnumMember reads back the name strings that the indexer assignments in Serialize
     // write.
     jObject.TrySetEnumMember(_json_property_displayOption, ref _displayOption);
     jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
     jObject.TrySetCIMObjectArrayMember(_json_property_breakColors, ref _breakColors, settings);
     jObject.TrySetEnumMember(_json_property_sortByType, ref _sortByType);
     jObject.TrySetEnumMember(_json_property_sortDirection, ref _sortDirection);
     jObject.TrySetSimpleMember(_json_property_showPValue, ref _showPValue);
   }

   #endregion

   #region Deserialization methods

   /// <summary>
   /// Hides the base FromJson with static new so the result is typed as CIMGridScatterProperties.
   /// </summary>
   public static new CIMGridScatterProperties FromJson(string json, JsonDeserializationSettings settings = null)
   {
     return JsonUtils.FromJson<CIMGridScatterProperties>(json, settings);
   }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

   #region Clone
   public CIMGridScatterProperties Clone()
   {
     return ProJsonUtils.Clone<CIMGridScatterProperties>(this);
   }

    #endregion


    #region Binary Read

    internal override void Deserialize(System.IO.BinaryReader reader)
   {
     base.Deserialize(reader);

     _rSquareText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
     // Enums are stored as Int32, and the cast accepts any integer, so a number with no named
     // member still becomes a value of the enum.
     _displayOption = (ChartScatterDisplayOption) reader.ReadInt32();
     _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
     // The array is filled through ref, unlike the nested objects, which are assigned from a
     // return value and an as cast.
     BinaryUtil.ReadCIMObjectArray(ref _breakColors, reader);
     _sortByType = (ChartSPMSortByType) reader.ReadInt32();
     _sortDirection = (ChartSortDirection) reader.ReadInt32();
     _showPValue = BinaryUtil.ReadVariantBool(reader);
   }
    #endregion

    /// <summary>
    /// Class id written first when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2417637178, 46900, 18933, 181, 192, 113, 143, 139, 230, 215, 16);

   #region Binary write


   internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
   {
     // Only this level may write the class id; the base is called with false so the stream carries
     // a single id.
     if (writeCLSID)
     {
       BinaryUtil.WriteGuid(CLSID, writer);
     }

     base.Serialize(writer, false);

     // The order must mirror Deserialize: text object, display option, ramp, color array, sort
     // type, sort direction, then the p value flag.
     BinaryUtil.WriteCIMObject(_rSquareText, writer);
     // Convert.ToInt32 turns the enum into its underlying number, matching the ReadInt32 and cast
     // in Deserialize.
     writer.Write(Convert.ToInt32(_displayOption));
     BinaryUtil.WriteCIMObject(_colorRamp, writer);
     BinaryUtil.WriteCIMObjectArray(_breakColors, writer);
     writer.Write(Convert.ToInt32(_sortByType));
     writer.Write(Convert.ToInt32(_sortDirection));
     BinaryUtil.WriteVariantBool(_showPValue, writer);
   }
    #endregion



  }

}
