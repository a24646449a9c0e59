/*
 * Pairs a raster OID with a colorizer index as two integers, raises a change notice from each
 * setter, and persists the pair in XML, JSON and binary after the base CIMObject content. Both
 * fields start at 0, the same value passed as their JSON default. XML reading matches by element
 * name, while the binary form is two Int32 values in a fixed order.
 */
using ArcGIS.Core.CIM;
using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Nothing checks either number against any collection or keeps it non-negative; any int is
    /// stored as given.
    /// </summary>
    public class CIMRasterColorizerMapping : CIMObject
    {
        private const string _xml_element_RasterOID = "RasterOID";
        private const string _xml_element_ColorizerIndex = "ColorizerIndex";
        private const string _json_property_rasterOID = "rasterOID";
        private const string _json_property_colorizerIndex = "colorizerIndex";
        private int _rasterOID = 0;
        private int _colorizerIndex = 0;

        public CIMRasterColorizerMapping() { }

        /// <summary>
        /// Written by Serialize before the payload when writeCLSID is true; Deserialize does not
        /// read it.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(2103385544u, 50575, 18136, 133, 106, 1, 185, 137, 205, 253, 83);

        public int RasterOID
        {
            get => _rasterOID;
            set
            {
                // The value is stored before the notice is raised, and assigning an unchanged
                // value still raises it.
                _rasterOID = value;
                RaisePropertyChanged(_xml_element_RasterOID);
            }
        }

        public int ColorizerIndex
        {
            get => _colorizerIndex;
            set
            {
                _colorizerIndex = value;
                RaisePropertyChanged(_xml_element_ColorizerIndex);
            }
        }

        #region XmlElementsOverride


        /// <summary>
        /// Lets the base class try first, then matches the two names, returning false for any other
        /// so unmatched elements are left to the caller.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_RasterOID)
            {
                _rasterOID = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_ColorizerIndex)
            {
                _colorizerIndex = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_RasterOID, _rasterOID);
            writer.WriteElement(_xml_element_ColorizerIndex, _colorizerIndex);
        }

        #endregion

        /// <summary>
        /// Both ints go through AddValueProperty with 0, their field initializer, as the default.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_rasterOID, _rasterOID, 0, settings);
            jObject.AddValueProperty(_json_property_colorizerIndex, _colorizerIndex, 0, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember<int>(_json_property_rasterOID, ref _rasterOID);
            jObject.TrySetSimpleMember<int>(_json_property_colorizerIndex, ref _colorizerIndex);
        }

        public static CIMRasterColorizerMapping FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMRasterColorizerMapping>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMRasterColorizerMapping Clone()
        {
            return ProJsonUtils.Clone(this);
        }


        #region BinaryPersistenceOverride
        /// <summary>
        /// Reads RasterOID then ColorizerIndex, the order Serialize writes them; since both are
        /// Int32, swapping the order on one side would silently swap the values on load.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _rasterOID = reader.ReadInt32();
            _colorizerIndex = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the CLSID only when writeCLSID is true, then the base part with false, then the
        /// two ints.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            writer.Write(_rasterOID);
            writer.Write(_colorizerIndex);
        }

        #endregion
    }
}
