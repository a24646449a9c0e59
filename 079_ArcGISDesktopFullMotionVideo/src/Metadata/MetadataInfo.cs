/*
 * Collects one frame's decoded metadata entries into a dictionary keyed by identifier, leaving out
 * the VMTI local dataset, and derives camera model inputs from them. The main constructor reads
 * the required time, platform, sensor and field-of-view values into CameraTransformParams through
 * TryGetAttribute, the typed lookup used throughout. It clears IsValid when any required value is
 * missing or cannot be converted. TryPopulateSpecialValues then builds the camera point, frame
 * center and footprint, the three JSON-serialized properties, taking the last two from a
 * CameraTransform when one is given and from raw attributes otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.FullMotionVideo.Metadata
{
	internal class MetadataInfo
	{
		/// <summary>
		/// Starts true so that the main constructor can AND each required lookup into it. The empty
		/// constructor sets it false, and the copying constructor leaves it true.
		/// </summary>
		internal bool IsValid { get; private set; } = true;

		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		[JsonProperty]
		public WKSPointZ ? CameraPoint { get; private set; }

		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		[JsonProperty]
		public WKSPointZ ? FrameCenterPoint {get; private set;}

		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		[JsonProperty]
		public WKSPointZ [] FrameFootprint { get; private set; }

		/// <summary>
		/// Holds at most one attribute per identifier. The reference is readonly, but the contents
		/// change through the indexer, and copies made by the copying constructor share this same
		/// dictionary.
		/// </summary>
		public readonly Dictionary<AvDLL.MetaDataUID, MetadataAttribute> MetadataAttributes =
			new Dictionary<AvDLL.MetaDataUID, MetadataAttribute>();

		public DateTime? Timestamp;

		/// <summary>
		/// Filled only by the main constructor, whose lookups write straight into its members; the
		/// other constructors leave it at its default.
		/// </summary>
		public CameraTransformParams CameraTransformParams;

		#region collection semantics

		public MetadataInfo()
		{
			IsValid = false;
		}

		/// <summary>
		/// Later entries with the same identifier replace earlier ones. Width and Height become the
		/// image column and row counts for the camera model.
		/// </summary>
		public MetadataInfo(IEnumerable<MetadataAttribute> attributes, double Width, double Height)
		{
			foreach (MetadataAttribute attribute in attributes)
			{
				if (attribute.Identifier != AvDLL.MetaDataUID.UID_VMTI_LOCAL_DATASET)
				{
					MetadataAttributes[attribute.Identifier] = attribute;
				}
			}

			CameraTransformParams =
				new CameraTransformParams
				{
					ImageColumns = Width,
					ImageRows = Height
				};

			IsValid = IsValid && this.TryGetAttribute(AvDLL.MetaDataUID.UID_UNIX_TIME_STAMP, out Timestamp);
			// Prefers the ellipsoid height, which needs no geoid correction. Otherwise it uses the
			// frame center elevation, flagged for correction, or NaN when that is absent too. This
			// value does not affect IsValid.
			if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID, out CameraTransformParams.AverageElevation))
			{
				CameraTransformParams.CorrectGeoidFrameCenter = false;
			}
			else
			{
				CameraTransformParams.CorrectGeoidFrameCenter = true;
				this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_ELEVATION, out CameraTransformParams.AverageElevation, double.NaN);
			}
			// Same preference for platform altitude: ellipsoid height uncorrected, then true
			// altitude flagged for geoid correction. With neither present, the frame is invalid
			// and the altitude stays NaN.
			if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_ELLIPSOID_HEIGHT, out CameraTransformParams.PlatformAltitude))
			{
				CameraTransformParams.CorrectGeoidPlatformAltitude = false;
			}
			else if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_TRUE_ALTITUDE, out CameraTransformParams.PlatformAltitude, double.NaN))
			{
				CameraTransformParams.CorrectGeoidPlatformAltitude = true;
			}
			else
			{
				IsValid = false;
			}

			// The &= operator on bool does not short-circuit, so every lookup still runs after a
			// failure, and each missing value is left as NaN.
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_LONGITUDE, out CameraTransformParams.PlatformLongitude, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_LATITUDE, out CameraTransformParams.PlatformLatitude, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_PLATFORM_HEADING_ANGLE, out CameraTransformParams.PlatformHeading, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_PLATFORM_PITCH_ANGLE, out CameraTransformParams.PlatformPitch, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_PLATFORM_ROLL_ANGLE, out CameraTransformParams.PlatformRoll, double.NaN);

			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_RELATIVE_AZIMUTH_ANGLE, out CameraTransformParams.RelativeAzimuth, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_RELATIVE_ELEVATION_ANGLE, out CameraTransformParams.RelativeDip, double.NaN);
			// Relative roll is optional and has no NaN default, so a missing roll leaves 0.
			this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_RELATIVE_ROLL_ANGLE, out CameraTransformParams.RelativeRoll);

			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_HORIZONTAL_FIELD_OF_VIEW, out CameraTransformParams.HorizontalFOV, double.NaN);
			IsValid &= this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_VERTICAL_FIELD_OF_VIEW, out CameraTransformParams.VerticalFOV, double.NaN);
		}

		/// <summary>
		/// Copies the time stamp and geometry by value and shares the attribute dictionary by
		/// reference.
		/// </summary>
		public MetadataInfo(MetadataInfo original)
		{
			Timestamp = original.Timestamp;
			CameraPoint = original.CameraPoint;
			FrameFootprint = original.FrameFootprint;
			FrameCenterPoint = original.FrameCenterPoint;
			MetadataAttributes = original.MetadataAttributes;
		}

		/// <summary>
		/// Reads throw KeyNotFoundException for an absent identifier; writes add or replace the
		/// entry.
		/// </summary>
		public MetadataAttribute this[AvDLL.MetaDataUID key]
		{
			get
			{
				return MetadataAttributes == null
					? throw new KeyNotFoundException("Key not found: " + key)
					: MetadataAttributes[key];
			}

			set
			{
				MetadataAttributes[key] = value;
			}
		}

		/// <summary>
		/// Sets result to the default, returns false for an absent key, casts when the stored value
		/// already is a T, and otherwise tries Convert.ChangeType. For example, a float 12.5
		/// requested as double yields 12.5 and true. A failed conversion returns false even though
		/// the key exists, with result still at the default.
		/// </summary>
		public bool TryGetAttribute<T>(AvDLL.MetaDataUID key, out T result, T @default = default(T))
		{
			result = @default;
			if (MetadataAttributes == null)
			{
				return false;
			}
			bool exists;
			if (exists = MetadataAttributes.TryGetValue(key, out MetadataAttribute value))
			{
				if (value.Value is T)
				{
					result = (T)value.Value;
				}
				else
				{
					try
					{
						result = (T)System.Convert.ChangeType(value.Value, typeof(T));
					}
					catch (Exception)
					{
						return false;
					}
				}
			}
			return exists;
		}

		public void TryPopulateSpecialValues(CameraTransform transform = null)
		{
			double longitude;
			double latitude;

			// Clearing all three first means nothing from an earlier call survives when data is
			// missing now.
			CameraPoint = null;
			FrameCenterPoint = null;
			FrameFootprint = null;

			if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_LONGITUDE, out longitude) &&
				this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_LATITUDE, out latitude))
			{
				double elevationASL;
				// True altitude is used as is. Ellipsoid height is reduced by the transform's
				// undulation, or by 0 without a transform: 1500 with undulation 30 gives Z 1470.
				// With neither value, Z is NaN.
				if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_TRUE_ALTITUDE, out elevationASL))
				{
					CameraPoint = new WKSPointZ {X = longitude, Y = latitude, Z = elevationASL};
				}
				else if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_SENSOR_ELLIPSOID_HEIGHT, out elevationASL))
				{
					CameraPoint = new WKSPointZ { X = longitude, Y = latitude, Z = elevationASL - (transform?.Undulation ?? 0.0) };
				}
				else
				{
					CameraPoint = new WKSPointZ { X = longitude, Y = latitude, Z = double.NaN };
				}
			}

			// Without a transform both stay null, and the attribute fallback below builds them.
			FrameCenterPoint = transform?.GetFrameCenterPoint();
			FrameFootprint = transform?.GetFrameFootprint();

			if (FrameCenterPoint == null ||
				FrameFootprint == null)
			{
				double elevation;
				// Prefers frame center height above ellipsoid, used without any undulation
				// adjustment, then frame center elevation, then NaN.
				if (!this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID, out elevation) &&
				    !this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_ELEVATION, out elevation))
				{
					elevation = double.NaN;
				}

				if (FrameCenterPoint == null &&
					this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_LONGITUDE, out longitude) &&
					this.TryGetAttribute(AvDLL.MetaDataUID.UID_FRAME_CENTER_LATITUDE, out latitude))
				{
					FrameCenterPoint = new WKSPointZ { X = longitude, Y = latitude, Z = elevation };
				}

				if (FrameFootprint == null)
				{
					// A corner is added only when both its longitude and latitude are present, in
					// order 1 to 4. The footprint can therefore hold fewer than four points, and
					// it is an empty array, not null, when none exist.
					var foot = new List<WKSPointZ>();
					if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LONGITUDE_POINT_1, out longitude) &&
						this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LATITUDE_POINT_1, out latitude))
					{
						foot.Add(new WKSPointZ { X = longitude, Y = latitude, Z = elevation });
					}

					if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LONGITUDE_POINT_2, out longitude) &&
						this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LATITUDE_POINT_2, out latitude))
					{
						foot.Add(new WKSPointZ { X = longitude, Y = latitude, Z = elevation });
					}

					if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LONGITUDE_POINT_3, out longitude) &&
						this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LATITUDE_POINT_3, out latitude))
					{
						foot.Add(new WKSPointZ { X = longitude, Y = latitude, Z = elevation });
					}

					if (this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LONGITUDE_POINT_4, out longitude) &&
						this.TryGetAttribute(AvDLL.MetaDataUID.UID_CORNER_LATITUDE_POINT_4, out latitude))
					{
						foot.Add(new WKSPointZ { X = longitude, Y = latitude, Z = elevation });
					}

					FrameFootprint = foot.ToArray();
				}
			}
		}

		#endregion collection semantics
	}
}
