/*
 * Holds the common state of a layout element (anchor, lock flags, name, visibility, rotation and
 * its center, custom properties and group expansion) and carries it through three formats: XML,
 * JSON and a binary stream. Each format has a read and a write method that first delegates to
 * CIMObject and then handles these nine fields, so base data always comes before this class's
 * data. Property setters store the value and raise a change notification, while every read path
 * assigns the backing fields directly, so loading an element raises no notifications. The private
 * fields at the end supply the values a fresh element has before any read.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;
using Shared = ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMElement : CIMObject
  {
		#region XML Elements and Constants
		/// <summary>
		/// These names serve twice: as XML element tags in ReadXmlElement and WriteXmlElements, and
		/// as the name passed to RaisePropertyChanged. Each matches its property name, so renaming
		/// one changes both the XML format and the notification.
		/// </summary>
		private const string _xml_element_Anchor = @"Anchor";
		private const string _xml_element_Locked = @"Locked";
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_Visible = @"Visible";
		private const string _xml_element_Rotation = @"Rotation";
		private const string _xml_element_RotationCenter = @"RotationCenter";
		private const string _xml_element_LockedAspectRatio = @"LockedAspectRatio";
		private const string _xml_element_CustomProperties = @"CustomProperties";
		private const string _xml_element_Expanded = @"Expanded";

		/// <summary>
		/// XML Field Definition: Anchor
		/// </summary>
		public Anchor Anchor
		{
			get => _anchor;
			// Like every setter here, this raises the notification on each assignment, even when
			// the new value equals the old one, since no comparison is made.
			set { _anchor = value; RaisePropertyChanged(_xml_element_Anchor); }
		}

		public bool Locked
		{
			get => _locked;
			set { _locked = value; RaisePropertyChanged(_xml_element_Locked); }
		}

		/// <summary>
		/// XML Field Definition: The name of the element.
		/// </summary>
		public string Name
		{
			get => _name;
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}

		/// <summary>
		/// XML Field Definition: True if the element is visible, false if it is not.
		/// </summary>
		public bool Visible
		{
			get => _visible;
			set { _visible = value; RaisePropertyChanged(_xml_element_Visible); }
		}

		/// <summary>
		/// XML Field Definition: Degree of rotation of the graphic element.
		/// </summary>
		public double Rotation
		{
			get => _rotation;
			set { _rotation = value; RaisePropertyChanged(_xml_element_Rotation); }
		}

		/// <summary>
		/// XML Field Definition: Point of rotation on the page or parent element.
		/// </summary>
		public ArcGIS.Core.Geometry.MapPoint RotationCenter
		{
			get => _rotationCenter;
			set { _rotationCenter = value; RaisePropertyChanged(_xml_element_RotationCenter); }
		}

		public bool LockedAspectRatio
		{
			get => _lockedAspectRatio;
			set { _lockedAspectRatio = value; RaisePropertyChanged(_xml_element_LockedAspectRatio); }
		}

		/// <summary>
		/// XML Field Definition: A list of custom properties of the element.
		/// </summary>
		public CIMStringMap[] CustomProperties
		{
			get => _customProperties;
			set { _customProperties = value; RaisePropertyChanged(_xml_element_CustomProperties); }
		}

		/// <summary>
		/// XML Field Definition: Indicates if the element's parent group is shown expanded (true) or as a tree node (false).
		/// </summary>
		public bool Expanded
		{
			get => _expanded;
			set { _expanded = value; RaisePropertyChanged(_xml_element_Expanded); }
		}

		/// <summary>
		/// Handles one XML element at the reader's position and returns true when it consumed it.
		/// The base class gets the first chance, then the element name is compared case-sensitively
		/// against each of the nine tags. The order of elements in the input therefore does not
		/// matter here.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Anchor)
			{
				_anchor = (Anchor)reader.ReadBasicElement<Anchor>();
				return true;
			}

			if (reader.Name == _xml_element_Locked)
			{
				_locked = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{
				_name = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Visible)
			{
				_visible = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Rotation)
			{
				_rotation = (double)reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_RotationCenter)
			{
				_rotationCenter = (ArcGIS.Core.Geometry.MapPoint)reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
				return true;
			}

			if (reader.Name == _xml_element_LockedAspectRatio)
			{
				_lockedAspectRatio = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_CustomProperties)
			{
				_customProperties = (CIMStringMap[])reader.ReadCIMArrayElement<CIMStringMap>();
				return true;
			}

			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			// An unmatched name returns false and leaves every field unchanged, so the element is
			// left to the caller.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then all nine fields in a fixed order;
			// ReadXmlElement accepts them in any order.
			base.WriteXmlElements(writer);

			writer.WriteElement<Anchor>(_xml_element_Anchor, _anchor);

			writer.WriteElement<bool>(_xml_element_Locked, _locked);

			writer.WriteElement<string>(_xml_element_Name, _name);

			writer.WriteElement<bool>(_xml_element_Visible, _visible);

			writer.WriteElement<double>(_xml_element_Rotation, _rotation);

			writer.WriteGeometryElement<ArcGIS.Core.Geometry.MapPoint>(_xml_element_RotationCenter, _rotationCenter);

			writer.WriteElement<bool>(_xml_element_LockedAspectRatio, _lockedAspectRatio);

			writer.WriteArrayElement<CIMStringMap>(_xml_element_CustomProperties, _customProperties);

			writer.WriteElement<bool>(_xml_element_Expanded, _expanded);
		}

		#endregion

		/// <summary>
		/// JSON keys are a separate set of names from the XML tags, so the two formats' names can
		/// change independently.
		/// </summary>
		private const string _json_property_anchor = @"anchor";
		private const string _json_property_locked = @"locked";
		private const string _json_property_name = @"name";
		private const string _json_property_visible = @"visible";
		private const string _json_property_rotation = @"rotation";
		private const string _json_property_rotationCenter = @"rotationCenter";
		private const string _json_property_lockedAspectRatio = @"lockedAspectRatio";
		private const string _json_property_customProperties = @"customProperties";
		private const string _json_property_expanded = @"expanded";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The anchor is stored as its enum member name, such as BottomLeftCorner, and is
			// assigned directly on every call rather than through a helper.
			jObject[_json_property_anchor] = _anchor.ToString();
			// The third argument of these AddValueProperty calls equals each field's initial value
			// declared below: false for locked, true for visible, 0 for rotation, and false for
			// the aspect-ratio lock and expanded.
			jObject.AddValueProperty(_json_property_locked, _locked, false, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
			jObject.AddValueProperty(_json_property_rotation, _rotation, 0, settings);
			jObject.AddExternalObjectProperty(_json_property_rotationCenter, _rotationCenter, settings);
			jObject.AddValueProperty(_json_property_lockedAspectRatio, _lockedAspectRatio, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_customProperties, _customProperties, settings);
			jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each TrySet helper receives the field by reference and writes into it directly. The
			// anchor goes through TrySetEnumMember to match the member-name form that Serialize
			// writes.
			jObject.TrySetEnumMember<Anchor>(_json_property_anchor, ref _anchor);
			jObject.TrySetSimpleMember(_json_property_locked, ref _locked);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
			jObject.TrySetSimpleMember(_json_property_rotation, ref _rotation);
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.MapPoint>(_json_property_rotationCenter, ref _rotationCenter);
			jObject.TrySetSimpleMember(_json_property_lockedAspectRatio, ref _lockedAspectRatio);
			jObject.TrySetCIMObjectArrayMember<CIMStringMap>(_json_property_customProperties, ref _customProperties, settings);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
		}

		/// <summary>
		/// Deserialize from a binary stream
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Reads fields in exactly the order Serialize writes them: base data, anchor as Int32,
			// locked, name with a character-count length, visible, rotation as a double, rotation
			// center, locked aspect ratio, custom properties, expanded. A change to the order in
			// one method must be mirrored in the other. Otherwise every field after the change is
			// read from the wrong bytes.
			base.Deserialize(reader);

			// The Int32 is cast straight to Anchor, and C# performs no range check. A number with
			// no named member still loads as an Anchor value.
			_anchor = (Anchor)reader.ReadInt32();

			_locked = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);

			_name = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);

			_visible = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);

			_rotation = reader.ReadDouble();

			// The rotation center and, below, the custom property array are filled through ref
			// parameters instead of return values.
			Core.Internal.CIM.BinaryUtil.ReadGeometry(ref _rotationCenter, reader);

			_lockedAspectRatio = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);

			Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _customProperties, reader);

			_expanded = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serialize to a binary stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="writeCLSID"></param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Base data goes first with writeCLSID set to false, independent of this method's own
			// argument, so the stream layout matches what Deserialize reads after its base call.
			base.Serialize(writer, false);

			// Convert.ToInt32 writes the anchor's numeric value, which is the form Deserialize
			// casts back.
			writer.Write(System.Convert.ToInt32(_anchor));

			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_locked, writer);

			Core.Internal.CIM.BinaryUtil.WriteString(_name, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);

			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_visible, writer);

			writer.Write(_rotation);

			Core.Internal.CIM.BinaryUtil.WriteGeometry(_rotationCenter, writer);

			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_lockedAspectRatio, writer);

			Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_customProperties, writer);

			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_expanded, writer);
		}

		/// <summary>
		/// These initial values define a new element: anchored at the bottom-left corner, unlocked,
		/// visible, unrotated and collapsed. It has no name, rotation center or custom properties
		/// until a setter or a read assigns them.
		/// </summary>
		private Anchor _anchor = Anchor.BottomLeftCorner;
		private bool _locked = false;
		private string _name;
		private bool _visible = true;
		private double _rotation = 0;
		private ArcGIS.Core.Geometry.MapPoint _rotationCenter;
		private bool _lockedAspectRatio = false;
		private CIMStringMap[] _customProperties;
		private bool _expanded = false;
	}
}
