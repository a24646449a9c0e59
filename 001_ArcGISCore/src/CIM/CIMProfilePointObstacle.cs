/*
 * Holds the settings for a point obstacle in the Profile window: a marker location, a flag for
 * showing only shadowing obstacles, and four regular plus four substitute symbol references. Each
 * property setter stores its backing field and then calls RaisePropertyChanged with the matching
 * XML element constant. The same ten fields are saved and loaded in three formats: XML matched by
 * element name, JSON by property name, and a binary stream in a fixed order. In every format the
 * inherited fields are handled by the base class before this class's own fields.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{  
	/// <summary>
	/// A point obstacle that displays in the Profile window.
	/// </summary>
	public class CIMProfilePointObstacle : CIMProfileObstacle
	{
		/// <summary>
		/// This field has no initializer, so a new object starts at the enum value 0. During XML
		/// loading it keeps that value unless a MarkerLocation element is read.
		/// </summary>
		private ProfileObstacleMarkerLocation _markerLocation;
		public ProfileObstacleMarkerLocation MarkerLocation
		{
			get => _markerLocation;
			// Every setter in this class stores the field and then passes its XML element constant
			// to RaisePropertyChanged, so that constant is also the name used for the
			// notification.
			set
			{
				_markerLocation = value;
				RaisePropertyChanged(_xml_element_MarkerLocation);
			}
		}
		/// <summary>
		/// the point obstacle dashed base symbol
		/// </summary>
		private CIMSymbolReference _obstacleBaseSymbol;
		/// <summary>
		/// the point obstacle dashed base symbol
		/// </summary>
		public CIMSymbolReference ObstacleBaseSymbol
		{
			get => _obstacleBaseSymbol;
			set
			{
				_obstacleBaseSymbol = value;
				RaisePropertyChanged(_xml_element_ObstacleBaseSymbol);
			}
		}
		/// <summary>
		/// the point obstacle solid line symbol
		/// </summary>
		private CIMSymbolReference _obstacleHeightSymbol;
		/// <summary>
		/// the point obstacle solid line symbol
		/// </summary>
		public CIMSymbolReference ObstacleHeightSymbol
		{
			get => _obstacleHeightSymbol;
			set
			{
				_obstacleHeightSymbol = value;
				RaisePropertyChanged(_xml_element_ObstacleHeightSymbol);
			}
		}
		/// <summary>
		/// the point obstacle marker symbol
		/// </summary>
		private CIMSymbolReference _obstacleMarkerSymbol;
		/// <summary>
		/// the point obstacle marker symbol
		/// </summary>
		public CIMSymbolReference ObstacleMarkerSymbol
		{
			get => _obstacleMarkerSymbol;
			set
			{
				_obstacleMarkerSymbol = value;
				RaisePropertyChanged(_xml_element_ObstacleMarkerSymbol);
			}
		}
		/// <summary>
		/// the point obstacle text symbol
		/// </summary>
		private CIMSymbolReference _obstacleTextSymbol;
		/// <summary>
		/// the point obstacle text symbol
		/// </summary>
		public CIMSymbolReference ObstacleTextSymbol
		{
			get => _obstacleTextSymbol;
			set
			{
				_obstacleTextSymbol = value;
				RaisePropertyChanged(_xml_element_ObstacleTextSymbol);
			}
		}
		/// <summary>
		/// This is a plain bool in memory, but the binary format writes and reads it through
		/// BinaryUtil's variant-bool helpers rather than the writer's own Write.
		/// </summary>
		private bool _showOnlyShadowingObstacles;
		/// <summary>
		/// <para>Displays only the point obstacles that shadow the sight-line.</para>
		/// </summary>
		public bool ShowOnlyShadowingObstacles
		{
			get => _showOnlyShadowingObstacles;
			set
			{
				_showOnlyShadowingObstacles = value;
				RaisePropertyChanged(_xml_element_ShowOnlyShadowingObstacles);
			}
		}
		/// <summary>
		/// the point obstacle dashed base symbol that shadows the sight-line
		/// </summary>
		private CIMSymbolReference _substituteObstacleBaseSymbol;
		/// <summary>
		/// the point obstacle dashed base symbol that shadows the sight-line
		/// </summary>
		public CIMSymbolReference SubstituteObstacleBaseSymbol
		{
			get => _substituteObstacleBaseSymbol;
			set
			{
				_substituteObstacleBaseSymbol = value;
				RaisePropertyChanged(_xml_element_SubstituteObstacleBaseSymbol);
			}
		}
		/// <summary>
		/// the point obstacle solid line symbol that shadows the sight-line
		/// </summary>
		private CIMSymbolReference _substituteObstacleHeightSymbol;
		/// <summary>
		/// the point obstacle solid line symbol that shadows the sight-line
		/// </summary>
		public CIMSymbolReference SubstituteObstacleHeightSymbol
		{
			get => _substituteObstacleHeightSymbol;
			set
			{
				_substituteObstacleHeightSymbol = value;
				RaisePropertyChanged(_xml_element_SubstituteObstacleHeightSymbol);
			}
		}
		/// <summary>
		/// the point obstacle marker symbol that shadows the sight-line
		/// </summary>
		private CIMSymbolReference _substituteObstacleMarkerSymbol;
		/// <summary>
		/// the point obstacle marker symbol that shadows the sight-line
		/// </summary>
		public CIMSymbolReference SubstituteObstacleMarkerSymbol
		{
			get => _substituteObstacleMarkerSymbol;
			set
			{
				_substituteObstacleMarkerSymbol = value;
				RaisePropertyChanged(_xml_element_SubstituteObstacleMarkerSymbol);
			}
		}
		/// <summary>
		/// the point obstacle text symbol that shadows the sight-line
		/// </summary>
		private CIMSymbolReference _substituteObstacleTextSymbol;
		/// <summary>
		/// the point obstacle text symbol that shadows the sight-line
		/// </summary>
		public CIMSymbolReference SubstituteObstacleTextSymbol
		{
			get => _substituteObstacleTextSymbol;
			set
			{
				_substituteObstacleTextSymbol = value;
				RaisePropertyChanged(_xml_element_SubstituteObstacleTextSymbol);
			}
		}

		#region XML
		/// <summary>
		/// These constants serve as XML tags and as the names the setters pass to
		/// RaisePropertyChanged, so renaming one changes both the stored XML and the notification.
		/// </summary>
		private const string _xml_element_MarkerLocation = "MarkerLocation";
		private const string _xml_element_ObstacleBaseSymbol = "ObstacleBaseSymbol";
		private const string _xml_element_ObstacleHeightSymbol = "ObstacleHeightSymbol";
		private const string _xml_element_ObstacleMarkerSymbol = "ObstacleMarkerSymbol";
		private const string _xml_element_ObstacleTextSymbol = "ObstacleTextSymbol";
		private const string _xml_element_ShowOnlyShadowingObstacles = "ShowOnlyShadowingObstacles";
		private const string _xml_element_SubstituteObstacleBaseSymbol = "SubstituteObstacleBaseSymbol";
		private const string _xml_element_SubstituteObstacleHeightSymbol = "SubstituteObstacleHeightSymbol";
		private const string _xml_element_SubstituteObstacleMarkerSymbol = "SubstituteObstacleMarkerSymbol";
		private const string _xml_element_SubstituteObstacleTextSymbol = "SubstituteObstacleTextSymbol";
			
		///<inheritdoc/>
		protected override bool ReadXmlElement(XmlReader reader)
		{			
			// The base class gets the first chance at each element, and this method stops as soon
			// as the base claims the name, so an inherited element is not matched again below.
			if (base.ReadXmlElement(reader))
				{ return true; }
			// Each branch reads directly into the backing field rather than through the property,
			// so loading from XML raises no change notifications. The final return of false tells
			// the caller that the name matched none of the ten elements.
			if (reader.Name == _xml_element_MarkerLocation)
				{
							_markerLocation = reader.ReadBasicElement<ProfileObstacleMarkerLocation>();
				return true;
				}
			if (reader.Name == _xml_element_ObstacleBaseSymbol)
				{
							_obstacleBaseSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_ObstacleHeightSymbol)
				{
							_obstacleHeightSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_ObstacleMarkerSymbol)
				{
							_obstacleMarkerSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_ObstacleTextSymbol)
				{
							_obstacleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_ShowOnlyShadowingObstacles)
				{
							_showOnlyShadowingObstacles = reader.ReadBasicElement<bool>();
				return true;
				}
			if (reader.Name == _xml_element_SubstituteObstacleBaseSymbol)
				{
							_substituteObstacleBaseSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_SubstituteObstacleHeightSymbol)
				{
							_substituteObstacleHeightSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_SubstituteObstacleMarkerSymbol)
				{
							_substituteObstacleMarkerSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_SubstituteObstacleTextSymbol)
				{
							_substituteObstacleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			return false;
		}

		///<inheritdoc/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's ten in a fixed order. Reading
			// matches by name, so ReadXmlElement does not depend on this order, unlike the binary
			// format.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MarkerLocation, _markerLocation);
			writer.WriteElement(_xml_element_ObstacleBaseSymbol, _obstacleBaseSymbol);
			writer.WriteElement(_xml_element_ObstacleHeightSymbol, _obstacleHeightSymbol);
			writer.WriteElement(_xml_element_ObstacleMarkerSymbol, _obstacleMarkerSymbol);
			writer.WriteElement(_xml_element_ObstacleTextSymbol, _obstacleTextSymbol);
			writer.WriteElement(_xml_element_ShowOnlyShadowingObstacles, _showOnlyShadowingObstacles);
			writer.WriteElement(_xml_element_SubstituteObstacleBaseSymbol, _substituteObstacleBaseSymbol);
			writer.WriteElement(_xml_element_SubstituteObstacleHeightSymbol, _substituteObstacleHeightSymbol);
			writer.WriteElement(_xml_element_SubstituteObstacleMarkerSymbol, _substituteObstacleMarkerSymbol);
			writer.WriteElement(_xml_element_SubstituteObstacleTextSymbol, _substituteObstacleTextSymbol);
		}
		#endregion
		
		#region JSON
		/// <summary>
		/// The JSON property names are separate constants from the XML element names and differ
		/// from them only by a lower-case first letter.
		/// </summary>
		private const string _json_property_markerLocation = "markerLocation";
		private const string _json_property_obstacleBaseSymbol = "obstacleBaseSymbol";
		private const string _json_property_obstacleHeightSymbol = "obstacleHeightSymbol";
		private const string _json_property_obstacleMarkerSymbol = "obstacleMarkerSymbol";
		private const string _json_property_obstacleTextSymbol = "obstacleTextSymbol";
		private const string _json_property_showOnlyShadowingObstacles = "showOnlyShadowingObstacles";
		private const string _json_property_substituteObstacleBaseSymbol = "substituteObstacleBaseSymbol";
		private const string _json_property_substituteObstacleHeightSymbol = "substituteObstacleHeightSymbol";
		private const string _json_property_substituteObstacleMarkerSymbol = "substituteObstacleMarkerSymbol";
		private const string _json_property_substituteObstacleTextSymbol = "substituteObstacleTextSymbol";
			
		///<inheritdoc/>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enum is stored by name through ToString. A value that matches no member would be
			// written as its number instead, because that is how enum ToString behaves.
			jObject[_json_property_markerLocation] = _markerLocation.ToString();
			jObject.AddCIMObjectProperty(_json_property_obstacleBaseSymbol, _obstacleBaseSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_obstacleHeightSymbol, _obstacleHeightSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_obstacleMarkerSymbol, _obstacleMarkerSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_obstacleTextSymbol, _obstacleTextSymbol, settings);
			// The flag goes through AddValueProperty with an extra false argument, while each
			// symbol reference goes through AddCIMObjectProperty with the settings.
			jObject.AddValueProperty(_json_property_showOnlyShadowingObstacles, _showOnlyShadowingObstacles, false, settings);
			jObject.AddCIMObjectProperty(_json_property_substituteObstacleBaseSymbol, _substituteObstacleBaseSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_substituteObstacleHeightSymbol, _substituteObstacleHeightSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_substituteObstacleMarkerSymbol, _substituteObstacleMarkerSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_substituteObstacleTextSymbol, _substituteObstacleTextSymbol, settings);
		}

		///<inheritdoc/>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each TrySet helper receives its field by ref, so it writes the field directly and
			// never runs the setters or their change notifications.
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember<ProfileObstacleMarkerLocation>(_json_property_markerLocation, ref _markerLocation);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_obstacleBaseSymbol, ref _obstacleBaseSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_obstacleHeightSymbol, ref _obstacleHeightSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_obstacleMarkerSymbol, ref _obstacleMarkerSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_obstacleTextSymbol, ref _obstacleTextSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_showOnlyShadowingObstacles, ref _showOnlyShadowingObstacles);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_substituteObstacleBaseSymbol, ref _substituteObstacleBaseSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_substituteObstacleHeightSymbol, ref _substituteObstacleHeightSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_substituteObstacleMarkerSymbol, ref _substituteObstacleMarkerSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_substituteObstacleTextSymbol, ref _substituteObstacleTextSymbol, settings);
		}

		///<inheritdoc/>
		public static new CIMProfilePointObstacle FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// This is declared with new to hide the base FromJson, so the result is typed as
			// CIMProfilePointObstacle instead of the base type.
			return JsonUtils.FromJson<CIMProfilePointObstacle>(json, settings);
		}

		/// <inheritdoc/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Deep clone a <see cref="CIMProfilePointObstacle"/> object.
		/// </summary>
		/// <returns>A new deep cloned <see cref="CIMProfilePointObstacle"/> object</returns>
		public new CIMProfilePointObstacle Clone()
		{
			// Because Clone is declared with new rather than override, a call through a base-typed
			// reference runs the base Clone, not this one.
			return ProJsonUtils.Clone(this);
		}
		#endregion
		
		#region Binary
		
		/// <summary>
		/// This hides the base CLSID. Serialize writes this Guid ahead of the data when writeCLSID
		/// is true.
		/// </summary>
		internal new static Guid CLSID => _clsid;
		/// <summary>
		/// The value is created once for the type. Changing it changes the identifier written into
		/// every binary stream of this class.
		/// </summary>
		private static Guid _clsid { get; } = new Guid("6B21437F-E72C-42A8-9104-56A7EC0FD804");
		
		///<inheritdoc/>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// No Guid is read here. The method starts with the base fields, then reads the ten
			// fields in exactly the order Serialize writes them, so adding or moving a field means
			// changing both methods together.
			base.Deserialize(reader);
						// A raw Int32 cast to the enum succeeds even when the number names no
						// member, so such a value passes through unchecked.
						_markerLocation = (ProfileObstacleMarkerLocation)reader.ReadInt32();
			// The as cast turns a returned object of any other type into null instead of throwing.
			_obstacleBaseSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_obstacleHeightSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_obstacleMarkerSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_obstacleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_showOnlyShadowingObstacles = BinaryUtil.ReadVariantBool(reader, true);
			_substituteObstacleBaseSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_substituteObstacleHeightSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_substituteObstacleMarkerSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_substituteObstacleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

		///<inheritdoc/>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The Guid is written only when the caller asks for it. The base call passes false, so
			// a top-level write produces this class's Guid, the base fields, the marker location
			// as Int32, four symbols, the flag, and then the four substitute symbols.
			if(writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
						// Convert.ToInt32 stores the enum's underlying number, which is the form
						// Deserialize casts back.
						writer.Write(Convert.ToInt32(_markerLocation));
			BinaryUtil.WriteCIMObject(_obstacleBaseSymbol, writer);
			BinaryUtil.WriteCIMObject(_obstacleHeightSymbol, writer);
			BinaryUtil.WriteCIMObject(_obstacleMarkerSymbol, writer);
			BinaryUtil.WriteCIMObject(_obstacleTextSymbol, writer);
			BinaryUtil.WriteVariantBool(_showOnlyShadowingObstacles, writer);
			BinaryUtil.WriteCIMObject(_substituteObstacleBaseSymbol, writer);
			BinaryUtil.WriteCIMObject(_substituteObstacleHeightSymbol, writer);
			BinaryUtil.WriteCIMObject(_substituteObstacleMarkerSymbol, writer);
			BinaryUtil.WriteCIMObject(_substituteObstacleTextSymbol, writer);
		}
			#endregion

		
	}
}
