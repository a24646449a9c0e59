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
	public partial class CIMKGEventsDefinitions : CIMObject
	{

		#region Serialization constants.

		/// <summary>
		/// Binary type identifier for the definitions container; it must stay stable.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("7360b7c8-9cfb-40ca-9393-ec4873b170dd");

		#region Xml Serialization constants.

		private const string _xml_element_EventDefinitions = "EventDefinitions";

		#endregion

		#region Json Serialization constants.

		private const string _json_property_eventDefinitions = "eventDefinitions";

		#endregion

		#endregion

		#region Instance Members

		#region Private fields

		/// <summary>
		/// May be null or empty; the array is passed to the array helpers as is, with no copying
		/// done here.
		/// </summary>
		private CIMKGEventDefinition[] _eventDefinitions;

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public CIMKGEventDefinition[] EventDefinitions
		{
			get
			{
				return _eventDefinitions;
			}
			set
			{
				_eventDefinitions = value;
				RaisePropertyChanged(_xml_element_EventDefinitions);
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
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_EventDefinitions)
			{
				// Replaces the whole array with the elements read and does not merge with any
				// existing entries.
				_eventDefinitions = reader.ReadCIMArrayElement<CIMKGEventDefinition>();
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
			// Each definition is written as a nested CIM element under the single EventDefinitions
			// element.
			writer.WriteArrayElement(_xml_element_EventDefinitions, _eventDefinitions);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// write ancestor properites
			base.Serialize(jObject, settings);

			// write this class' properties:
			jObject.AddCIMObjectArrayProperty(_json_property_eventDefinitions, _eventDefinitions, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// read ancestor properties
			base.Deserialize(jObject, settings);

			// read this class' properties:
			jObject.TrySetCIMObjectArrayMember<CIMKGEventDefinition>(_json_property_eventDefinitions, ref _eventDefinitions, settings);
		}

		public static new CIMKGEventsDefinitions FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKGEventsDefinitions>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMKGEventsDefinitions Clone()
		{
			return ProJsonUtils.Clone<CIMKGEventsDefinitions>(this);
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
			// Passed by ref so the helper can assign the array it builds, including whatever it
			// yields for a stored empty or null array.
			BinaryUtil.ReadCIMObjectArray(ref _eventDefinitions, reader);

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
			// Each element is written with its own type identifier so ReadCIMObjectArray can
			// rebuild it.
			BinaryUtil.WriteCIMObjectArray(_eventDefinitions, writer);

		}

		#pragma warning restore 162

		#endregion Binary Serialize

		#endregion
	}
}
