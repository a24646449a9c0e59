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
	public partial class CIMKGEventErrorHandling : CIMObject
	{

		#region Serialization constants.

		/// <summary>
		/// Binary type identifier for the error-handling settings; changing it orphans earlier
		/// stored data.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("d0ff81b0-2162-46f6-b03a-e0798b424296");

		#region Xml Serialization constants.

		private const string _xml_element_KGEventMissingAllTimesBehaviour = "KGEventMissingAllTimesBehaviour";

		private const string _xml_element_KGDurativeEventMissingOneTimeBehaviour = "KGDurativeEventMissingOneTimeBehaviour";

		private const string _xml_element_KGDurativeEventSwappedTimesBehaviour = "KGDurativeEventSwappedTimesBehaviour";

		#endregion

		#region Json Serialization constants.

		private const string _json_property_kGEventMissingAllTimesBehaviour = "kGEventMissingAllTimesBehaviour";

		private const string _json_property_kGDurativeEventMissingOneTimeBehaviour = "kGDurativeEventMissingOneTimeBehaviour";

		private const string _json_property_kGDurativeEventSwappedTimesBehaviour = "kGDurativeEventSwappedTimesBehaviour";

		#endregion

		#endregion

		#region Instance Members

		#region Private fields

		/// <summary>
		/// No initializer, so each behaviour defaults to the enum's zero value when input does not
		/// set it.
		/// </summary>
		private KGEventMissingAllTimesBehaviour _kGEventMissingAllTimesBehaviour;

		private KGDurativeEventMissingOneTimeBehaviour _kGDurativeEventMissingOneTimeBehaviour;

		private KGDurativeEventSwappedTimesBehaviour _kGDurativeEventSwappedTimesBehaviour;

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public KGEventMissingAllTimesBehaviour KGEventMissingAllTimesBehaviour
		{
			get
			{
				return _kGEventMissingAllTimesBehaviour;
			}
			set
			{
				_kGEventMissingAllTimesBehaviour = value;
				RaisePropertyChanged(_xml_element_KGEventMissingAllTimesBehaviour);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public KGDurativeEventMissingOneTimeBehaviour KGDurativeEventMissingOneTimeBehaviour
		{
			get
			{
				return _kGDurativeEventMissingOneTimeBehaviour;
			}
			set
			{
				_kGDurativeEventMissingOneTimeBehaviour = value;
				RaisePropertyChanged(_xml_element_KGDurativeEventMissingOneTimeBehaviour);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public KGDurativeEventSwappedTimesBehaviour KGDurativeEventSwappedTimesBehaviour
		{
			get
			{
				return _kGDurativeEventSwappedTimesBehaviour;
			}
			set
			{
				_kGDurativeEventSwappedTimesBehaviour = value;
				RaisePropertyChanged(_xml_element_KGDurativeEventSwappedTimesBehaviour);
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
			// Base first, then the three behaviours by name; the names end in "Behaviour" and must
			// match stored XML exactly.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_KGEventMissingAllTimesBehaviour)
			{
				// Each enum is parsed from its element text; a name with no matching member is
				// left to ReadBasicElement to handle.
				_kGEventMissingAllTimesBehaviour = reader.ReadBasicElement<KGEventMissingAllTimesBehaviour>();
				return true;
			}
			if (reader.Name == _xml_element_KGDurativeEventMissingOneTimeBehaviour)
			{
				_kGDurativeEventMissingOneTimeBehaviour = reader.ReadBasicElement<KGDurativeEventMissingOneTimeBehaviour>();
				return true;
			}
			if (reader.Name == _xml_element_KGDurativeEventSwappedTimesBehaviour)
			{
				_kGDurativeEventSwappedTimesBehaviour = reader.ReadBasicElement<KGDurativeEventSwappedTimesBehaviour>();
				return true;
			}
			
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
			writer.WriteElement(_xml_element_KGEventMissingAllTimesBehaviour, _kGEventMissingAllTimesBehaviour);
			writer.WriteElement(_xml_element_KGDurativeEventMissingOneTimeBehaviour, _kGDurativeEventMissingOneTimeBehaviour);
			writer.WriteElement(_xml_element_KGDurativeEventSwappedTimesBehaviour, _kGDurativeEventSwappedTimesBehaviour);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// write ancestor properites
			base.Serialize(jObject, settings);

			// write this class' properties:
			jObject[_json_property_kGEventMissingAllTimesBehaviour] = _kGEventMissingAllTimesBehaviour.ToString();
			jObject[_json_property_kGDurativeEventMissingOneTimeBehaviour] = _kGDurativeEventMissingOneTimeBehaviour.ToString();
			jObject[_json_property_kGDurativeEventSwappedTimesBehaviour] = _kGDurativeEventSwappedTimesBehaviour.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// read ancestor properties
			base.Deserialize(jObject, settings);

			// read this class' properties:
			jObject.TrySetEnumMember<KGEventMissingAllTimesBehaviour>(_json_property_kGEventMissingAllTimesBehaviour, ref _kGEventMissingAllTimesBehaviour);
			jObject.TrySetEnumMember<KGDurativeEventMissingOneTimeBehaviour>(_json_property_kGDurativeEventMissingOneTimeBehaviour, ref _kGDurativeEventMissingOneTimeBehaviour);
			jObject.TrySetEnumMember<KGDurativeEventSwappedTimesBehaviour>(_json_property_kGDurativeEventSwappedTimesBehaviour, ref _kGDurativeEventSwappedTimesBehaviour);
		}

		public static new CIMKGEventErrorHandling FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKGEventErrorHandling>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMKGEventErrorHandling Clone()
		{
			return ProJsonUtils.Clone<CIMKGEventErrorHandling>(this);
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
			// In binary form the enums are plain Int32 values read in fixed order, and the cast
			// accepts any integer, even one with no named member.
			_kGEventMissingAllTimesBehaviour = (KGEventMissingAllTimesBehaviour)reader.ReadInt32();
			_kGDurativeEventMissingOneTimeBehaviour = (KGDurativeEventMissingOneTimeBehaviour)reader.ReadInt32();
			_kGDurativeEventSwappedTimesBehaviour = (KGDurativeEventSwappedTimesBehaviour)reader.ReadInt32();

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
			base.Serialize(writer, false);
			// The order must match Deserialize: missing-all-times, missing-one-time,
			// swapped-times.
			writer.Write(Convert.ToInt32(_kGEventMissingAllTimesBehaviour));
			writer.Write(Convert.ToInt32(_kGDurativeEventMissingOneTimeBehaviour));
			writer.Write(Convert.ToInt32(_kGDurativeEventSwappedTimesBehaviour));

		}

		#pragma warning restore 162

		#endregion Binary Serialize

		#endregion
	}
}
