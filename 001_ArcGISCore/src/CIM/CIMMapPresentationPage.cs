/*
 * Holds a nested map-view object, a nested resting-state object and an animation name string for a
 * presentation page, and carries them through property setters, XML, JSON and a binary stream.
 * Every format path lets the base class handle its part first, then treats the three fields in the
 * order map view, resting state, animation name. The two object fields go through the CIM-object
 * helpers, while the name uses the plain-value and string helpers. Readers set backing fields
 * directly, so loading raises no change notifications, while the setters notify using the XML
 * element names.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
    public class CIMMapPresentationPage : CIMPresentationPage
	{
		/// <summary>
		/// These names serve both as XML tags and as the property names raised by the setters, so a
		/// rename affects both.
		/// </summary>
		private const string _xml_element_MapView = "MapView";
		private const string _xml_element_RestingState = "RestingState";
		private const string _xml_element_AutoPlayAnimationName = "AutoPlayAnimationName";

		/// <summary>
		/// Serialize writes and Deserialize reads under these same keys, so the two must stay in
		/// step.
		/// </summary>
		private const string _json_property_mapView = "mapView";
		private const string _json_property_restingState = "restingState";
		private const string _json_property_autoPlayAnimationName = "autoPlayAnimationName";

		private CIMPresentationMapView _mapView ;

		private CIMPresentationMapRestingState _restingState ;

		private string _autoPlayAnimationName ;

		public CIMPresentationMapView MapView
		{
			get { return _mapView; }
			set
			{
				_mapView = value;
				RaisePropertyChanged(_xml_element_MapView);
			}
		}

		public CIMPresentationMapRestingState RestingState
		{
			get { return _restingState; }
			set
			{
				_restingState = value;
				RaisePropertyChanged(_xml_element_RestingState);
			}
		}

		public string AutoPlayAnimationName
		{
			get { return _autoPlayAnimationName; }
			set
			{
				_autoPlayAnimationName = value;
				RaisePropertyChanged(_xml_element_AutoPlayAnimationName);
			}
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class claims its own elements first. Only unclaimed elements are compared
			// with this class's names. Returning false leaves the element to the caller.
			if (base.ReadXmlElement(reader))
				return true;
			
			if (reader.Name == _xml_element_MapView)
			{
				// Nested objects go through ReadCIMElement, typed to the field, while the plain
				// string below goes through ReadBasicElement.
				_mapView = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMPresentationMapView>(reader);
				return true;
			}

			if (reader.Name == _xml_element_RestingState)
			{
				_restingState = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMPresentationMapRestingState>(reader);
				return true;
			}

			if (reader.Name == _xml_element_AutoPlayAnimationName)
			{
				_autoPlayAnimationName = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
					
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Elements are written after the base elements. Reading matches by name, so this order
			// matters only for the output layout.
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMPresentationMapView>(writer, _xml_element_MapView ,  _mapView, false);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMPresentationMapRestingState>(writer, _xml_element_RestingState ,  _restingState, false);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_AutoPlayAnimationName, _autoPlayAnimationName, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The settings are forwarded so the nested objects serialize under the same settings
			// as this page. The string uses the plain value helper instead.
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_mapView, _mapView, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_restingState, _restingState, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_autoPlayAnimationName, _autoPlayAnimationName, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The settings are passed down again so the nested objects are deserialized under the
			// caller's settings.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMPresentationMapView>(jObject, _json_property_mapView, ref _mapView, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMPresentationMapRestingState>(jObject, _json_property_restingState, ref _restingState, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_autoPlayAnimationName, ref _autoPlayAnimationName);
		}

		/// <summary>
		/// Populates an instance using the contents of a JSON string
		/// </summary>
		/// <param name="json">The JSON string</param>
		/// <param name="settings">For future use</param>
		/// <returns>A new instance if the json was deserialized properly, otherwise returns a null reference</returns>
		public static CIMMapPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMMapPresentationPage>(json, settings);
		}
		/// <summary>
		/// Serializes this instance of object into JSON
		/// </summary>
		/// <param name="settings">For future use</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Performs a deep copy of this object
		/// </summary>
		/// <returns>A new instance whose values match this instance</returns>
		public CIMMapPresentationPage Clone()
		{
			return ProJsonUtils.Clone<CIMMapPresentationPage>(this);
		}

		 // Binary Support
internal static Guid CLSID { get; } = new Guid(0x17F58EA1,0x9B52,0x43EE,0xB3,0x6A,0x6E,0x34,0xD6,0x7D,0x13,0xC4);

		internal override void Deserialize(BinaryReader reader)
		{
			// Base fields come first, then the three fields in the exact order Serialize writes
			// them. Changing either side alone would misalign every later read.
			base.Deserialize(reader);
			 // With the as cast, an object of another type yields null instead of an exception,
			 // leaving the field null.
			 _mapView = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject( reader) as CIMPresentationMapView;
			 _restingState = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject( reader) as CIMPresentationMapRestingState;
			 _autoPlayAnimationName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString( reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes a GUID. The base is told not to write its own, so the
			// stream holds one GUID identifying this concrete type.
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// WriteCIMObject pairs with ReadCIMObject in Deserialize, and the nested objects must
			// keep the same order on both sides.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject( _mapView, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject( _restingState, writer);
			// The name uses the same character-count string form that Deserialize expects when
			// reading it back.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString( _autoPlayAnimationName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		}

	}
}
