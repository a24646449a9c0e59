using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	[CIMInclude(true)]
	[DebuggerDisplay("{Type} - {Name}")]
	public partial class CIMKGDurativeEventsDurationConstraint : CIMObject
	{

		#region Serialization constants.

		/// <summary>
		/// Identifies this type in the binary stream; Serialize writes it ahead of the fields when
		/// writeCLSID is true, so changing it stops earlier binary data from resolving to this
		/// class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("6a8c651d-e729-4308-a712-b28ceac1fa1f");

		#region Xml Serialization constants.

		/// <summary>
		/// XML element names double as the property-changed names raised by the setters, so
		/// renaming one changes both the XML and the change notification.
		/// </summary>
		private const string _xml_element_TimeUnit = "TimeUnit";

		private const string _xml_element_MinDuration = "MinDuration";

		private const string _xml_element_UseMaxDuration = "UseMaxDuration";

		private const string _xml_element_MaxDuration = "MaxDuration";


		#endregion

		#region Json Serialization constants.

		/// <summary>
		/// JSON property names are camel-cased and are read back by the same constants, so a rename
		/// breaks reading earlier JSON.
		/// </summary>
		private const string _json_property_timeUnit = "timeUnit";

		private const string _json_property_minDuration = "minDuration";

		private const string _json_property_useMaxDuration = "useMaxDuration";

		private const string _json_property_maxDuration = "maxDuration";

		#endregion

		#endregion

		#region Instance Members

		#region Private fields

		/// <summary>
		/// Defaults apply to any field that XML, JSON or binary input leaves unset: seconds, zero
		/// minimum, no maximum.
		/// </summary>
		private esriTimeUnits _timeUnit = esriTimeUnits.esriTimeUnitsSeconds;

		private double _minDuration = 0.0;

		/// <summary>
		/// MaxDuration is stored and written even while this flag is false, so a maximum survives
		/// toggling the flag off and on.
		/// </summary>
		private bool _useMaxDuration = false;

		private double _maxDuration = 0.0;


		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public esriTimeUnits TimeUnit
		{
			get
			{
				return _timeUnit;
			}
			set
			{
				_timeUnit = value;
				RaisePropertyChanged(_xml_element_TimeUnit);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public double MinDuration
		{
			get
			{
				return _minDuration;
			}
			set
			{
				_minDuration = value;
				RaisePropertyChanged(_xml_element_MinDuration);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public bool UseMaxDuration
		{
			get
			{
				return _useMaxDuration;
			}
			set
			{
				_useMaxDuration = value;
				RaisePropertyChanged(_xml_element_UseMaxDuration);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public double MaxDuration
		{
			get
			{
				return _maxDuration;
			}
			set
			{
				_maxDuration = value;
				RaisePropertyChanged(_xml_element_MaxDuration);
			}
		}


		#endregion

		#region Xml Serialization

		/// <summary>
		/// Deserializes the instance from XML.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses that do not have parameterless constructors. It is the responsibility of the caller 
		/// to validate whether the reader is positioned on the appropriate start element prior to calling this 
		/// method, or whether the reader has the capability to read the instance from XML. Subclasses that derive 
		/// from this class should always override this method, calling this base method FIRST. This method takes 
		/// full responsibility for recreating the instance from XML. If a specified XML element is not read, it 
		/// means that it was not originally written, and in this case the member will remain in its default state.
		/// </remarks>
		/// <param name="reader">The XML reader.</param>
		/// <returns><c>true</c> if instance was successfully deserialized from the XML, <c>false</c> if the XML element was not handled by this method</returns>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <c>null</c>.</exception>
		[ExcludeFromCodeCoverage()]
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first; only a name the base does not claim falls through to
			// the checks below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_TimeUnit)
			{
				_timeUnit = reader.ReadBasicElement<esriTimeUnits>();
				return true;
			}
			if (reader.Name == _xml_element_MinDuration)
			{
				_minDuration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_UseMaxDuration)
			{
				_useMaxDuration = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MaxDuration)
			{
				_maxDuration = reader.ReadBasicElement<double>();
				return true;
			}
			
			// Returning false tells the caller this element belongs to neither this class nor its
			// base.
			return false;

		}

		/// <summary>
		/// Serializes the instance to XML. This method has internal visibility and is intended to be used by 
		/// MapMember, MapMemberList{T}, and CIMObject subclasses that do not have parameterless constructors. 
		/// Subclasses that derive from this class should always override this method, calling this base method 
		/// FIRST. This method takes full responsibility for serializing the instance to XML.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <c>null</c>.</exception>
		[ExcludeFromCodeCoverage()]
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Every field is always written, even at its default, unlike the JSON path, which may
			// omit defaults.
			writer.WriteElement(_xml_element_TimeUnit, _timeUnit);
			writer.WriteElement(_xml_element_MinDuration, _minDuration);
			writer.WriteElement(_xml_element_UseMaxDuration, _useMaxDuration);
			writer.WriteElement(_xml_element_MaxDuration, _maxDuration);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// write ancestor properites
			base.Serialize(jObject, settings);

			// write this class' properties:
			jObject[_json_property_timeUnit] = _timeUnit.ToString();
			// The third argument is the default value; together with settings it decides whether a
			// default is left out, so readers must keep the matching field default.
			jObject.AddValueProperty(_json_property_minDuration, _minDuration, 0.0, settings);
			jObject.AddValueProperty(_json_property_useMaxDuration, _useMaxDuration, false, settings);
			jObject.AddValueProperty(_json_property_maxDuration, _maxDuration, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// read ancestor properties
			base.Deserialize(jObject, settings);

			// read this class' properties:
			jObject.TrySetEnumMember<esriTimeUnits>(_json_property_timeUnit, ref _timeUnit);
			jObject.TrySetSimpleMember<double>(_json_property_minDuration, ref _minDuration);
			jObject.TrySetSimpleMember<bool>(_json_property_useMaxDuration, ref _useMaxDuration);
			jObject.TrySetSimpleMember<double>(_json_property_maxDuration, ref _maxDuration);
		}

		public static new CIMKGDurativeEventsDurationConstraint FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKGDurativeEventsDurationConstraint>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMKGDurativeEventsDurationConstraint Clone()
		{
			return ProJsonUtils.Clone<CIMKGDurativeEventsDurationConstraint>(this);
		}

		#endregion

		#region Binary Deserialize

		#pragma warning disable 162

		/// <summary>
		///Deserializes the instance from a position referenced by a BinaryReader.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses. It is the responsibility of the caller to validate whether the reader is 
		/// positioned in context prior to calling this method, or has the capability to read the instance from the 
		/// stream. Subclasses that derive from this class should always override this method, calling this base 
		/// method FIRST. This method takes full responsibility for recreating the instance from the stream.
		/// </remarks>
		/// <param name="reader">The reader.</param>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <c>null</c>.</exception>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Field order here must match Serialize exactly: time unit as Int32, minimum, flag,
			// maximum; any reorder misreads every later value.
			_timeUnit = (esriTimeUnits)reader.ReadInt32();
			_minDuration = reader.ReadDouble();
			// The flag uses the variant-bool encoding, not BinaryWriter's one-byte bool, and must
			// pair with WriteVariantBool below.
			_useMaxDuration = BinaryUtil.ReadVariantBool(reader, true);
			_maxDuration = reader.ReadDouble();

		}

		#pragma warning restore 162

		#endregion Binary Deserialize

		#region Binary Serialize

		#pragma warning disable 162

		/// <summary>
		/// Serializes the instance to a position referenced by a BinaryWriter.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses. It is the responsibility of the caller to validate whether the writer is 
		/// positioned in the context prior to calling this method, or has the capability to write the instance to 
		/// the stream. Subclasses that derive from this class should always override this method, calling this base 
		/// method FIRST. This method takes full responsibility for serializing the instance to the stream.
		/// </remarks>
		/// <param name="writer">The writer.</param>
		/// <param name="writeCLSID">if set to <c>true</c> CLSID is to be written.</param>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <c>null</c>.</exception>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base writes without its own identifier, so only one identifier precedes the
			// whole object.
			base.Serialize(writer, false);
			// The enum is written as its underlying Int32 value, so renumbering enum members
			// changes the meaning of stored data.
			writer.Write(Convert.ToInt32(_timeUnit));
			writer.Write(_minDuration);
			BinaryUtil.WriteVariantBool(_useMaxDuration, writer);
			writer.Write(_maxDuration);

		}

		#pragma warning restore 162

		#endregion Binary Serialize

		#endregion
	}
}
