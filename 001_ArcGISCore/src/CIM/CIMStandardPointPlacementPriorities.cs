using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	///  Point Placement Priorities, Standard method
	/// </summary>
	public class CIMStandardPointPlacementPriorities : CIMObject
	{
		#region Xml and Json Constant Element Name Strings

		private const string _xml_element_AboveLeft = @"AboveLeft";
		private const string _xml_element_AboveCenter = @"AboveCenter";
		private const string _xml_element_AboveRight = @"AboveRight";
		private const string _xml_element_CenterLeft = @"CenterLeft";
		private const string _xml_element_CenterRight = @"CenterRight";
		private const string _xml_element_BelowLeft = @"BelowLeft";
		private const string _xml_element_BelowCenter = @"BelowCenter";
		private const string _xml_element_BelowRight = @"BelowRight";

		private const string _json_property_aboveLeft = @"aboveLeft";
		private const string _json_property_aboveCenter = @"aboveCenter";
		private const string _json_property_aboveRight = @"aboveRight";
		private const string _json_property_centerLeft = @"centerLeft";
		private const string _json_property_centerRight = @"centerRight";
		private const string _json_property_belowLeft = @"belowLeft";
		private const string _json_property_belowCenter = @"belowCenter";
		private const string _json_property_belowRight = @"belowRight";

		#endregion

		#region Private Members

		/// <summary>
		/// Default priorities for the eight positions around the point. They are used for a fresh
		/// instance and for any value that the XML or JSON input does not supply. The JSON defaults
		/// passed in Serialize must match these.
		/// </summary>
		private int _aboveLeft = 2;
		private int _aboveCenter = 2;
		private int _aboveRight = 1;
		private int _centerLeft = 3;
		private int _centerRight = 2;
		private int _belowLeft = 3;
		private int _belowCenter = 3;
		private int _belowRight = 2;

		#endregion

		#region Public Properties

		///<summary>
		///Above-left position priority
		///</summary>
		public int AboveLeft
		{
			get { return _aboveLeft; }
			set
			{
				_aboveLeft = value;
				// The XML element name is also the property name, so the name raised in the change
				// notification matches the public property name.
				RaisePropertyChanged(_xml_element_AboveLeft);
			}
		}

		///<summary>
		///Above-center position priority
		///</summary>
		public int AboveCenter
		{
			get { return _aboveCenter; }
			set
			{
				_aboveCenter = value;
				RaisePropertyChanged(_xml_element_AboveCenter);
			}
		}

		///<summary>
		///Above-right position priority
		///</summary>
		public int AboveRight
		{
			get { return _aboveRight; }
			set
			{
				_aboveRight = value;
				RaisePropertyChanged(_xml_element_AboveRight);
			}
		}

		///<summary>
		///Centered-left position priority
		///</summary>
		public int CenterLeft
		{
			get { return _centerLeft; }
			set
			{
				_centerLeft = value;
				RaisePropertyChanged(_xml_element_CenterLeft);
			}
		}

		///<summary>
		///Centered-right position priority
		///</summary>
		public int CenterRight
		{
			get { return _centerRight; }
			set
			{
				_centerRight = value;
				RaisePropertyChanged(_xml_element_CenterRight);
			}
		}

		///<summary>
		///Below-left position priority
		///</summary>
		public int BelowLeft
		{
			get { return _belowLeft; }
			set
			{
				_belowLeft = value;
				RaisePropertyChanged(_xml_element_BelowLeft);
			}
		}

		///<summary>
		///Below-center position priority
		///</summary>
		public int BelowCenter
		{
			get { return _belowCenter; }
			set
			{
				_belowCenter = value;
				RaisePropertyChanged(_xml_element_BelowCenter);
			}
		}

		///<summary>
		///Below-right position priority
		///</summary>
		public int BelowRight
		{
			get { return _belowRight; }
			set
			{
				_belowRight = value;
				RaisePropertyChanged(_xml_element_BelowRight);
			}
		}

		#endregion

		#region Xml

		/// <summary>
		/// Read an element into the class.
		/// This is a recursive function that will loop through the entire xml definition and populate the object.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader" /> to read the xml from.</param>
		/// <returns>True if read onto a known element, false if not able to read the element.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. Any name it claims is never
			// tested against the eight position names below.
			if (base.ReadXmlElement(reader))
				return true;

			// Element names are compared with exact, case-sensitive string equality against the
			// XML constants. An element that matches none of them leaves every field unchanged and
			// returns false.
			if (reader.Name == _xml_element_AboveLeft)
			{
				_aboveLeft = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_AboveCenter)
			{
				_aboveCenter = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_AboveRight)
			{
				_aboveRight = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_CenterLeft)
			{
				_centerLeft = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_CenterRight)
			{
				_centerRight = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_BelowLeft)
			{
				_belowLeft = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_BelowCenter)
			{
				_belowCenter = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_BelowRight)
			{
				_belowRight = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serializes the members of <see cref="CIMStandardPointPlacementPriorities" /> instance to a xml writer.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter" /> being written to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The eight positions are written in the same order as the binary format, after the
			// base-class elements.
			writer.WriteElement<int>(_xml_element_AboveLeft, _aboveLeft, false);
			writer.WriteElement<int>(_xml_element_AboveCenter, _aboveCenter, false);
			writer.WriteElement<int>(_xml_element_AboveRight, _aboveRight, false);
			writer.WriteElement<int>(_xml_element_CenterLeft, _centerLeft, false);
			writer.WriteElement<int>(_xml_element_CenterRight, _centerRight, false);
			writer.WriteElement<int>(_xml_element_BelowLeft, _belowLeft, false);
			writer.WriteElement<int>(_xml_element_BelowCenter, _belowCenter, false);
			writer.WriteElement<int>(_xml_element_BelowRight, _belowRight, false);
		}
		#endregion

		#region JSON

		/// <summary>
		/// Serializes the members of <see cref="CIMStandardPointPlacementPriorities" /> instance to a json object.
		/// </summary>
		/// <param name="jObject">A json object being written to.</param>		
		/// <param name="settings">Optional json settings for what should and should not be written out.</param>		
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The third argument is the default for that position and repeats the field
			// initializers (2,2,1,3,2,3,3,2). AddValueProperty receives the default along with the
			// settings, so output can depend on whether the value equals it. If a field
			// initializer changes, the matching number here must change too.
			jObject.AddValueProperty(_json_property_aboveLeft, _aboveLeft, 2, settings);
			jObject.AddValueProperty(_json_property_aboveCenter, _aboveCenter, 2, settings);
			jObject.AddValueProperty(_json_property_aboveRight, _aboveRight, 1, settings);
			jObject.AddValueProperty(_json_property_centerLeft, _centerLeft, 3, settings);
			jObject.AddValueProperty(_json_property_centerRight, _centerRight, 2, settings);
			jObject.AddValueProperty(_json_property_belowLeft, _belowLeft, 3, settings);
			jObject.AddValueProperty(_json_property_belowCenter, _belowCenter, 3, settings);
			jObject.AddValueProperty(_json_property_belowRight, _belowRight, 2, settings);
		}

		/// <summary>
		/// Populates the members of the <see cref="CIMStandardPointPlacementPriorities" /> instance with the data contained in a json object.
		/// </summary>
		/// <param name="jObject">A json object being read from.</param>		
		/// <param name="settings">Optional json settings, which are ignored in this member.</param>		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// TrySetSimpleMember writes into the field by ref. When a property is absent, the
			// field keeps its current value, which for a new instance is the initializer default.
			jObject.TrySetSimpleMember<int>(_json_property_aboveLeft, ref _aboveLeft);
			jObject.TrySetSimpleMember<int>(_json_property_aboveCenter, ref _aboveCenter);
			jObject.TrySetSimpleMember<int>(_json_property_aboveRight, ref _aboveRight);
			jObject.TrySetSimpleMember<int>(_json_property_centerLeft, ref _centerLeft);
			jObject.TrySetSimpleMember<int>(_json_property_centerRight, ref _centerRight);
			jObject.TrySetSimpleMember<int>(_json_property_belowLeft, ref _belowLeft);
			jObject.TrySetSimpleMember<int>(_json_property_belowCenter, ref _belowCenter);
			jObject.TrySetSimpleMember<int>(_json_property_belowRight, ref _belowRight);
		}

		/// <summary>
		/// Populate the <see cref="CIMStandardPointPlacementPriorities" /> instance with data contained in a json string.
		/// </summary>
		/// <param name="json">A json string containing the data that will be used read from.</param>
		/// <returns>Instance of the object.</returns>
		public static CIMStandardPointPlacementPriorities FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMStandardPointPlacementPriorities>(json, settings);
		}

		/// <summary>
		/// Generate a JSON string representing this instance.
		/// </summary>
		/// <returns>A JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a clone of this instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public CIMStandardPointPlacementPriorities Clone()
		{
			// The copy is produced by ProJsonUtils.Clone, so only state that goes through the JSON
			// Serialize/Deserialize pair ends up in the clone.
			return ProJsonUtils.Clone<CIMStandardPointPlacementPriorities>(this);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Reads the eight values in the same fixed order that Serialize(BinaryWriter) writes them,
		/// each as a 4-byte Int32. Reordering, adding or removing a field on one side only shifts
		/// every later value and corrupts the read.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_aboveLeft = reader.ReadInt32();
			_aboveCenter = reader.ReadInt32();
			_aboveRight = reader.ReadInt32();
			_centerLeft = reader.ReadInt32();
			_centerRight = reader.ReadInt32();
			_belowLeft = reader.ReadInt32();
			_belowCenter = reader.ReadInt32();
			_belowRight = reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// A caller that writes the class id itself, or does not need it, passes false. The
			// stream then starts directly with the base-class data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passes false so the base class does not write a second class id. This object's
			// CLSID, when wanted, has already been written just above.
			base.Serialize(writer, false);

			writer.Write(_aboveLeft);
			writer.Write(_aboveCenter);
			writer.Write(_aboveRight);
			writer.Write(_centerLeft);
			writer.Write(_centerRight);
			writer.Write(_belowLeft);
			writer.Write(_belowCenter);
			writer.Write(_belowRight);
		}

		/// <summary>
		/// Identifies this type in the binary stream. It must stay constant for data that has
		/// already been written to remain readable.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(313182303u, 37454, 18964, 156, 72, 189, 88, 183, 130, 94, 82);
		#endregion
	}
}
