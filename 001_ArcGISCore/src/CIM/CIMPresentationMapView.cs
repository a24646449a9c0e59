/*
 * Pairs a map view with an array of layer override sets, carries both through XML, JSON and binary
 * forms, and offers typed JSON parsing, output and cloning. Setters store the value and raise a
 * change notice named after the XML element. Each reader or writer runs the base class first and
 * then handles the map view followed by the overrides. The binary pair depends on that order
 * because the stream carries no field names. This concrete type has a CLSID that its binary
 * Serialize can put in front of the payload.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    public class CIMPresentationMapView : CIMObject
    {
        #region  Member Variables

        private const string _xml_element_MapView = "MapView";
        private const string _xml_element_LayerOverrides = "LayerOverrides";

        private const string _json_property_mapView = "mapView";
        private const string _json_property_layerOverrides = "layerOverrides";


        private CIMMapView _mapView;
        /// <summary>
        /// Arrays are reference types and the setter stores the reference it is given. Later edits
        /// to the caller's array therefore show through this property without any change notice.
        /// </summary>
        private CIMPresentationLayerOverrideSet[] _layerOverrides;

        #endregion  Member Variables

        /// <summary>
        /// A fixed type GUID. It is the only part of the binary output that identifies this type,
        /// since the fields themselves carry no tags.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("a225ac05-f0ac-4de3-9ca6-590a10c4072c");

        #region Public Properties

        public CIMMapView MapView
        {
            get { return _mapView; }
            set
            {
                _mapView = value;
                RaisePropertyChanged(_xml_element_MapView);
            }
        }

        public CIMPresentationLayerOverrideSet[] LayerOverrides
        {
            get { return _layerOverrides; }
            set
            {
                _layerOverrides = value;
                RaisePropertyChanged(_xml_element_LayerOverrides);
            }
        }

    #endregion  Properties

    #region XmlIO

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base gets the first chance at each element; true means the element was consumed, and
      // false means it is unknown here.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_MapView)
      {
        _mapView = reader.ReadCIMElement<CIMMapView>();
        return true;
      }
      if (reader.Name == _xml_element_LayerOverrides)
      {
        // The whole array element is read in one call, replacing any array held before.
        _layerOverrides = reader.ReadCIMArrayElement<CIMPresentationLayerOverrideSet>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_MapView, _mapView, false);
      // The array helper is used here, while the single map view goes through WriteElement.
      writer.WriteArrayElement(_xml_element_LayerOverrides, _layerOverrides, false);
    }

    #endregion  XmlIO

    #region JsonIo

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_mapView, this._mapView, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_layerOverrides, this._layerOverrides, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember(_json_property_mapView, ref this._mapView, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_layerOverrides, ref this._layerOverrides, settings);
        }

        /// <summary>
        /// A null settings argument is passed on unchanged to JsonUtils.FromJson.
        /// </summary>
        public static CIMPresentationMapView FromJson(string json, JsonDeserializationSettings settings = null)
            => JsonUtils.FromJson<CIMPresentationMapView>(json, settings);
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
       
        public CIMPresentationMapView Clone() => ProJsonUtils.Clone<CIMPresentationMapView>(this);

    #endregion JsonIo

    #region BinaryIO

        internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
            // The as cast yields null rather than throwing when the object read is not a
            // CIMMapView.
            this._mapView = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMMapView;
            // The array is filled through the ref field, and this read must stay second to match
            // the write order in Serialize.
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._layerOverrides, reader);
        }
    
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
            // The GUID goes first, and only when the caller asks for it. The base then gets false
            // so that no second GUID is written.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
    
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._mapView, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._layerOverrides, writer);
    }
    #endregion  BinaryIO
  }
}
