/*
 * Adds no members to CIMTableField; every override simply defers to the base. Its XML, JSON and
 * binary forms therefore match the base's, except that the binary stream opens with this type's
 * CLSID.
 */
using System;

namespace ArcGIS.Core.CIM
{
  public  class CIMReportField : CIMTableField  {

    #region Static
    internal static readonly Guid CLSID = new Guid("0bb44181-33a6-475b-9197-0e41b62dc1ea");
    #endregion Static

    /// <summary>
    /// Returns whatever the base returns; no element name is recognized at this level.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    #region ReportField From/To JSON

    public static CIMReportField FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMReportField>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMReportField Clone()
    {
      return ProJsonUtils.Clone<CIMReportField>(this);
    }
    #endregion ReportField From/To JSON

        #region Binary Serialization Support
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


        }

        /// <summary>
        /// Writes this type's CLSID in place of the base's, then only the base data. Deserialize
        /// likewise reads only the base part.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(ArcGIS.Core.CIM.CIMReportField.CLSID, writer);
            
            base.Serialize(writer, false);

        }
        #endregion
    }
}
