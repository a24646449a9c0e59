/*
 * Adds one CoverPage flag to a report section element and moves it through XML, JSON and a binary
 * stream, always after the base's members. Its layout matches the footer's single-flag layout,
 * differing only in the member name and the CLSID.
 */
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public  class CIMReportHeader : CIMReportSectionElement  {
    
    #region Static
    internal static readonly Guid CLSID = new Guid("63c23caf-ddcd-4660-b933-66b917732144");
    #endregion Static

    #region XmlElements
    private const string _xml_element_CoverPage = "CoverPage";
    #endregion XmlElements

    #region JsonProperties
    private const string _json_property_coverPage = "coverPage";
    #endregion JsonProperties

    /// <summary>
    /// False until a setter or a reader assigns it. XML and JSON reading set the field directly and
    /// raise no notification.
    /// </summary>
    private bool _coverPage;

    public bool CoverPage
    {
      get { return _coverPage; }
      set
      {
        _coverPage = value;
        RaisePropertyChanged(_xml_element_CoverPage);
      }
    }

    /// <summary>
    /// Recognizes CoverPage after the base has had its turn; any other element returns false.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_CoverPage)
      {
        _coverPage = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_CoverPage, _coverPage, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_coverPage, _coverPage, new bool?(false), settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_coverPage, ref _coverPage);
    }

    #region ReportHeader From/To JSON

    public static CIMReportHeader FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMReportHeader>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMReportHeader Clone()
    {
      return ProJsonUtils.Clone<CIMReportHeader>(this);
    }
    #endregion ReportHeader From/To JSON

        #region Binary Serialization Support
        /// <summary>
        /// Reads the flag after the base part, using the same variant-bool helper pair as
        /// Serialize. It is the last item this type reads.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            _coverPage = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        }

        /// <summary>
        /// Writes the CLSID first when requested, then the base data without an id, then the flag.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(ArcGIS.Core.CIM.CIMReportHeader.CLSID, writer);
            
            base.Serialize(writer, false);

            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_coverPage, writer);
        }
        #endregion
    }
}
