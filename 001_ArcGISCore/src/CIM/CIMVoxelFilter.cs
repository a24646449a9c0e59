using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A voxel filter
	/// </summary>
	public abstract class CIMVoxelFilter : CIMObject
	{
		#region object implementation
		/// <summary>
		/// Implementation of reading Xml elements to create a CIMVoxelFilter instance.  This performs the
		/// reading key/value elements of the Xml stream for the properties at this level, otherwise passes the reader
		/// to the base type; for a derived type it should pass the reader to the base type if this type doesn't handle
		/// the xml element.  Checking for the xml start element is handled upstream and should not be done in this
		/// method.
		/// </summary>
		/// <param name="reader">The reader is positioned on the start of an element when entering the method.
		/// When the method completes the reader should be positioned on the end of the element just read so the reader
		/// can move to the start of the next element. If the type can handle the element it should do this by advancing
		/// the reader; otherwise it should leave reader so the the appropriate type up the inheritance chain can handle
		/// the element.</param>
		/// <returns>True if the type handles reading the element at the reader.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Filters add no XML elements at this level. Every element is left to the base, so
			// derived filters reach CIMObject through this method.
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		/// <summary>
		/// Writes the child Xml elements for the instance.  CIM types, which are not subclasses of CIMObject and thus
		/// don't support the ToXml method should be written as child elements - an example is Symbol.
		/// </summary>
		/// <param name="writer">The writer stream to output Xml formatted for a CIM object.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}

		/// <summary>
		/// Adds CIMVoxelFilter specific properties to the passed JObject
		/// </summary>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		/// <param name="jObject">JObject to add properties to</param>
		/// <param name="settings">Contains the ArcGIS version to serialize to and a flag indicating whether to skip default values</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// No JSON properties of its own. The keys written are exactly what the base writes
			// plus whatever a derived filter adds.
			base.Serialize(jObject, settings);
		}

		/// <summary>
		/// Sets CIMVoxelFilter specific properties from a JObject
		/// </summary>
		/// <param name="jObject">JObject to get properties from</param>
		/// <param name="settings">Contains the ArcGIS version that was used to serialize the JSON</param>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMVoxelFilter"/> class.
		/// </summary>
		protected CIMVoxelFilter()
		{
		}

		#region ISerializationBase implementation
		/// <summary>
		/// Implementation of deserialization of a CIMVoxelFilter object from a stream.
		/// </summary>
		/// <param name="reader">The reader stream from which to read.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Reads no fields, so a derived filter's binary data follows the base fields directly.
			// Adding a field here would shift every derived layout.
			base.Deserialize(reader);
		}

		/// <summary>
		/// Implementation of serialization for a CIMVoxelFilter object to a stream.
		/// </summary>
		/// <param name="writer">The writer stream to which to write.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// This abstract type has no CLSID and ignores writeCLSID. A concrete type writes its
			// own GUID before calling down, and false is passed so the base writes none either.
			base.Serialize(writer, false);
		}
		#endregion
	}
}
