/*
 * Holds the camera state for one animation keyframe and moves it through XML, JSON and binary
 * form. That state is a view camera, a transition kind for heading, pitch, roll, scale, X, Y, Z
 * and field of view, a transition scale and mode, a look-at geometry and an adjusted camera path.
 * Property setters store a value and then raise a change notification named after the XML element.
 * The readers here instead assign the backing fields directly, without calling
 * RaisePropertyChanged. The binary reader and writer must walk the fields in one identical order,
 * and the JSON writer repeats the initial values of the two double fields as its defaults.
 */
using ArcGIS.Shared.Internal.CIM;
using Json = Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines the specified camera settings for the keyframe.
	/// </summary>
	public class CIMKeyframeCamera : CIMObject
	{
		/// <summary>
		/// Identifies this type in binary form: Serialize writes it first when writeCLSID is true.
		/// XmlIgnore keeps this static property out of XmlSerializer output.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		internal static System.Guid CLSID { get; } = new System.Guid(274236866, 4719, 16414, 150, 91, 126, 205, 176, 151, 179, 160);

		#region Constructors

		public CIMKeyframeCamera() { }
		#endregion

		#region Private members

		/// <summary>
		/// These XML element names are also the names passed to RaisePropertyChanged, and each
		/// equals its public property's name. Renaming a constant changes both the XML tag and the
		/// notified property name.
		/// </summary>
		private const string _xml_element_Camera = @"Camera";
		private const string _xml_element_HeadingTransition = @"HeadingTransition";
		private const string _xml_element_PitchTransition = @"PitchTransition";
		private const string _xml_element_RollTransition = @"RollTransition";
		private const string _xml_element_ScaleTransition = @"ScaleTransition";
		private const string _xml_element_XTransition = @"XTransition";
		private const string _xml_element_YTransition = @"YTransition";
		private const string _xml_element_ZTransition = @"ZTransition";
		private const string _xml_element_TransitionScale = @"TransitionScale";
		private const string _xml_element_CameraTransitionMode = @"CameraTransitionMode";
		private const string _xml_element_LookAt = @"LookAt";
		private const string _xml_element_AdjustedCameraPath = @"AdjustedCameraPath";
		private const string _xml_element_FieldOfView = @"FieldOfView";
		private const string _xml_element_FieldOfViewTransition = @"FieldOfViewTransition";
		/// <summary>
		/// Starts null until assigned or read from serialized data.
		/// </summary>
		private CIMViewCamera _camera;
		/// <summary>
		/// Every transition field starts as FixedArc, and that is what a newly constructed instance
		/// writes in each format.
		/// </summary>
		private AnimationTransition _headingTransition = AnimationTransition.FixedArc;
		private AnimationTransition _pitchTransition = AnimationTransition.FixedArc;
		private AnimationTransition _rollTransition = AnimationTransition.FixedArc;
		private AnimationTransition _scaleTransition = AnimationTransition.FixedArc;
		private AnimationTransition _xTransition = AnimationTransition.FixedArc;
		private AnimationTransition _yTransition = AnimationTransition.FixedArc;
		private AnimationTransition _zTransition = AnimationTransition.FixedArc;
		/// <summary>
		/// Starts at 0.5, and _fieldOfView starts at 55. The JSON Serialize passes these same
		/// literals as defaults to AddValueProperty, so changing an initializer means changing the
		/// matching literal there too.
		/// </summary>
		private double _transitionScale = 0.5;
		/// <summary>
		/// Has no initializer, so the mode starts at the enum's zero value.
		/// </summary>
		private esriAnimationTransitionMode _cameraTransitionMode;
		/// <summary>
		/// The look-at target accepts any Geometry subtype, while the adjusted path is limited to
		/// Multipoint. The XML, JSON and binary members below use these same generic type
		/// arguments, so widening or narrowing a field's type means updating each of them.
		/// </summary>
		private ArcGIS.Core.Geometry.Geometry _lookAt;
		private ArcGIS.Core.Geometry.Multipoint _adjustedCameraPath;
		private double _fieldOfView = 55;
		private AnimationTransition _fieldOfViewTransition = AnimationTransition.FixedArc;

		#endregion

		#region Public properties

		/// <summary>
		/// Each setter assigns first and then raises the notification, so a handler that reads the
		/// property sees the new value. There is no equality check, so assigning the same value
		/// again still raises the notification.
		/// </summary>
		public CIMViewCamera Camera
		{
			get { return _camera; }
			set
			{
				_camera = value;
				RaisePropertyChanged(_xml_element_Camera);
			}
		}

		public AnimationTransition HeadingTransition
		{
			get { return _headingTransition; }
			set
			{
				_headingTransition = value;
				RaisePropertyChanged(_xml_element_HeadingTransition);
			}
		}

		public AnimationTransition PitchTransition
		{
			get { return _pitchTransition; }
			set
			{
				_pitchTransition = value;
				RaisePropertyChanged(_xml_element_PitchTransition);
			}
		}

		public AnimationTransition RollTransition
		{
			get { return _rollTransition; }
			set
			{
				_rollTransition = value;
				RaisePropertyChanged(_xml_element_RollTransition);
			}
		}

		public AnimationTransition ScaleTransition
		{
			get { return _scaleTransition; }
			set
			{
				_scaleTransition = value;
				RaisePropertyChanged(_xml_element_ScaleTransition);
			}
		}

		public AnimationTransition XTransition
		{
			get { return _xTransition; }
			set
			{
				_xTransition = value;
				RaisePropertyChanged(_xml_element_XTransition);
			}
		}

		public AnimationTransition YTransition
		{
			get { return _yTransition; }
			set
			{
				_yTransition = value;
				RaisePropertyChanged(_xml_element_YTransition);
			}
		}

		public AnimationTransition ZTransition
		{
			get { return _zTransition; }
			set
			{
				_zTransition = value;
				RaisePropertyChanged(_xml_element_ZTransition);
			}
		}

		public double TransitionScale
		{
			get { return _transitionScale; }
			set
			{
				_transitionScale = value;
				RaisePropertyChanged(_xml_element_TransitionScale);
			}
		}

		public esriAnimationTransitionMode CameraTransitionMode
		{
			get { return _cameraTransitionMode; }
			set
			{
				_cameraTransitionMode = value;
				RaisePropertyChanged(_xml_element_CameraTransitionMode);
			}
		}

		public ArcGIS.Core.Geometry.Geometry LookAt
		{
			get { return _lookAt; }
			set
			{
				_lookAt = value;
				RaisePropertyChanged(_xml_element_LookAt);
			}
		}

		public ArcGIS.Core.Geometry.Multipoint AdjustedCameraPath
		{
			get { return _adjustedCameraPath; }
			set
			{
				_adjustedCameraPath = value;
				RaisePropertyChanged(_xml_element_AdjustedCameraPath);
			}
		}

		public double FieldOfView
		{
			get { return _fieldOfView; }
			set
			{
				_fieldOfView = value;
				RaisePropertyChanged(_xml_element_FieldOfView);
			}
		}

		public AnimationTransition FieldOfViewTransition
		{
			get { return _fieldOfViewTransition; }
			set
			{
				_fieldOfViewTransition = value;
				RaisePropertyChanged(_xml_element_FieldOfViewTransition);
			}
		}

		#endregion
		#region XML serialization

		/// <summary />
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element, and this type's names are
			// compared only when the base declines. Each match assigns the field directly,
			// bypassing the setter, so reading raises no change notification from here. An
			// unmatched name returns false, which leaves the element to the caller.
			if (base.ReadXmlElement(reader)) return true;
			// The camera is read as a nested CIM element, while enums and doubles go through
			// ReadBasicElement and geometries through ReadGeometryElement.
			if (reader.Name == _xml_element_Camera) { _camera = reader.ReadCIMElement<CIMViewCamera>(); return true; }
			if (reader.Name == _xml_element_HeadingTransition) { _headingTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_PitchTransition) { _pitchTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_RollTransition) { _rollTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_ScaleTransition) { _scaleTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_XTransition) { _xTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_YTransition) { _yTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_ZTransition) { _zTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			if (reader.Name == _xml_element_TransitionScale) { _transitionScale = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_CameraTransitionMode) { _cameraTransitionMode = reader.ReadBasicElement<esriAnimationTransitionMode>(); return true; }
			if (reader.Name == _xml_element_LookAt) { _lookAt = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>(); return true; }
			if (reader.Name == _xml_element_AdjustedCameraPath) { _adjustedCameraPath = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Multipoint>(); return true; }
			if (reader.Name == _xml_element_FieldOfView) { _fieldOfView = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_FieldOfViewTransition) { _fieldOfViewTransition = reader.ReadBasicElement<AnimationTransition>(); return true; }
			return false;
		}

		/// <summary />
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, then this type's elements in a fixed order.
			// ReadXmlElement matches by element name, not by position, so this order does not
			// constrain reading.
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMViewCamera>(_xml_element_Camera, _camera, false);
			writer.WriteElement<AnimationTransition>(_xml_element_HeadingTransition, _headingTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_PitchTransition, _pitchTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_RollTransition, _rollTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_ScaleTransition, _scaleTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_XTransition, _xTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_YTransition, _yTransition, false);
			writer.WriteElement<AnimationTransition>(_xml_element_ZTransition, _zTransition, false);
			writer.WriteElement<double>(_xml_element_TransitionScale, _transitionScale, false);
			writer.WriteElement<esriAnimationTransitionMode>(_xml_element_CameraTransitionMode, _cameraTransitionMode, false);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.Geometry>(_xml_element_LookAt, _lookAt, false);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.Multipoint>(_xml_element_AdjustedCameraPath, _adjustedCameraPath, false);
			writer.WriteElement<double>(_xml_element_FieldOfView, _fieldOfView, false);
			writer.WriteElement<AnimationTransition>(_xml_element_FieldOfViewTransition, _fieldOfViewTransition, false);
		}
		#endregion
		#region JSON serialization
		private const string _json_property_camera = @"camera";
		private const string _json_property_headingTransition = @"headingTransition";
		private const string _json_property_pitchTransition = @"pitchTransition";
		private const string _json_property_rollTransition = @"rollTransition";
		private const string _json_property_scaleTransition = @"scaleTransition";
		private const string _json_property_xTransition = @"xTransition";
		private const string _json_property_yTransition = @"yTransition";
		private const string _json_property_zTransition = @"zTransition";
		private const string _json_property_transitionScale = @"transitionScale";
		private const string _json_property_cameraTransitionMode = @"cameraTransitionMode";
		private const string _json_property_lookAt = @"lookAt";
		private const string _json_property_adjustedCameraPath = @"adjustedCameraPath";
		private const string _json_property_fieldOfView = @"fieldOfView";
		private const string _json_property_fieldOfViewTransition = @"fieldOfViewTransition";

		/// <summary />
		internal override void Serialize(Json.JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go into the same JObject first, so this type's keys sit alongside
			// them.
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty<CIMViewCamera>(_json_property_camera, _camera, settings);
			// Each enum is written as its name through ToString, not as an integer. For example,
			// FixedArc becomes the string "FixedArc".
			jObject[_json_property_headingTransition] = _headingTransition.ToString();
			jObject[_json_property_pitchTransition] = _pitchTransition.ToString();
			jObject[_json_property_rollTransition] = _rollTransition.ToString();
			jObject[_json_property_scaleTransition] = _scaleTransition.ToString();
			jObject[_json_property_xTransition] = _xTransition.ToString();
			jObject[_json_property_yTransition] = _yTransition.ToString();
			jObject[_json_property_zTransition] = _zTransition.ToString();
			// The 0.5 default equals the _transitionScale initializer, so the helper is told the
			// same starting value a new instance has.
			jObject.AddValueProperty(_json_property_transitionScale, _transitionScale, 0.5, settings);
			jObject[_json_property_cameraTransitionMode] = _cameraTransitionMode.ToString();
			// The geometry fields go through AddExternalObjectProperty rather than
			// AddCIMObjectProperty, because they are geometry types rather than CIM objects.
			jObject.AddExternalObjectProperty(_json_property_lookAt, _lookAt, settings);
			jObject.AddExternalObjectProperty(_json_property_adjustedCameraPath, _adjustedCameraPath, settings);
			// The 55d default equals the _fieldOfView initializer and must stay in step with it.
			jObject.AddValueProperty(_json_property_fieldOfView, _fieldOfView, 55d, settings);
			jObject[_json_property_fieldOfViewTransition] = _fieldOfViewTransition.ToString();
		}

		/// <summary />
		internal override void Deserialize(Json.JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are restored before this type's members, mirroring the order in
			// Serialize.
			base.Deserialize(jObject, settings);

			// Each field is passed by ref, so the helper assigns the backing field in place and
			// the property setters are never called.
			jObject.TrySetCIMObjectMember<CIMViewCamera>(_json_property_camera, ref _camera, settings);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_headingTransition, ref _headingTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_pitchTransition, ref _pitchTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_rollTransition, ref _rollTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_scaleTransition, ref _scaleTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_xTransition, ref _xTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_yTransition, ref _yTransition);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_zTransition, ref _zTransition);
			jObject.TrySetSimpleMember<double>(_json_property_transitionScale, ref _transitionScale);
			jObject.TrySetEnumMember<esriAnimationTransitionMode>(_json_property_cameraTransitionMode, ref _cameraTransitionMode);
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Geometry>(_json_property_lookAt, ref _lookAt);
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Multipoint>(_json_property_adjustedCameraPath, ref _adjustedCameraPath);
			jObject.TrySetSimpleMember<double>(_json_property_fieldOfView, ref _fieldOfView);
			jObject.TrySetEnumMember<AnimationTransition>(_json_property_fieldOfViewTransition, ref _fieldOfViewTransition);
		}

		/// <summary>
		/// Constructs a new CIMKeyframeCamera from the specified JSON string.
		/// </summary>
		/// <param name="json">A JSON string that represents a valid CIMKeyframeCamera.</param>
		/// <param name="settings">Settings that control how JSON conversion is performed.</param>
		/// <returns>The created CIMKeyframeCamera object.</returns>
		public static CIMKeyframeCamera FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKeyframeCamera>(json, settings);
		}

		/// <summary>
		/// Constructs a valid JSON string based on the CIM protocol from the current CIMKeyframeCamera.
		/// </summary>
		/// <param name="settings">Settings that control how JSON conversion is performed.</param>
		/// <returns>The current CIMKeyframeCamera as a JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current CIMKeyframeCamera.
		/// </summary>
		/// <returns>The new CIMKeyframeCamera created from the current CIMKeyframeCamera.</returns>
		public CIMKeyframeCamera Clone()
		{
			// The copy is produced by ProJsonUtils rather than by copying fields here, so Clone
			// keeps no field list of its own.
			return ProJsonUtils.Clone<CIMKeyframeCamera>(this);
		}
		#endregion
		#region Binary serialization

		/// <summary />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Reads must mirror Serialize exactly. The order is base data, the camera, seven Int32
			// transitions from heading through Z, a double transition scale, an Int32 mode, the
			// look-at and path geometries, a double field of view, then an Int32 field-of-view
			// transition. Swapping any two reads shifts every later field. No CLSID is read here.
			base.Deserialize(reader);
			// The `as` cast yields null instead of throwing when the object read is not a
			// CIMViewCamera.
			_camera = BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
			// Each enum is stored as a 4-byte Int32 and cast back to its enum type.
			_headingTransition = (AnimationTransition)reader.ReadInt32();
			_pitchTransition = (AnimationTransition)reader.ReadInt32();
			_rollTransition = (AnimationTransition)reader.ReadInt32();
			_scaleTransition = (AnimationTransition)reader.ReadInt32();
			_xTransition = (AnimationTransition)reader.ReadInt32();
			_yTransition = (AnimationTransition)reader.ReadInt32();
			_zTransition = (AnimationTransition)reader.ReadInt32();
			// The transition scale is an 8-byte double between the Z transition and the mode,
			// matching the write order.
			_transitionScale = reader.ReadDouble();
			_cameraTransitionMode = (esriAnimationTransitionMode)reader.ReadInt32();
			// ReadGeometry takes the field by ref and fills it, in the same
			// Geometry-then-Multipoint order that Serialize writes.
			BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Geometry>(ref _lookAt, reader);
			BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Multipoint>(ref _adjustedCameraPath, reader);
			_fieldOfView = reader.ReadDouble();
			_fieldOfViewTransition = (AnimationTransition)reader.ReadInt32();
		}

		/// <summary />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only when writeCLSID is true. The base call passes false, so the
			// base is not asked to write a CLSID of its own between this type's GUID and the data.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The camera is written through BinaryUtil.WriteCIMObject, which Deserialize pairs
			// with ReadCIMObject.
			BinaryUtil.WriteCIMObject(_camera, writer);
			// Convert.ToInt32 turns each enum into its underlying integer, so each transition
			// takes 4 bytes, matching ReadInt32 in Deserialize.
			writer.Write(System.Convert.ToInt32(_headingTransition));
			writer.Write(System.Convert.ToInt32(_pitchTransition));
			writer.Write(System.Convert.ToInt32(_rollTransition));
			writer.Write(System.Convert.ToInt32(_scaleTransition));
			writer.Write(System.Convert.ToInt32(_xTransition));
			writer.Write(System.Convert.ToInt32(_yTransition));
			writer.Write(System.Convert.ToInt32(_zTransition));
			// The doubles are written as 8 bytes each, matching ReadDouble in Deserialize. The
			// transition scale sits between the Z transition and the mode.
			writer.Write(_transitionScale);
			writer.Write(System.Convert.ToInt32(_cameraTransitionMode));
			// The geometries use the same generic types as ReadGeometry, Geometry for the look-at
			// target and Multipoint for the path.
			BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Geometry>(_lookAt, writer);
			BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Multipoint>(_adjustedCameraPath, writer);
			writer.Write(_fieldOfView);
			// The field-of-view transition is the last value written, so any field added after it
			// must also be read last.
			writer.Write(System.Convert.ToInt32(_fieldOfViewTransition));
		}
		#endregion
	}
}
