/*
 * Holds the settings shared by every symbol layer: the animations, the geometric effects, the
 * enable flag, the name, the color lock, the primitive name and the overprint flag. Each setter
 * stores its value and raises a property change named after the field's XML element. The type
 * serializes to XML, JSON and binary. Each path lets the base class handle its part first and then
 * handles these fields in one fixed order. For binary, that order is the only thing that links
 * reads to writes, so the reader and the writer must keep the same order.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	#region CIMSymbolLayer
	/// <summary>
	/// CIM symbol layer that is common to all symbol layer types.
	/// </summary>
	public abstract class CIMSymbolLayer : CIMObject
	{
		#region Constructors
		/// <summary>
		/// The constructor is protected because the class is abstract, so instances only come from
		/// derived layer types.
		/// </summary>
		protected CIMSymbolLayer()
		   : base()
		{
		}
		#endregion
		#region Public Properties
		#region Xml strings
		/// <summary>
		/// These element names also serve as the property names passed to RaisePropertyChanged.
		/// Renaming one changes both the XML tag and the change notification.
		/// </summary>
		private const string _xml_element_Animations = @"Animations";
		private const string _xml_element_Effects = @"Effects";
		private const string _xml_element_Enable = @"Enable";
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_ColorLocked = @"ColorLocked";
		private const string _xml_element_PrimitiveName = @"PrimitiveName";
		private const string _xml_element_Overprint = @"Overprint";
		#endregion
		private CIMSymbolAnimation[] _animations;
		private CIMGeometricEffect[] _effects;
		/// <summary>
		/// Enable starts as true, while the other flags start as false. The JSON writer passes
		/// these same values as the defaults for the matching properties.
		/// </summary>
		private bool _enable = true;
		private string _name;
		private bool _colorLocked;
		private string _primitiveName;
		private bool _overprint;

		/// <summary>
		/// Gets/sets the symbol animations.
		/// </summary>
		public CIMSymbolAnimation[] Animations
		{
			get { return this._animations; }
			// Every setter raises the change notification with no equality check, so assigning the
			// current value again still notifies listeners.
			set { this._animations = value; RaisePropertyChanged(_xml_element_Animations); }
		}
		/// <summary>
		/// Gets/sets the geometric effects for the symbol layer.
		/// </summary>
		public CIMGeometricEffect[] Effects
		{
			get { return this._effects; }
			set { this._effects = value; RaisePropertyChanged(_xml_element_Effects); }
		}
		/// <summary>
		/// Gets/sets whether the symbol layer is enabled.
		/// </summary>
		public bool Enable
		{
			get { return this._enable; }
			set { this._enable = value; RaisePropertyChanged(_xml_element_Enable); }
		}
		/// <summary>
		/// Gets/sets the name of the symbol layer.
		/// </summary>
		public string Name
		{
			get { return this._name; }
			set { this._name = value; RaisePropertyChanged(_xml_element_Name); }
		}
		/// <summary>
		/// Gets/sets whether the symbol layer's colors are locked.
		/// </summary>
		public bool ColorLocked
		{
			get { return this._colorLocked; }
			set { this._colorLocked = value; RaisePropertyChanged(_xml_element_ColorLocked); }
		}
		/// <summary>
		/// Gets/sets the name of the style primitive representing the symbol layer. For example,
		/// this could be the name of a style library character marker.
		/// </summary>
		public string PrimitiveName
		{
			get { return this._primitiveName; }
			set { this._primitiveName = value; RaisePropertyChanged(_xml_element_PrimitiveName); }
		}
		/// <summary>
		/// Gets/sets whether the symbol is included using overprint.
		/// </summary>
		public bool Overprint
		{
			get { return this._overprint; }
			set { this._overprint = value; RaisePropertyChanged(_xml_element_Overprint); }
		}
		#endregion
		#region Xml Serialization Read and Write Methods
		/// <summary>
		/// Reads element from the Xml stream.
		/// </summary>
		/// <param name="reader"> Xml reader.</param>
		/// <returns>Read success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at the current element. If it claims the
			// element, this method stops, so a base element name is never matched against these
			// fields.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Animations)
			{
				// The array comes back from the reader in general form and is cast to the concrete
				// element type before it is stored.
				_animations = (CIMSymbolAnimation[])reader.ReadCIMArrayElement<CIMSymbolAnimation>();
				return true;
			}
			if (reader.Name == _xml_element_Effects)
			{
				_effects = (CIMGeometricEffect[])reader.ReadCIMArrayElement<CIMGeometricEffect>();
				return true;
			}
			if (reader.Name == _xml_element_Enable)
			{
				_enable = reader.ReadBasicElement<Boolean>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_ColorLocked)
			{
				_colorLocked = reader.ReadBasicElement<Boolean>();
				return true;
			}
			if (reader.Name == _xml_element_PrimitiveName)
			{
				_primitiveName = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_Overprint)
			{
				_overprint = reader.ReadBasicElement<Boolean>();
				return true;
			}

			// Returning false tells the caller that neither this class nor its base recognized the
			// element.
			return false;
		}
		/// <summary>
		/// Writes each element to Xml
		/// </summary>
		/// <param name="writer"> Xml Writer. </param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The write order follows the base elements first, then these fields in declaration
			// order.
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_Animations, _animations);
			writer.WriteArrayElement(_xml_element_Effects, _effects);
			writer.WriteElement(_xml_element_Enable, _enable);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_ColorLocked, _colorLocked);
			writer.WriteElement(_xml_element_PrimitiveName, _primitiveName);
			writer.WriteElement(_xml_element_Overprint, _overprint);
		}
		#endregion
		#region JSON Serialization Read and Write
		private const string _json_property_animations = "animations";
		private const string _json_property_effects = "effects";
		private const string _json_property_enable = "enable";
		private const string _json_property_name = "name";
		private const string _json_property_colorLocked = "colorLocked";
		private const string _json_property_primitiveName = "primitiveName";
		private const string _json_property_overprint = "overprint";
		/// <summary>
		/// Writes the current instance to Json.
		/// </summary>
		/// <param name="jObject">The Json object being written.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The two arrays are written through the CIM array helper with the settings. The three
			// flags pass defaults of true, false and false, which match their field initializers.
			jObject.AddCIMObjectArrayProperty(_json_property_animations, _animations, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_effects, _effects, settings);
			jObject.AddValueProperty(_json_property_enable, _enable, true, settings);
			// The two string properties use the overload that takes no default and no settings,
			// unlike the flags.
			jObject.AddValueProperty(_json_property_name, _name);
			jObject.AddValueProperty(_json_property_colorLocked, _colorLocked, false, settings);
			jObject.AddValueProperty(_json_property_primitiveName, _primitiveName);
			jObject.AddValueProperty(_json_property_overprint, _overprint, false, settings);
		}

		/// <summary>
		/// Reads the json.
		/// </summary>
		/// <param name="jObject">The Json object being read.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The read uses the same property-name constants as Serialize, so a JSON round trip
			// maps each property back to its own field.
			jObject.TrySetCIMObjectArrayMember(_json_property_animations, ref _animations, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_effects, ref _effects, settings);
			jObject.TrySetSimpleMember(_json_property_enable, ref _enable);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_colorLocked, ref _colorLocked);
			jObject.TrySetSimpleMember(_json_property_primitiveName, ref _primitiveName);
			jObject.TrySetSimpleMember(_json_property_overprint, ref _overprint);
		}
		#endregion

		#region Binary Reader
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The read order must mirror the binary writer exactly: animations, effects, enable,
			// name, colorLocked, primitiveName, overprint. The stream has no field tags, so moving
			// one read shifts every later field.
			BinaryUtil.ReadCIMObjectArray(ref _animations, reader);
			BinaryUtil.ReadCIMObjectArray(ref _effects, reader);
			_enable = BinaryUtil.ReadVariantBool(reader, true);
			// Strings are read with a character-count size prefix, matching the size type the
			// writer uses. Using a different size type would misread the length and every field
			// after it.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_colorLocked = BinaryUtil.ReadVariantBool(reader, true);
			_primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_overprint = BinaryUtil.ReadVariantBool(reader, true);
		}
		#endregion
		#region Binary Writer
		/// <summary>
		/// This method ignores writeCLSID and writes no class identifier. The concrete CIM types
		/// shown write their own CLSID first and then call their base with false, which this method
		/// also does.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer,
																		 bool writeCLSID = true)
		{
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(_animations, writer);
			BinaryUtil.WriteCIMObjectArray(_effects, writer);
			BinaryUtil.WriteVariantBool(_enable, writer);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_colorLocked, writer);
			BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_overprint, writer);
		}
		#endregion
	}
	#endregion
}
