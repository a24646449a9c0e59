using System.Collections.Generic;
using ArcGIS.Desktop.FullMotionVideo.Local;
using AvDLL;

namespace ArcGIS.Desktop.FullMotionVideo.Metadata
{
	/// <summary>
	/// Wraps one decoded metadata entry and resolves its field name and display text; the
	/// constructor taking an entry copies every descriptive property from it unchanged.
	/// </summary>
	internal class MetadataAttribute
	{
		#region fields

		/// <summary>
		/// Format for the precision time stamp in FormatValue, e.g. "2020-01-02 03:04:05.678Z":
		/// milliseconds, with a literal Z suffix.
		/// </summary>
		public const string UnixTimeStampMISBFormatting = "yyyy-MM-dd HH:mm:ss.fffZ";
		private string _esriFieldName;

		/// <summary>
		/// Maps each identifier to the field name used in output. An identifier absent here makes
		/// EsriFieldName throw KeyNotFoundException unless a name was set explicitly first, so a
		/// new identifier needs an entry before its field name is read.
		/// </summary>
		private static readonly Dictionary<MetaDataUID, string> _mapDescriptionToFieldName = new Dictionary<MetaDataUID, string>
		{
			// LS UAS Datalink-------------------------------------------------------
			{MetaDataUID.UAS_PrecisionTimeStamp, "PrecisionTimeStamp"},
			{MetaDataUID.UAS_MissionID, "MissionID"},
			{MetaDataUID.UAS_PlatformHeadingAngle, "PlatformHeadingAngle"},
			{MetaDataUID.UAS_PlatformPitchAngle, "PlatformPitchAngle"},
			{MetaDataUID.UAS_PlatformRollAngle, "PlatformRollAngle"},
			{MetaDataUID.UAS_PlatformDesignation, "PlatformDesignation"},
			{MetaDataUID.UAS_ImageSourceSensor, "ImageSourceSensor"},
			{MetaDataUID.UAS_ImageCoordinateSystem, "ImageCoordinateSystem"},
			{MetaDataUID.UAS_SensorLatitude, "SensorLatitude"},
			{MetaDataUID.UAS_SensorLongitude, "SensorLongitude"},
			{MetaDataUID.UAS_SensorTrueAltitude, "SensorTrueAltitude"},
			{MetaDataUID.UAS_SensorHorizontalFOV, "SensorHorizontalFOV"},
			{MetaDataUID.UAS_SensorVerticalFOV, "SensorVerticalFOV"},
			{MetaDataUID.UAS_SlantRange, "SlantRange"},
			{MetaDataUID.UAS_TargetWidth, "TargetWidth"},
			{MetaDataUID.UAS_FrameCenterLatitude, "FrameCenterLatitude"},
			{MetaDataUID.UAS_FrameCenterLongitude, "FrameCenterLongitude"},
			{MetaDataUID.UAS_FrameCenterElevation, "FrameCenterElevation"},
			{MetaDataUID.UAS_CornerLatitudePoint1, "CornerLatitudePoint1"},
			{MetaDataUID.UAS_CornerLongitudePoint1, "CornerLongitudePoint1"},
			{MetaDataUID.UAS_CornerLatitudePoint2, "CornerLatitudePoint2"},
			{MetaDataUID.UAS_CornerLongitudePoint2, "CornerLongitudePoint2"},
			{MetaDataUID.UAS_CornerLatitudePoint3, "CornerLatitudePoint3"},
			{MetaDataUID.UAS_CornerLongitudePoint3, "CornerLongitudePoint3"},
			{MetaDataUID.UAS_CornerLatitudePoint4, "CornerLatitudePoint4"},
			{MetaDataUID.UAS_CornerLongitudePoint4, "CornerLongitudePoint4"},
			{MetaDataUID.UAS_EventStartTimeUTC, "EventStartTimeUTC"},
			// LS Motion-Imagery Standards Board--------------------------------------
			// Security:------------------------------------------------------------
			{MetaDataUID.MISB_SecurityClassification, "SecurityClassification"},
			{MetaDataUID.MISB_ClassCountryAndRelInst, "ClassCountryAndRelInst"},
			{MetaDataUID.MISB_ClassifyingCountry, "ClassifyingCountry"},
			{MetaDataUID.MISB_SecuritySCISHIInformation, "SecuritySCISHIInformation"},
			{MetaDataUID.MISB_Caveats, "Caveats"},
			{MetaDataUID.MISB_ReleasingInstructions, "ReleasingInstructions"},
			{MetaDataUID.MISB_ClassifiedBy, "ClassifiedBy"},
			{MetaDataUID.MISB_DerivedFrom, "DerivedFrom"},
			{MetaDataUID.MISB_ClassificationReason, "ClassificationReason"},
			{MetaDataUID.MISB_DeclassificationDate, "DeclassificationDate"},
			{MetaDataUID.MISB_ClassificationMarkingSys, "ClassificationMarkingSys"},
			{MetaDataUID.MISB_ObjectCountryCodingMethod, "ObjectCountryCodingMethod"},
			{MetaDataUID.MISB_ObjectCountryCodes, "ObjectCountryCodes"},
			{MetaDataUID.MISB_ClassificationComments, "ClassificationComments"},
			// MobileUMID:------------------------------------------------------------
			{MetaDataUID.MISB_UMIDVideo, "UMIDVideo"},
			{MetaDataUID.MISB_UMIDAudio, "UMIDAudio"},
			{MetaDataUID.MISB_UMIDData, "UMIDData"},
			{MetaDataUID.MISB_UMIDSystem, "UMIDSystem"},
			{MetaDataUID.MISB_StreamID, "StreamID"},
			{MetaDataUID.MISB_TransportStreamID, "TransportStreamID"},
			{MetaDataUID.MISB_ItemDesignatorID, "ItemDesignatorID"},
			{MetaDataUID.MISB_MISB0102Version, "MISB0102Version"},
			// LS Motion-Imagery metadata elements.--------------------
			{MetaDataUID.MISB_MISB0601Checksum, "MISB0601Checksum"},
			{MetaDataUID.MISB_PlatformTailNumber, "PlatformTailNumber"},
			{MetaDataUID.MISB_PlatformTrueAirSpeed, "PlatformTrueAirSpeed"},
			{MetaDataUID.MISB_PlatformIndicatedAirSpeed, "PlatformIndicatedAirSpeed"},
			{MetaDataUID.MISB_SensorRelativeAzimuthAngle, "SensorRelativeAzimuthAngle"},
			{MetaDataUID.MISB_SensorRelativeElevation, "SensorRelativeElevation"},
			{MetaDataUID.MISB_SensorRelativeRollAngle, "SensorRelativeRollAngle"},
			{MetaDataUID.MISB_IcingDetected, "IcingDetected"},
			{MetaDataUID.MISB_WindDirection, "WindDirection"},
			{MetaDataUID.MISB_WindSpeed, "WindSpeed"},
			{MetaDataUID.MISB_StaticPressure, "StaticPressure"},
			{MetaDataUID.MISB_DensityAltitude, "DensityAltitude"},
			{MetaDataUID.MISB_OutsideAirTemperature, "OutsideAirTemperature"},
			{MetaDataUID.MISB_TargetLocationLatitude, "TargetLocationLatitude"},
			{MetaDataUID.MISB_TargetLocationLongitude, "TargetLocationLongitude"},
			{MetaDataUID.MISB_TargetLocationElevation, "TargetLocationElevation"},
			{MetaDataUID.MISB_TargetTrackGateWidth, "TargetTrackGateWidth"},
			{MetaDataUID.MISB_TargetTrackGateHeight, "TargetTrackGateHeight"},
			{MetaDataUID.MISB_TargetErrorEstimateCE90, "TargetErrorEstimateCE90"},
			{MetaDataUID.MISB_TargetErrorEstimateLE90, "TargetErrorEstimateLE90"},
			{MetaDataUID.MISB_GenericFlagData01, "GenericFlagData01"},
			{MetaDataUID.MISB_DifferentialPressure, "DifferentialPressure"},
			{MetaDataUID.MISB_PlatformAngleOfAttack, "PlatformAngleOfAttack"},
			{MetaDataUID.MISB_PlatformVerticalSpeed, "PlatformVerticalSpeed"},
			{MetaDataUID.MISB_PlatformSideslipAngle, "PlatformSideslipAngle"},
			{MetaDataUID.MISB_AirfieldBarometricPressure, "AirfieldBarometricPressure"},
			{MetaDataUID.MISB_AirfieldElevation, "AirfieldElevation"},
			{MetaDataUID.MISB_RelativeHumidity, "RelativeHumidity"},
			{MetaDataUID.MISB_PlatformGroundSpeed, "PlatformGroundSpeed"},
			{MetaDataUID.MISB_GroundRange, "GroundRange"},
			{MetaDataUID.MISB_PlatformFuelRemaining, "PlatformFuelRemaining"},
			{MetaDataUID.MISB_PlatformCallSign, "PlatformCallSign"},
			{MetaDataUID.MISB_WeaponLoad, "WeaponLoad"},
			{MetaDataUID.MISB_WeaponFired, "WeaponFired"},
			{MetaDataUID.MISB_LaserPRFCode, "LaserPRFCode"},
			{MetaDataUID.MISB_SensorFieldOfViewName, "SensorFieldOfViewName"},
			{MetaDataUID.MISB_PlatformMagneticHeading, "PlatformMagneticHeading"},
			{MetaDataUID.MISB_UASLDSVersionNumber, "UASLDSVersionNumber"},
			{MetaDataUID.MISB_TargetLocCovarianceMatrix, "TargetLocCovarianceMatrix"},
			{MetaDataUID.MISB_AltPlatformLatitude, "AltPlatformLatitude"},
			{MetaDataUID.MISB_AltPlatformLongitude, "AltPlatformLongitude"},
			{MetaDataUID.MISB_AltPlatformAltitude, "AltPlatformAltitude"},
			{MetaDataUID.MISB_AltPlatformName, "AltPlatformName"},
			{MetaDataUID.MISB_AltPlatformHeading, "AltPlatformHeading"},
			{MetaDataUID.MISB_RVTLocalDataset, "RVTLocalDataset"},
			{MetaDataUID.MISB_VMTILocalDataset, "VMTILocalDataset"},
			{MetaDataUID.MISB_SensorEllipsoidHeight, "SensorEllipsoidHeight"},
			{MetaDataUID.MISB_AlternatePlatformHAE, "AlternatePlatformHAE"},
			{MetaDataUID.MISB_OperationalMode, "OperationalMode"},
			{MetaDataUID.MISB_FrameCenterHAE, "FrameCenterHAE"},
			{MetaDataUID.MISB_SensorNorthVelocity, "SensorNorthVelocity"},
			{MetaDataUID.MISB_SensorEastVelocity, "SensorEastVelocity"},
			{MetaDataUID.MISB_ImageHorizonPixelPack, "ImageHorizonPixelPack"},
			{MetaDataUID.MISB_MiisCoreIdentifier, "MiisCoreIdentifier"},
			{MetaDataUID.MISB_SARMotionImageryMetadata, "SARMotionImageryMetadata"},
			// LS Motion-Imagery 0102 Only Metadata-----------------------------
			{MetaDataUID.MISB0102_StartDateTimeUTC, "StartDateTimeUTC"},
			{MetaDataUID.MISB0102_SensorRollAngle, "SensorRollAngle"},
			{MetaDataUID.MISB0102_AngleToNorth, "AngleToNorth"},
			{MetaDataUID.MISB0102_ObliquityAngle, "ObliquityAngle"}
		};

		#endregion fields

		#region properties
		public MetadataAttribute() { }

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

		public MetaDataUID Identifier { get; set; }
		public string Description { get; set; }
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

		/// <summary>
		/// Resolved lazily and cached. An explicitly set non-empty name always wins; setting null
		/// or empty falls back to the table on the next read.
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
		/// Text form of Value for display or export; values the general utility rates as invalid
		/// MISB values come back as an empty string.
		/// </summary>
		public string FormatValue
		{
			get
			{
				string value = string.Empty;
				byte[] valueAsBytes = Value as byte[];

				// Byte payloads are treated as UTF-8 text rather than passed through ToString,
				// which would only give the array type name.
				if (valueAsBytes != null)
				{
					// Convert the bytes back to a string
					value = ConvertByteArray(valueAsBytes);
				}
				else if (Identifier == MetaDataUID.UAS_PrecisionTimeStamp)
				{
					// The time stamp must be convertible to DateTime; Convert.ToDateTime throws
					// otherwise, and a null Value yields DateTime.MinValue.
					value = System.Convert.ToDateTime(Value).ToString(UnixTimeStampMISBFormatting);
				}
				else
				{
					// A null Value throws here, since no null check precedes this call.
					value = Value.ToString();
				}

				if (GeneralUtil.IsMISBMetadataValueInvalid(value))
				{
					value = string.Empty;
				}

				return value;
			}
		}

		/// <summary>
		/// Decodes bytes as UTF-8. An empty array gives an empty string and any exception,
		/// including a null array, also gives an empty string.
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
