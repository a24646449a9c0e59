/*
 * Holds a symbol animation's target rotation and direction flag and carries them through XML, JSON
 * and a binary stream. Every reader and writer calls the base class first and then handles these
 * two fields, so in each format the inherited data comes before them. Property setters raise
 * change notification, but the deserializers assign the backing fields directly, so loading raises
 * none.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMSymbolAnimationRotation : CIMSymbolAnimation
	{
		#region Public Properties and Indexers
		private const string _xml_element_ToRotation = "ToRotation";
		private const string _xml_element_RotateClockwise = "RotateClockwise";
		private const string _json_property_toRotation = "toRotation";
		private const string _json_property_rotateClockwise = "rotateClockwise";
		private double _toRotation;
		public double ToRotation
		{
			get { return _toRotation; }
			set
			{
				_toRotation = value;
				// The XML element name doubles as the property name reported to change listeners.
				RaisePropertyChanged(_xml_element_ToRotation);
			}
		}


		private bool _rotateClockwise;
		public bool RotateClockwise
		{
			get { return _rotateClockwise; }
			set
			{
				_rotateClockwise = value;
				RaisePropertyChanged(_xml_element_RotateClockwise);
			}
		}
		#endregion

		#region XML Serialization
		/// <summary>
		/// Returns true when the element was consumed; the base class gets the first chance, and
		/// unrecognised names return false so the caller can handle them.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ToRotation)
			{
				_toRotation = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_RotateClockwise)
			{
				_rotateClockwise = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ToRotation, _toRotation, false);
			writer.WriteElement(_xml_element_RotateClockwise, _rotateClockwise, false);
		}
		#endregion

		#region JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Each value is passed with its default (0 and false), which is the value the field
			// keeps when nothing is read.
			jObject.AddValueProperty(_json_property_toRotation, _toRotation, 0d, settings);
			jObject.AddValueProperty(_json_property_rotateClockwise, _rotateClockwise, false, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) 
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_toRotation, ref _toRotation);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_rotateClockwise, ref _rotateClockwise);			
		}

		public static CIMSymbolAnimationRotation FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSymbolAnimationRotation>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
        public CIMSymbolAnimationRotation Clone()
        {
            return ProJsonUtils.Clone<CIMSymbolAnimationRotation>(this);
        }
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid(2590646987U, 26733, 20024, 155, 195, 130, 32, 98, 27, 169, 11);
		/// <summary>
		/// Field order must mirror the binary Serialize below: inherited data, then the double,
		/// then the variant bool.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_toRotation = reader.ReadDouble();
			_rotateClockwise = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// The GUID is written only when requested, and the base is called with false, so at most
		/// one GUID, this type's, precedes the data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			writer.Write(_toRotation);
			BinaryUtil.WriteVariantBool(_rotateClockwise, writer);
		}
		#endregion
	}
}
