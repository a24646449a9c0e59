/*
 * Holds the settings for a line or polygon obstacle in the Profile window: a ground display option
 * plus a regular and a substitute symbol reference. Each setter stores its field and passes the
 * matching XML element constant to RaisePropertyChanged. The three fields are saved and loaded as
 * XML by element name, as JSON by property name, and as binary in a fixed order after an optional
 * class Guid. In each format the base class handles its own fields first.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{  
	/// <summary>
	/// A polygon or line obstacle that displays in the Profile window.
	/// </summary>
	public class CIMProfilePolyObstacle : CIMProfileObstacle
	{
		/// <summary>
		/// This field starts as Max rather than the enum's zero value. During XML loading it keeps
		/// Max unless a GroundDisplayOption element is read.
		/// </summary>
		private ProfileObstacleGroundDisplayOption _groundDisplayOption = ProfileObstacleGroundDisplayOption.Max;
		public ProfileObstacleGroundDisplayOption GroundDisplayOption
		{
			get => _groundDisplayOption;
			set
			{
				_groundDisplayOption = value;
				RaisePropertyChanged(_xml_element_GroundDisplayOption);
			}
		}
		/// <summary>
		/// the line (or outline of the polygon) obstacle symbol
		/// </summary>
		private CIMSymbolReference _obstacleSymbol;
		/// <summary>
		/// the line (or outline of the polygon) obstacle symbol
		/// </summary>
		public CIMSymbolReference ObstacleSymbol
		{
			get => _obstacleSymbol;
			set
			{
				_obstacleSymbol = value;
				RaisePropertyChanged(_xml_element_ObstacleSymbol);
			}
		}
		/// <summary>
		/// the line (or outline of the polygon) obstacle symbol that shadows the sight-line
		/// </summary>
		private CIMSymbolReference _substituteObstacleSymbol;
		/// <summary>
		/// the line (or outline of the polygon) obstacle symbol that shadows the sight-line
		/// </summary>
		public CIMSymbolReference SubstituteObstacleSymbol
		{
			get => _substituteObstacleSymbol;
			set
			{
				_substituteObstacleSymbol = value;
				RaisePropertyChanged(_xml_element_SubstituteObstacleSymbol);
			}
		}

		#region XML
		private const string _xml_element_GroundDisplayOption = "GroundDisplayOption";
		private const string _xml_element_ObstacleSymbol = "ObstacleSymbol";
		private const string _xml_element_SubstituteObstacleSymbol = "SubstituteObstacleSymbol";
			
		///<inheritdoc/>
		protected override bool ReadXmlElement(XmlReader reader)
		{			
			// Base elements are tried first. The branches below assign the backing fields
			// directly, so no change notification is raised, and a return of false means the name
			// matched none of the three elements.
			if (base.ReadXmlElement(reader))
				{ return true; }
			if (reader.Name == _xml_element_GroundDisplayOption)
				{
							_groundDisplayOption = reader.ReadBasicElement<ProfileObstacleGroundDisplayOption>();
				return true;
				}
			if (reader.Name == _xml_element_ObstacleSymbol)
				{
							_obstacleSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			if (reader.Name == _xml_element_SubstituteObstacleSymbol)
				{
							_substituteObstacleSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
				}
			return false;
		}

		///<inheritdoc/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_GroundDisplayOption, _groundDisplayOption);
			writer.WriteElement(_xml_element_ObstacleSymbol, _obstacleSymbol);
			writer.WriteElement(_xml_element_SubstituteObstacleSymbol, _substituteObstacleSymbol);
		}
		#endregion
		
		#region JSON
		private const string _json_property_groundDisplayOption = "groundDisplayOption";
		private const string _json_property_obstacleSymbol = "obstacleSymbol";
		private const string _json_property_substituteObstacleSymbol = "substituteObstacleSymbol";
			
		///<inheritdoc/>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The option is written by enum name through ToString. A value that names no member
			// would appear as its number.
			jObject[_json_property_groundDisplayOption] = _groundDisplayOption.ToString();
			jObject.AddCIMObjectProperty(_json_property_obstacleSymbol, _obstacleSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_substituteObstacleSymbol, _substituteObstacleSymbol, settings);
		}

		///<inheritdoc/>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The fields go by ref to the TrySet helpers, which bypass the setters and their
			// notifications.
			jObject.TrySetEnumMember<ProfileObstacleGroundDisplayOption>(_json_property_groundDisplayOption, ref _groundDisplayOption);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_obstacleSymbol, ref _obstacleSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_substituteObstacleSymbol, ref _substituteObstacleSymbol, settings);
		}

		///<inheritdoc/>
		public static new CIMProfilePolyObstacle FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// This hides the base FromJson with new, so the result is typed as
			// CIMProfilePolyObstacle.
			return JsonUtils.FromJson<CIMProfilePolyObstacle>(json, settings);
		}

		/// <inheritdoc/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Deep clone a <see cref="CIMProfilePolyObstacle"/> object.
		/// </summary>
		/// <returns>A new deep cloned <see cref="CIMProfilePolyObstacle"/> object</returns>
		public new CIMProfilePolyObstacle Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		
		#region Binary
		
		/// <summary>
		/// This Guid is distinct from the point obstacle's. Serialize writes it ahead of the data
		/// when writeCLSID is true.
		/// </summary>
		internal new static Guid CLSID => _clsid;
		private static Guid _clsid { get; } = new Guid("038F73D9-EBCC-49E6-B322-6A956B574FF7");
		
		///<inheritdoc/>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// No Guid is read here. The base fields come first, then the option as Int32 and the
			// two symbols, mirroring Serialize's order. The Int32 cast also accepts numbers that
			// name no member.
			base.Deserialize(reader);
						_groundDisplayOption = (ProfileObstacleGroundDisplayOption)reader.ReadInt32();
			// The as cast turns a returned object of another type into null instead of throwing.
			_obstacleSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_substituteObstacleSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

		///<inheritdoc/>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The base is told not to write its own Guid, so a top-level write produces this
			// class's Guid, the base fields, the option as Int32, then ObstacleSymbol and
			// SubstituteObstacleSymbol.
			if(writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
						writer.Write(Convert.ToInt32(_groundDisplayOption));
			BinaryUtil.WriteCIMObject(_obstacleSymbol, writer);
			BinaryUtil.WriteCIMObject(_substituteObstacleSymbol, writer);
		}
			#endregion

		
	}
}
