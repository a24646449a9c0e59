using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  #region CIMChartSpectralProfileSeries
  /// <summary>
  /// A series in which the data is read value by value at different locations along a series
  /// of raster bands, much like a time series.
  /// </summary>
  public class CIMChartSpectralProfileSeries : CIMChartSeries
  {
      #region Constants
      private const string _xml_element_DisplayMode = "DisplayMode";
      private const string _xml_element_ShowOutliers = "ShowOutliers";
      private const string _xml_element_StandardizeValues = "StandardizeValues";
      private const string _xml_element_HorizontalUnit = "HorizontalUnit";

      #endregion

      #region Members
      /// <summary>
      /// The display mode has no initializer, so it starts as the enum's zero value.
      /// </summary>
      private SpectralProfileDisplayMode _displayMode;
      private bool _showOutliers = false;
      private bool _standardizeValues = false;
      /// <summary>
      /// The horizontal unit starts at Wavelengths. That is also what a JSON object without a
      /// horizontalUnit property leaves in place.
      /// </summary>
      private SpectralProfileHorizontalUnit _horizontalUnit = SpectralProfileHorizontalUnit.Wavelengths;
      #endregion

      #region Properties
      /// <summary>
      /// Gets the CLSID for this type.
      /// </summary>
      /// <value>The CLSID.</value>
      internal static Guid CLSID { get; } = new Guid("CD88907D-86D9-4D80-A415-4F64BD7251B3");

      /// <summary>
      /// Area based statistics to be displayed.
      /// </summary>
      /// <value>The display mode.</value>
      public SpectralProfileDisplayMode DisplayMode
      {
          get { return _displayMode; }
          set
          {
            _displayMode = value;
            RaisePropertyChanged(_xml_element_DisplayMode);
          }
      }
      /// <summary>
      /// Whether outliers should be shown.
      /// </summary>
      /// <value><c>true</c> if [show outliers]; otherwise, <c>false</c>.</value>
      public bool ShowOutliers
      {
          get { return _showOutliers; }
          set
          {
            _showOutliers = value;
            RaisePropertyChanged(_xml_element_ShowOutliers);
          }
      }
      /// <summary>
      /// Whether values should be standardized when displayed in the chart.
      /// </summary>
      /// <value><c>true</c> if [standardize values]; otherwise, <c>false</c>.</value>
      public bool StandardizeValues
      {
          get { return _standardizeValues; }
          set
          {
            _standardizeValues = value;
            RaisePropertyChanged(_xml_element_StandardizeValues);
          }
      }
      /// <summary>
      /// Horizontal axis property to control whether to display wavelengths or band indexes on the x-axis.
      /// </summary>
      /// <value>The horizontal unit.</value>
      public SpectralProfileHorizontalUnit HorizontalUnit
      {
          get { return _horizontalUnit; }
          set
          {
            _horizontalUnit = value;
            RaisePropertyChanged(_xml_element_HorizontalUnit);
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
      // Base-class elements are tried first. Only the four spectral-profile element names are
      // handled here.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_DisplayMode)
        {
            _displayMode = reader.ReadBasicElement<SpectralProfileDisplayMode>();
            return true;
        }
        if (reader.Name == _xml_element_ShowOutliers)
        {
            _showOutliers = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_StandardizeValues)
        {
            _standardizeValues = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_HorizontalUnit)
        {
          // The enum is read in the same generic way as ColorType in the base class.
          _horizontalUnit = reader.ReadBasicElement<SpectralProfileHorizontalUnit>();
            return true;
        }
      return false;
    }

/// <summary>
/// Writes the elements.
/// </summary>
/// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The subclass elements follow all base elements in the written XML.
      base.WriteXmlElements(writer);
                writer.WriteElement(_xml_element_DisplayMode, _displayMode);
                writer.WriteElement(_xml_element_ShowOutliers, _showOutliers);
                writer.WriteElement(_xml_element_StandardizeValues, _standardizeValues);
                writer.WriteElement(_xml_element_HorizontalUnit, _horizontalUnit);
    }
            #region JSON
            #region Json Constants
            /// <summary>
            /// These names are added to the same JSON object the base class fills, so they must not
            /// clash with any base property name.
            /// </summary>
            private const string _json_property_displayMode = "displayMode";
            private const string _json_property_showOutliers = "showOutliers";
            private const string _json_property_standardizeValues = "standardizeValues";
            private const string _json_property_horizontalUnit = "horizontalUnit";
            #endregion
            #region Json Overrides
            /// <summary>
            /// Serializes the specified j object.
            /// </summary>
            /// <param name="jObject">The j object.</param>
            /// <param name="settings">The settings.</param>
            internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
            {
                base.Serialize(jObject, settings);
                // The display mode and horizontal unit are always written as enum names, while the
                // two bools pass false as their default.
                jObject[_json_property_displayMode] = _displayMode.ToString();
                jObject.AddValueProperty(_json_property_showOutliers, _showOutliers, false, settings);
                jObject.AddValueProperty(_json_property_standardizeValues, _standardizeValues, false, settings);
                jObject[_json_property_horizontalUnit] = _horizontalUnit.ToString();
            }

            internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
            {
                base.Deserialize(jObject, settings);
                // Any property that is left unassigned keeps the field initializer. A missing
                // horizontalUnit stays Wavelengths, and a missing displayMode stays the enum's
                // zero value.
                jObject.TrySetEnumMember(_json_property_displayMode, ref _displayMode);
                jObject.TrySetSimpleMember(_json_property_showOutliers, ref _showOutliers);
                jObject.TrySetSimpleMember(_json_property_standardizeValues, ref _standardizeValues);
                jObject.TrySetEnumMember(_json_property_horizontalUnit, ref _horizontalUnit);
            }

            #region ToJson/FromJson + Clone 
            
            ///<summary>Create an instance of this type from a Json string</summary>
            ///<param name="json">A Json string representing the CIM object you wish to create.</param>
            ///<param name="settings">A deserialization settings instance which holds information about what to do if property values do not match CIMObject/Enum casing</param>
            ///<returns>A new <see cref="CIMChartSpectralProfileSeries" />CIMObject/returns>
            ///<remarks>Note the PolymorphicConverter is used because we need to preserve type names.</remarks>
            ///<exception cref="System.ArgumentNullException">Thrown if json is null.</exception>
            public static CIMChartSpectralProfileSeries FromJson(string json, JsonDeserializationSettings settings = null)
            {
                // All parsing is delegated to JsonUtils. The settings may be null.
                return JsonUtils.FromJson<CIMChartSpectralProfileSeries>(json, settings);
            }

            /// <summary>Create a JSon string representation of this CIMChartSpectralProfileSeries</summary>
            /// <param name="settings">The serialization settings. Defaults to null</param>
            /// <remarks>Note that the PolymorphicConverter is used as we need to stamp the concrete type names</remarks>
            public override string ToJson(JsonSerializationSettings settings = null)
            {
                return JsonUtils.ToJson(this, settings);
            }

            ///<summary>Create a deep copy of this CIMChartSpectralProfileSeries instance</summary>
            ///<remarks>Create a copy which is completely independent of this instance</remarks>
            public CIMChartSpectralProfileSeries Clone()
            {
                // The copy is made by JsonUtils-based cloning rather than by member copies. A
                // member that is not carried through the JSON serializers is therefore not carried
                // into the clone.
                return ProJsonUtils.Clone<CIMChartSpectralProfileSeries>(this);
            }
 
            #endregion
            #endregion
            #endregion
    #region Binary
    /// <summary>
    /// The base fields are read first because Serialize writes them first, after the CLSID. The
    /// CLSID itself is not read here.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
            base.Deserialize(reader);
            // The enums are stored as raw Int32 values and cast back without any lookup.
            // Renumbering enum members changes how stored data reads back.
            _displayMode = (SpectralProfileDisplayMode)reader.ReadInt32();
            _showOutliers = BinaryUtil.ReadVariantBool(reader, true);
            _standardizeValues = BinaryUtil.ReadVariantBool(reader, true);
            _horizontalUnit = (SpectralProfileHorizontalUnit)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID goes first, and only when the caller asks for it. It identifies the concrete
      // type to whatever reads the stream.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
            // False stops the base chain from writing another identifier. The base fields follow
            // the CLSID immediately.
            base.Serialize(writer, false);
      writer.Write((int)_displayMode);
            BinaryUtil.WriteVariantBool(_showOutliers, writer);
            BinaryUtil.WriteVariantBool(_standardizeValues, writer);
      // The order here (display mode, outliers, standardize, unit) must match Deserialize field
      // for field.
      writer.Write((int)_horizontalUnit);
    }
    #endregion
      #endregion
  }
  #endregion
}
