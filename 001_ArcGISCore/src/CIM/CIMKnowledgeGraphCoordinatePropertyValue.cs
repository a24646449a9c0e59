/*
 * Holds a knowledge graph coordinate property value made of field names, a spatial reference and a
 * flag for reading the coordinates as longitude and latitude, and moves these three values between
 * the object and XML, JSON and a binary stream. Each format path first lets the base class handle
 * its own members and then handles the three fields in a fixed order, so base data always comes
 * before these fields. Setters store the value and then raise a change notification named by the
 * matching XML element constant. The binary reader and writer must keep the same field order for
 * stored data to round-trip.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKnowledgeGraphCoordinatePropertyValue : CIMKnowledgeGraphPropertyValue
	{ 
		#region Constants
		/// <summary>
		/// The XML element names double as the property-change names raised by the setters, so
		/// renaming a constant changes both the XML tag and the notification name.
		/// </summary>
		private const string _xml_element_FieldNames = "FieldNames";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_InterpretAsLongitudeLatitude = "InterpretAsLongitudeLatitude";
		private const string _json_property_fieldNames = "fieldNames";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_interpretAsLongitudeLatitude = "interpretAsLongitudeLatitude";
		#endregion

		#region Members
		/// <summary>
		/// The parameterless constructor sets nothing, so these start as null, null and false until
		/// assigned or read.
		/// </summary>
		private string[] _fieldNames;
		private SpatialReference _spatialReference;
		private bool _interpretAsLongitudeLatitude;
		#endregion

		#region Properties
		public string[] FieldNames
		{
			get { return _fieldNames; }
			set 
			{
				_fieldNames = value;
				RaisePropertyChanged(_xml_element_FieldNames);
			}
		}

		public SpatialReference SpatialReference
		{
			get { return _spatialReference; }
			set 
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		public bool InterpretAsLongitudeLatitude
		{
			get { return _interpretAsLongitudeLatitude; }
			set 
			{
				_interpretAsLongitudeLatitude = value;
				RaisePropertyChanged(_xml_element_InterpretAsLongitudeLatitude);
			}
		}
		#endregion

		/// <summary>
		/// Called once per child element. Returns true when the base or this class consumed the
		/// element, and false for a name it does not know so the caller can handle it. For example,
		/// an element named InterpretAsLongitudeLatitude is read as a bool and true is returned,
		/// while an unrecognised element returns false without being read.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
			
            if (reader.Name == _xml_element_FieldNames)
            {
                // string[] is the property type
					_fieldNames = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SpatialReference)
            {
                // SpatialReference is the property type
					_spatialReference = reader.ReadGeometryElement<SpatialReference>();
                return true;
            }
            if (reader.Name == _xml_element_InterpretAsLongitudeLatitude)
            {
                // bool is the property type
					_interpretAsLongitudeLatitude = reader.ReadBasicElement<bool>();
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// Base elements are written first, then FieldNames, SpatialReference and
		/// InterpretAsLongitudeLatitude in that order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
        {
			base.WriteXmlElements(writer);
			
			writer.WriteArrayElement(_xml_element_FieldNames, _fieldNames, false);
            writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference, false);
			writer.WriteElement(_xml_element_InterpretAsLongitudeLatitude, _interpretAsLongitudeLatitude, false);
		}
	
		/// <summary>
		/// JSON uses camel-case property names that differ from the XML element names. The spatial
		/// reference is added as an external object, not as a CIM object.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			jObject.AddSimpleArrayProperty(_json_property_fieldNames, _fieldNames);
			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
			jObject.AddValueProperty(_json_property_interpretAsLongitudeLatitude, _interpretAsLongitudeLatitude, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetSimpleArrayMember(_json_property_fieldNames, ref _fieldNames);
			jObject.TrySetExternalObjectMember(_json_property_spatialReference, ref _spatialReference);
			jObject.TrySetSimpleMember(_json_property_interpretAsLongitudeLatitude, ref _interpretAsLongitudeLatitude);
		}

		public static CIMKnowledgeGraphCoordinatePropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphCoordinatePropertyValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphCoordinatePropertyValue Clone()
		{
			return this.Clone<CIMKnowledgeGraphCoordinatePropertyValue>();
		}
		#region Binary serialization
		/// <summary>
		/// Reads only the body. The CLSID GUID is not read here, so the stream must already be past
		/// it. The order must mirror Serialize: base fields, then field names, then spatial
		/// reference, then the flag.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			_fieldNames = BinaryUtil.ReadStringArray(reader);
			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			_interpretAsLongitudeLatitude = BinaryUtil.ReadVariantBool(reader, true);
			
		}

		/// <summary>
		/// The GUID is written only when writeCLSID is true. The base is always called with false,
		/// so at most one GUID comes before the body.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			
			BinaryUtil.WriteSimpleArray(_fieldNames, writer);
			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			BinaryUtil.WriteVariantBool(_interpretAsLongitudeLatitude, writer);
			
		}

		#endregion

		public CIMKnowledgeGraphCoordinatePropertyValue()
		{
		}

		/// <summary>
		/// Written ahead of the body by Serialize to identify this type in binary data. Changing it
		/// changes the identifier stored in every stream written afterwards.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1385759404, 19285, 17800, 176, 93, 45, 154, 237, 52, 68, 168);
	}
}
