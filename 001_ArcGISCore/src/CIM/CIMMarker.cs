using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using Newtonsoft.Json.Linq;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Abstract base class for all CIM markers, including point markers, path markers and fill markers.
	/// </summary>
	public abstract class CIMMarker : CIMSymbolLayer
	{
		/// <summary>
		/// Each XML element name also serves as the name passed to RaisePropertyChanged, so
		/// renaming a constant changes both the stored XML and the notification listeners receive.
		/// </summary>
		private const string _xml_element_AnchorPoint = "AnchorPoint";
		private const string _xml_element_AnchorPointUnits = "AnchorPointUnits";
		private const string _xml_element_AngleX = "AngleX";
		private const string _xml_element_AngleY = "AngleY";
		private const string _xml_element_DominantSizeAxis3D = "DominantSizeAxis3D";
		private const string _xml_element_OffsetX = "OffsetX";
		private const string _xml_element_OffsetY = "OffsetY";
		private const string _xml_element_OffsetZ = "OffsetZ";
		private const string _xml_element_RotateClockwise = "RotateClockwise";
		private const string _xml_element_Rotation = "Rotation";
		private const string _xml_element_Size = "Size";
		private const string _xml_element_BillboardMode3D = "BillboardMode3D";
		private const string _xml_element_MarkerPlacement = "MarkerPlacement";

		#region private members

		/// <summary>
		/// JSON names are camelCase and kept separate from the XML names; changing one does not
		/// change the other format.
		/// </summary>
		private const string _json_property_anchorPoint	= "anchorPoint";
		private const string _json_property_anchorPointUnits	= "anchorPointUnits";
		private const string _json_property_angleX	= "angleX";
		private const string _json_property_angleY	= "angleY";
		private const string _json_property_dominantSizeAxis3D	= "dominantSizeAxis3D";
		private const string _json_property_offsetX	= "offsetX";
		private const string _json_property_offsetY	= "offsetY";
		private const string _json_property_offsetZ	= "offsetZ";
		private const string _json_property_rotateClockwise	= "rotateClockwise";
		private const string _json_property_rotation	= "rotation";
		private const string _json_property_size	= "size";
		private const string _json_property_billboardMode3D	= "billboardMode3D";
		private const string _json_property_markerPlacement	= "markerPlacement";
		#endregion
		#region xml/json
		private MapPoint _anchorPoint;
		private SymbolUnits _anchorPointUnits;
		private double _angleX;
		private double _angleY;
		/// <summary>
		/// The initial size of 10 matches the 10d default passed to AddValueProperty in the JSON
		/// Serialize, so the two must change together.
		/// </summary>
		private double _size = 10;
		private DominantSizeAxis _dominantSizeAxis3D;
		private double _offsetX;
		private double _offsetY;
		private double _offsetZ;
		private bool _rotateClockwise;
		private double _rotation;
		private CIMMarkerPlacement _markerPlacement;
		/// <summary>
		/// BillboardMode starts at FaceNearPlane, while the other enums start at their zero value.
		/// </summary>
		private BillboardMode _billboardMode3D = BillboardMode.FaceNearPlane;
		#endregion
		/// <summary>
		/// Gets/sets the anchor point.
		/// </summary>
		///<remarks>By default, the center of the symbol is placed on the (x,y) offset position of the graphic. When an anchor point is set, it places the symbol at a specified location relative to the symbol's visual bounding box and defines the symbol's center of rotation. The anchor point is normalized; (0.0, 0.0) indicates the bottom-left corner, and (1.0, 1.0) indicates the upper-right corner.</remarks>
		public MapPoint AnchorPoint
		{
			set
			{
				_anchorPoint = value;
				RaisePropertyChanged(_xml_element_AnchorPoint);
			}
			get
			{
				return  _anchorPoint;
			}
		}
		/// <summary>
		/// Gets/sets the anchor point units.
		/// </summary>
		public SymbolUnits AnchorPointUnits
		{
			set
			{
				_anchorPointUnits = value;
				RaisePropertyChanged(_xml_element_AnchorPointUnits);
			}
			get
			{
				return  _anchorPointUnits;
			}
		}
		/// <summary>
		/// Gets/sets the X-Axis of the 3D symbol rotation angle in degrees
		/// </summary>
		public double AngleX
		{
			set
			{
				_angleX = value;
				RaisePropertyChanged(_xml_element_AngleX);
			}
			get
			{
				return  _angleX;
			}
		}
		/// <summary>
		/// Gets/sets the Y-Axis of the 3D symbol rotation angle in degrees.
		/// </summary>
		public double AngleY
		{
			set
			{
				_angleY = value;
				RaisePropertyChanged(_xml_element_AngleY);
			}
			get
			{
				return  _angleY;
			}
		}
		/// <summary>
		/// Gets/sets the size of the marker.
		/// </summary>
		public double Size
		{
			set
			{
				_size = value;
				RaisePropertyChanged(_xml_element_Size);
			}
			get
			{
				return  _size;
			}
		}
		/// <summary>
		/// Gets/sets the dimension that will be maintained when scaling the 3D symbol.
		/// </summary>
		public DominantSizeAxis DominantSizeAxis3D
		{
			set
			{
				_dominantSizeAxis3D = value;
				RaisePropertyChanged(_xml_element_DominantSizeAxis3D);
			}
			get
			{
				return  _dominantSizeAxis3D;
			}
		}
		/// <summary>
		/// Gets/sets the mode for when the 3D symbol faces the camera.
		/// </summary>
		public BillboardMode BillboardMode3D
		{
			set
			{
				_billboardMode3D = value;
				RaisePropertyChanged(_xml_element_BillboardMode3D);
			}
			get
			{
				return  _billboardMode3D;
			}
		}
		/// <summary>
		/// Gets/sets the displacement of the marker in x-direction.
		/// </summary>
		public double OffsetX
		{
			set
			{
				_offsetX = value;
				RaisePropertyChanged(_xml_element_OffsetX);
			}
			get
			{
				return  _offsetX;
			}
		}
		/// <summary>
		/// Gets/sets the displacement of the marker in the y-direction.
		/// </summary>
		public double OffsetY
		{
			set
			{
				_offsetY = value;
				RaisePropertyChanged(_xml_element_OffsetY);
			}
			get
			{
				return  _offsetY;
			}
		}
		/// <summary>
		/// Gets/sets the offset of the marker in the z-direction.
		/// </summary>
		public double OffsetZ
		{
			set
			{
				_offsetZ = value;
				RaisePropertyChanged(_xml_element_OffsetZ);
			}
			get
			{
				return  _offsetZ;
			}
		}
		/// <summary>
		/// Gets/sets the clockwise rotation state of the marker.
		/// </summary>
		public bool RotateClockwise
		{
			set
			{
				_rotateClockwise = value;
				RaisePropertyChanged(_xml_element_RotateClockwise);
			}
			get
			{
				return  _rotateClockwise;
			}
		}
		/// <summary>
		/// Gets/sets the rotation of the marker in degrees.
		/// </summary>
		public double Rotation
		{
			set
			{
				_rotation = value;
				RaisePropertyChanged(_xml_element_Rotation);
			}
			get
			{
				return  _rotation;
			}
		}
		/// <summary>
		/// Gets/sets the placement properties of the marker.
		/// </summary>
		public CIMMarkerPlacement MarkerPlacement
		{
			set
			{
				_markerPlacement = value;
				RaisePropertyChanged(_xml_element_MarkerPlacement);
			}
			get
			{
				return  _markerPlacement;
			}
		}
		#region Methods

		/// <summary>
		/// Read xml element override.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if read</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base class elements are tried first; true means the element was consumed and no
			// further names are checked.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AnchorPoint)
			{
				// Loading assigns fields directly rather than through the setters, so no
				// PropertyChanged is raised while reading.
				_anchorPoint = reader.ReadGeometryElement<MapPoint>();
				return true;
			}
			if (reader.Name == _xml_element_AnchorPointUnits)
			{
				_anchorPointUnits = reader.ReadBasicElement<SymbolUnits>();
				return true;
			}
			if (reader.Name == _xml_element_AngleX)
			{
				_angleX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_AngleY)
			{
				_angleY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DominantSizeAxis3D)
			{
				_dominantSizeAxis3D = reader.ReadBasicElement<DominantSizeAxis>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetX)
			{
				_offsetX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetY)
			{
				_offsetY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetZ)
			{
				_offsetZ = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_RotateClockwise)
			{
				_rotateClockwise = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Rotation)
			{
				_rotation = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Size)
			{
				_size = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BillboardMode3D)
			{
				_billboardMode3D = reader.ReadBasicElement<BillboardMode>();
				return true;
			}
			if (reader.Name == _xml_element_MarkerPlacement)
			{
				_markerPlacement = reader.ReadCIMElement<CIMMarkerPlacement>();
				return true;
			}
			// Any name not listed returns false and leaves the element to the caller.
			return false;
		}

		/// <summary>
		/// Write xml elements override.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Reading matches elements by name, so the XML order here is not what lets them load
			// back; the binary order is the one that must stay fixed.
			base.WriteXmlElements(writer);

			writer.WriteGeometryElement(_xml_element_AnchorPoint, _anchorPoint);

			writer.WriteElement(_xml_element_AnchorPointUnits, _anchorPointUnits);

			writer.WriteElement(_xml_element_AngleX, _angleX);

			writer.WriteElement(_xml_element_AngleY, _angleY);

			writer.WriteElement(_xml_element_DominantSizeAxis3D, _dominantSizeAxis3D);

			writer.WriteElement(_xml_element_OffsetX, _offsetX);

			writer.WriteElement(_xml_element_OffsetY, _offsetY);

			writer.WriteElement(_xml_element_OffsetZ, _offsetZ);

			writer.WriteElement(_xml_element_RotateClockwise, _rotateClockwise);

			writer.WriteElement(_xml_element_Rotation, _rotation);

			writer.WriteElement(_xml_element_Size, _size);

			writer.WriteElement(_xml_element_BillboardMode3D, _billboardMode3D);

			writer.WriteElement(_xml_element_MarkerPlacement, _markerPlacement);
		}

		/// <summary>
		/// Serialize the object to Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddExternalObjectProperty(_json_property_anchorPoint, _anchorPoint, settings);

			// Enums go to JSON as their member names, written every time with no default check, so
			// renaming an enum member changes the JSON.
			jObject[_json_property_anchorPointUnits] = _anchorPointUnits.ToString();

			// The third argument is the default value for each property: 0 for the doubles and
			// false for the flag.
			jObject.AddValueProperty(_json_property_angleX, _angleX, 0d, settings);

			jObject.AddValueProperty(_json_property_angleY, _angleY, 0d, settings);

			jObject[_json_property_dominantSizeAxis3D] = _dominantSizeAxis3D.ToString();

			jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0d, settings);

			jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0d, settings);

			jObject.AddValueProperty(_json_property_offsetZ, _offsetZ, 0d, settings);

			jObject.AddValueProperty(_json_property_rotateClockwise, _rotateClockwise, false, settings);

			jObject.AddValueProperty(_json_property_rotation, _rotation, 0d, settings);

			// This 10d must match the field initializer for Size.
			jObject.AddValueProperty(_json_property_size, _size, 10d, settings);

			jObject[_json_property_billboardMode3D] = _billboardMode3D.ToString();

			// The placement is a nested CIM object and is serialized through its own Serialize
			// overrides.
			jObject.AddCIMObjectProperty(_json_property_markerPlacement, _markerPlacement, settings);

		}

		/// <summary>
		/// Deserialize the object from Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetExternalObjectMember(_json_property_anchorPoint, ref _anchorPoint);

			jObject.TrySetEnumMember(_json_property_anchorPointUnits, ref _anchorPointUnits);

			jObject.TrySetSimpleMember(_json_property_angleX, ref _angleX);

			jObject.TrySetSimpleMember(_json_property_angleY, ref _angleY);

			jObject.TrySetEnumMember(_json_property_dominantSizeAxis3D, ref _dominantSizeAxis3D);

			jObject.TrySetSimpleMember(_json_property_offsetX, ref _offsetX);

			jObject.TrySetSimpleMember(_json_property_offsetY, ref _offsetY);

			jObject.TrySetSimpleMember(_json_property_offsetZ, ref _offsetZ);

			jObject.TrySetSimpleMember(_json_property_rotateClockwise, ref _rotateClockwise);

			jObject.TrySetSimpleMember(_json_property_rotation, ref _rotation);

			jObject.TrySetSimpleMember(_json_property_size, ref _size);

			jObject.TrySetEnumMember(_json_property_billboardMode3D, ref _billboardMode3D);

			jObject.TrySetCIMObjectMember(_json_property_markerPlacement, ref _markerPlacement, settings);

		}

		/// <summary>
		/// Deserialize the object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary form has no field tags, so it must be read in exactly the order Serialize
			// writes it. Inserting, removing or reordering a field shifts every later value.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _anchorPoint, reader);
			// Enums are stored as 32-bit integers, matching Convert.ToInt32 in Serialize.
			_anchorPointUnits = (SymbolUnits) reader.ReadInt32();
			_angleX = reader.ReadDouble();
			_angleY = reader.ReadDouble();
			_dominantSizeAxis3D = (DominantSizeAxis) reader.ReadInt32();
			_offsetX = reader.ReadDouble();
			_offsetY = reader.ReadDouble();
			_offsetZ = reader.ReadDouble();
			// Booleans use the variant-bool encoding and must be paired with WriteVariantBool.
			_rotateClockwise = BinaryUtil.ReadVariantBool(reader);
			_rotation = reader.ReadDouble();
			_size = reader.ReadDouble();
			_billboardMode3D = (BillboardMode) reader.ReadInt32();
			// If the object read is not a CIMMarkerPlacement, the 'as' cast leaves the placement
			// null.
			_markerPlacement = BinaryUtil.ReadCIMObject(reader) as CIMMarkerPlacement;

		} // Deserialize

		/// <summary>
		/// Serialize the object to a BinaryWriter.
		/// </summary>
		/// <param name="writer">The BinaryWriter.</param>
		/// <param name="writeCLSID">if set to <c>true</c> [CLSID written].</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// This abstract layer writes no class id of its own, and it passes false so the base
			// writes none either.
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry(_anchorPoint, writer);
			writer.Write(Convert.ToInt32(_anchorPointUnits));
			writer.Write(_angleX);
			writer.Write(_angleY);
			writer.Write(Convert.ToInt32(_dominantSizeAxis3D));
			writer.Write(_offsetX);
			writer.Write(_offsetY);
			writer.Write(_offsetZ);
			BinaryUtil.WriteVariantBool(_rotateClockwise, writer);
			writer.Write(_rotation);
			writer.Write(_size);
			writer.Write(Convert.ToInt32(_billboardMode3D));
			// The placement is last in the layout, so a field added after it must also be read
			// after it.
			BinaryUtil.WriteCIMObject(_markerPlacement, writer);

		} // Serialize
		#endregion
	}
}
