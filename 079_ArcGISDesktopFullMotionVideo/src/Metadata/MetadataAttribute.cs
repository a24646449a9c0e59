/*
 * Wraps one decoded AvDLL metadata entry as a property bag and adds two derived views: a field
 * name for export tables and a display string. The static table maps each metadata identifier to
 * its field name. EsriFieldName looks the identifier up in that table on first read and caches the
 * result. FormatValue turns Value into text by its runtime type: it decodes byte arrays through
 * ConvertByteArray, writes the UNIX time stamp in a fixed pattern, and blanks any result that the
 * shared MISB check rejects.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.FullMotionVideo.Local;
using AvDLL;

namespace ArcGIS.Desktop.FullMotionVideo.Metadata
{
	internal class MetadataAttribute
	{
		#region fields

		/// <summary>
		/// Custom pattern for the UNIX time stamp: four-digit year, two-digit month and day,
		/// 24-hour time with milliseconds. Z is not a .NET custom format specifier, so it is
		/// emitted as a literal letter, and no time zone conversion happens here.
		/// </summary>
		public const string UnixTimeStampMISBFormatting = "yyyy-MM-dd HH:mm:ss.fffZ";
		/// <summary>
		/// Cached field name. Null or empty means not yet resolved, so EsriFieldName falls back to
		/// the static table on its next read.
		/// </summary>
		private string _esriFieldName;

		/// <summary>
		/// Shared by every instance and indexed directly by EsriFieldName, so an identifier missing
		/// here makes that getter throw KeyNotFoundException unless a name was set first. Keys must
		/// be unique: a repeated identifier makes this initializer throw while the type
		/// initializes, and then every use of the class fails.
		/// </summary>
		private static readonly Dictionary<MetaDataUID, string> _mapDescriptionToFieldName = new Dictionary<MetaDataUID, string>
		{
			// LS UAS Datalink-------------------------------------------------------
			{MetaDataUID.UID_UNIX_TIME_STAMP, "PrecisionTimeStamp"},
			{MetaDataUID.UID_MISSION_ID, "MissionID"},
			{MetaDataUID.UID_PLATFORM_HEADING_ANGLE, "PlatformHeadingAngle"},
			{MetaDataUID.UID_PLATFORM_PITCH_ANGLE, "PlatformPitchAngle"},
			{MetaDataUID.UID_PLATFORM_ROLL_ANGLE, "PlatformRollAngle"},
			{MetaDataUID.UID_PLATFORM_DESIGNATION, "PlatformDesignation"},
			{MetaDataUID.UID_IMAGE_SOURCE_SENSOR, "ImageSourceSensor"},
			{MetaDataUID.UID_IMAGE_COORDINATE_SYSTEM, "ImageCoordinateSystem"},
			{MetaDataUID.UID_SENSOR_LATITUDE, "SensorLatitude"},
			{MetaDataUID.UID_SENSOR_LONGITUDE, "SensorLongitude"},
			{MetaDataUID.UID_SENSOR_TRUE_ALTITUDE, "SensorTrueAltitude"},
			{MetaDataUID.UID_SENSOR_HORIZONTAL_FIELD_OF_VIEW, "SensorHorizontalFOV"},
			{MetaDataUID.UID_SENSOR_VERTICAL_FIELD_OF_VIEW, "SensorVerticalFOV"},
			{MetaDataUID.UID_SLANT_RANGE, "SlantRange"},
			{MetaDataUID.UID_TARGET_WIDTH, "TargetWidth"},
			{MetaDataUID.UID_FRAME_CENTER_LATITUDE, "FrameCenterLatitude"},
			{MetaDataUID.UID_FRAME_CENTER_LONGITUDE, "FrameCenterLongitude"},
			{MetaDataUID.UID_FRAME_CENTER_ELEVATION, "FrameCenterElevation"},
			{MetaDataUID.UID_CORNER_LATITUDE_POINT_1, "CornerLatitudePoint1"},
			{MetaDataUID.UID_CORNER_LONGITUDE_POINT_1, "CornerLongitudePoint1"},
			{MetaDataUID.UID_CORNER_LATITUDE_POINT_2, "CornerLatitudePoint2"},
			{MetaDataUID.UID_CORNER_LONGITUDE_POINT_2, "CornerLongitudePoint2"},
			{MetaDataUID.UID_CORNER_LATITUDE_POINT_3, "CornerLatitudePoint3"},
			{MetaDataUID.UID_CORNER_LONGITUDE_POINT_3, "CornerLongitudePoint3"},
			{MetaDataUID.UID_CORNER_LATITUDE_POINT_4, "CornerLatitudePoint4"},
			{MetaDataUID.UID_CORNER_LONGITUDE_POINT_4, "CornerLongitudePoint4"},
			{MetaDataUID.UID_EVENT_START_TIME_UTC, "EventStartTimeUTC"},
			// LS Motion-Imagery Standards Board--------------------------------------
			// Security:------------------------------------------------------------
			{MetaDataUID.UID_SECURITY_CLASSIFICATION, "SecurityClassification"},
			{MetaDataUID.UID_CLASSIFYING_COUNTRY_AND_RELEASING_INSTRUCTIONS_COUNTRY_CODING_METHOD, "ClassCountryAndRelInst"},
			{MetaDataUID.UID_CLASSIFYING_COUNTRY, "ClassifyingCountry"},
			{MetaDataUID.UID_SECURITY_SCISHI_INFORMATION, "SecuritySCISHIInformation"},
			{MetaDataUID.UID_CAVEATS, "Caveats"},
			{MetaDataUID.UID_RELEASING_INSTRUCTIONS, "ReleasingInstructions"},
			{MetaDataUID.UID_CLASSIFIED_BY, "ClassifiedBy"},
			{MetaDataUID.UID_DERIVED_FROM, "DerivedFrom"},
			{MetaDataUID.UID_CLASSIFICATION_REASON, "ClassificationReason"},
			{MetaDataUID.UID_DECLASSIFICATION_DATE, "DeclassificationDate"},
			{MetaDataUID.UID_CLASSIFICATION_AND_MARKING_SYSTEM, "ClassificationMarkingSys"},
			{MetaDataUID.UID_OBJECT_COUNTRY_CODING_METHOD, "ObjectCountryCodingMethod"},
			{MetaDataUID.UID_OBJECT_COUNTRY_CODES, "ObjectCountryCodes"},
			{MetaDataUID.UID_CLASSIFICATION_COMMENTS, "ClassificationComments"},
			// MobileUMID:------------------------------------------------------------
			{MetaDataUID.UID_UMID_VIDEO, "UMIDVideo"},
			{MetaDataUID.UID_UMID_AUDIO, "UMIDAudio"},
			{MetaDataUID.UID_UMID_DATA, "UMIDData"},
			{MetaDataUID.UID_UMID_SYSTEM, "UMIDSystem"},
			{MetaDataUID.UID_STREAM_ID, "StreamID"},
			{MetaDataUID.UID_TRANSPORT_STREAM_ID, "TransportStreamID"},
			{MetaDataUID.UID_ITEM_DESIGNATOR_ID, "ItemDesignatorID"},
			{MetaDataUID.UID_MISB0102VERSION, "MISB0102Version"},
			// LS Motion-Imagery metadata elements.--------------------
			{MetaDataUID.UID_MISB0601CHECKSUM, "MISB0601Checksum"},
			{MetaDataUID.UID_PLATFORM_TAIL_NUMBER, "PlatformTailNumber"},
			{MetaDataUID.UID_PLATFORM_TRUE_AIR_SPEED, "PlatformTrueAirSpeed"},
			{MetaDataUID.UID_PLATFORM_INDICATED_AIR_SPEED, "PlatformIndicatedAirSpeed"},
			{MetaDataUID.UID_SENSOR_RELATIVE_AZIMUTH_ANGLE, "SensorRelativeAzimuthAngle"},
			{MetaDataUID.UID_SENSOR_RELATIVE_ELEVATION_ANGLE, "SensorRelativeElevation"},
			{MetaDataUID.UID_SENSOR_RELATIVE_ROLL_ANGLE, "SensorRelativeRollAngle"},
			{MetaDataUID.UID_ICING_DETECTED, "IcingDetected"},
			{MetaDataUID.UID_WIND_DIRECTION, "WindDirection"},
			{MetaDataUID.UID_WIND_SPEED, "WindSpeed"},
			{MetaDataUID.UID_STATIC_PRESSURE, "StaticPressure"},
			{MetaDataUID.UID_DENSITY_ALTITUDE, "DensityAltitude"},
			{MetaDataUID.UID_OUTSIDE_AIR_TEMPERATURE, "OutsideAirTemperature"},
			{MetaDataUID.UID_TARGET_LOCATION_LATITUDE, "TargetLocationLatitude"},
			{MetaDataUID.UID_TARGET_LOCATION_LONGITUDE, "TargetLocationLongitude"},
			{MetaDataUID.UID_TARGET_LOCATION_ELEVATION, "TargetLocationElevation"},
			{MetaDataUID.UID_TARGET_TRACK_GATE_WIDTH, "TargetTrackGateWidth"},
			{MetaDataUID.UID_TARGET_TRACK_GATE_HEIGHT, "TargetTrackGateHeight"},
			{MetaDataUID.UID_TARGET_ERROR_ESTIMATE_CE90, "TargetErrorEstimateCE90"},
			{MetaDataUID.UID_TARGET_ERROR_ESTIMATE_LE90, "TargetErrorEstimateLE90"},
			{MetaDataUID.UID_GENERIC_FLAG_DATA_01, "GenericFlagData01"},
			{MetaDataUID.UID_DIFFERENTIAL_PRESSURE, "DifferentialPressure"},
			{MetaDataUID.UID_PLATFORM_ANGLE_OF_ATTACK, "PlatformAngleOfAttack"},
			{MetaDataUID.UID_PLATFORM_VERTICAL_SPEED, "PlatformVerticalSpeed"},
			{MetaDataUID.UID_PLATFORM_SIDESLIP_ANGLE, "PlatformSideslipAngle"},
			{MetaDataUID.UID_AIRFIELD_BAROMETRIC_PRESSURE, "AirfieldBarometricPressure"},
			{MetaDataUID.UID_AIRFIELD_ELEVATION, "AirfieldElevation"},
			{MetaDataUID.UID_RELATIVE_HUMIDITY, "RelativeHumidity"},
			{MetaDataUID.UID_PLATFORM_GROUND_SPEED, "PlatformGroundSpeed"},
			{MetaDataUID.UID_GROUND_RANGE, "GroundRange"},
			{MetaDataUID.UID_PLATFORM_FUEL_REMAINING, "PlatformFuelRemaining"},
			{MetaDataUID.UID_PLATFORM_CALL_SIGN, "PlatformCallSign"},
			{MetaDataUID.UID_WEAPON_LOAD, "WeaponLoad"},
			{MetaDataUID.UID_WEAPON_FIRED, "WeaponFired"},
			{MetaDataUID.UID_LASER_PRF_CODE, "LaserPRFCode"},
			{MetaDataUID.UID_SENSOR_FIELD_OF_VIEW_NAME, "SensorFieldOfViewName"},
			{MetaDataUID.UID_PLATFORM_MAGNETIC_HEADING, "PlatformMagneticHeading"},
			{MetaDataUID.UID_UASLDS_VERSION_NUMBER, "UASLDSVersionNumber"},
			{MetaDataUID.UID_TARGET_LOCATION_COVARIANCE_MATRIX, "TargetLocCovarianceMatrix"},
			{MetaDataUID.UID_ALT_PLATFORM_LATITUDE, "AltPlatformLatitude"},
			{MetaDataUID.UID_ALT_PLATFORM_LONGITUDE, "AltPlatformLongitude"},
			{MetaDataUID.UID_ALT_PLATFORM_ALTITUDE, "AltPlatformAltitude"},
			{MetaDataUID.UID_ALT_PLATFORM_NAME, "AltPlatformName"},
			{MetaDataUID.UID_ALT_PLATFORM_HEADING, "AltPlatformHeading"},
			{MetaDataUID.UID_RVT_LOCAL_DATASET, "RVTLocalDataset"},
			{MetaDataUID.UID_VMTI_LOCAL_DATASET, "VMTILocalDataset"},
			{MetaDataUID.UID_SENSOR_ELLIPSOID_HEIGHT, "SensorEllipsoidHeight"},
			{MetaDataUID.UID_ALTERNATE_PLATFORM_ELLIPSOID_HEIGHT, "AlternatePlatformHAE"},
			{MetaDataUID.UID_OPERATIONAL_MODE, "OperationalMode"},
			{MetaDataUID.UID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID, "FrameCenterHAE"},
			{MetaDataUID.UID_SENSOR_NORTH_VELOCITY, "SensorNorthVelocity"},
			{MetaDataUID.UID_SENSOR_EAST_VELOCITY, "SensorEastVelocity"},
			{MetaDataUID.UID_IMAGE_HORIZON_PIXEL_PACK, "ImageHorizonPixelPack"},
			{MetaDataUID.UID_MIIS_CORE_IDENTIFIER, "MiisCoreIdentifier"},
			{MetaDataUID.UID_SAR_MOTION_IMAGERY_METADATA, "SARMotionImageryMetadata"},
			// LS Motion-Imagery 0102 Only Metadata-----------------------------
			{MetaDataUID.UID_START_DATE_TIME_UTC, "StartDateTimeUTC"},
			{MetaDataUID.UID_SENSOR_ROLL_ANGLE, "SensorRollAngle"},
			{MetaDataUID.UID_ANGLE_TO_NORTH, "AngleToNorth"},
			{MetaDataUID.UID_OBLIQUITY_ANGLE, "ObliquityAngle"}
		};

		#endregion fields

		#region properties
		/// <summary>
		/// Empty instance for callers that set the properties themselves; EsriFieldName then
		/// resolves from whatever Identifier they assign.
		/// </summary>
		public MetadataAttribute() { }

		/// <summary>
		/// Copies each descriptive property from the decoded entry, with Value assigned as the same
		/// object reference. ReturnValue and SystemType are left unset, so callers that need them
		/// must assign them separately.
		/// </summary>
		public MetadataAttribute(MetaData entry)
		{
			Identifier = entry.Identifier;
			Description = entry.Description;
			Value = entry.Value;
			Tag = entry.Tag;
			LDSName = entry.LDSName;
			MappedUDS = entry.MappedUDS;
			ESD = entry.ESD;
			ESDName = entry.ESDName;
			UDS = entry.UDS;
			UDSName = entry.UDSName;
			Units = entry.Units;
			Format = entry.Format;
			ShortName = entry.ShortName;
		}

		/// <summary>
		/// Key for both the field-name table and MetadataInfo's attribute dictionary.
		/// </summary>
		public MetaDataUID Identifier { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Its runtime type decides how FormatValue renders it: a byte array is decoded as text,
		/// the UNIX time stamp entry is converted to a DateTime, and anything else goes through
		/// ToString.
		/// </summary>
		public object Value { get; set; }
		public string Tag { get; set; }
		public string LDSName { get; set; }
		public string MappedUDS { get; set; }
		public string ESD { get; set; }
		public string ESDName { get; set; }
		public string UDS { get; set; }
		public string UDSName { get; set; }
		public string Units { get; set; }
		public string Format { get; set; }
		public string ShortName { get; set; }
		/// <summary>The entry's value as the player returned it, before any conversion.</summary>
		public object ReturnValue { get; set; }
		/// <summary>The .NET type of the entry's value, as the player's definitions give it.</summary>
		public System.Type SystemType { get; set; }

		/// <summary>
		/// Resolved lazily: the first read with no cached name looks Identifier up in the table and
		/// stores the result. Changing Identifier afterwards has no effect unless the setter clears
		/// the name to null or empty. A name assigned through the setter overrides the table.
		/// </summary>
		public string EsriFieldName
		{
			get
			{
				if (string.IsNullOrEmpty(_esriFieldName))
					_esriFieldName = _mapDescriptionToFieldName[Identifier];

				return _esriFieldName;
			}
			set { _esriFieldName = value; }
		}

		/// <summary>
		/// Checks in a fixed order. Byte arrays come first, so even the time stamp entry is decoded
		/// as text when it arrives as bytes; the time stamp identifier comes next, then ToString.
		/// Whatever text results can still be replaced by an empty string through the MISB check.
		/// </summary>
		public string FormatValue
		{
			get
			{
				string value = string.Empty;
				byte[] valueAsBytes = Value as byte[];

				if (valueAsBytes != null)
				{
					// Convert the bytes back to a string
					value = ConvertByteArray(valueAsBytes);
				}
				else if (Identifier == MetaDataUID.UID_UNIX_TIME_STAMP)
				{
					// Convert.ToDateTime accepts a boxed DateTime or a parsable string and throws
					// for other input; the result is formatted with the pattern above.
					value = System.Convert.ToDateTime(Value).ToString(UnixTimeStampMISBFormatting);
				}
				else
				{
					value = Value.ToString();
				}

				// Values flagged by the shared helper come back as empty text instead of their raw
				// string.
				if (GeneralUtil.IsMISBMetadataValueInvalid(value))
				{
					value = string.Empty;
				}

				return value;
			}
		}

		/// <summary>
		/// Returns empty for a zero-length array. Any exception, including the one raised when the
		/// array is null, is caught and also yields an empty string. Invalid UTF-8 sequences are
		/// replaced by the decoder's substitution character rather than rejected.
		/// </summary>
		public static string ConvertByteArray(byte[] bytes)
		{
			try
			{
				if (bytes.Length == 0)
					return string.Empty;

				return System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (System.Exception)
			{
				return string.Empty;
			}
		}
		#endregion properties
	}
}
