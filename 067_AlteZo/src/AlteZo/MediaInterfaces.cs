namespace AlteZo
{
#if MEDIA_INTERFACES_FILE_TYPES
public enum SnapShotFileType
{
	JPEG=0,
	PNG=1
};
#endif

/// <summary>
/// Values are passed to the native library as plain integers, so each explicit number must stay as
/// it is.
/// </summary>
public enum MetadataSourceTypes
{
  METADATA_SRCTYPE_KLV=0,
  METADATA_SRCTYPE_ESD=1
};

public enum MetadataValueTypes
{
  METADATA_VALTYPE_INT=0,
  METADATA_VALTYPE_LONG=1,
  METADATA_VALTYPE_FLOAT=2,
  METADATA_VALTYPE_ASCII=3,
  METADATA_VALTYPE_BINARY=4
};

/// <summary>
/// IDs fall in separate numbered bands (1-27, 257-278, 513-567, 1025-1028); gaps are intentional,
/// so a new item must take the exact number the native side uses.
/// </summary>
public enum MetadataItemIDs
{
  METADATA_ITEMID_UNIX_TIME_STAMP=1,
  METADATA_ITEMID_MISSION_ID=2,
  METADATA_ITEMID_PLATFORM_HEADING_ANGLE=3,
  METADATA_ITEMID_PLATFORM_PITCH_ANGLE=4,
  METADATA_ITEMID_PLATFORM_ROLL_ANGLE=5,
  METADATA_ITEMID_PLATFORM_DESIGNATION=6,
  METADATA_ITEMID_IMAGE_SOURCE_SENSOR=7,
  METADATA_ITEMID_IMAGE_COORDINATE_SYSTEM=8,
  METADATA_ITEMID_SENSOR_LATITUDE=9,
  METADATA_ITEMID_SENSOR_LONGITUDE=10,
  METADATA_ITEMID_SENSOR_TRUE_ALTITUDE=11,
  METADATA_ITEMID_SENSOR_HORIZONTAL_FIELD_OF_VIEW=12,
  METADATA_ITEMID_SENSOR_VERTICAL_FIELD_OF_VIEW=13,
  METADATA_ITEMID_SLANT_RANGE=14,
  METADATA_ITEMID_TARGET_WIDTH=15,
  METADATA_ITEMID_FRAME_CENTER_LATITUDE=16,
  METADATA_ITEMID_FRAME_CENTER_LONGITUDE=17,
  METADATA_ITEMID_FRAME_CENTER_ELEVATION=18,
  METADATA_ITEMID_CORNER_LATITUDE_POINT_1=19,
  METADATA_ITEMID_CORNER_LONGITUDE_POINT_1=20,
  METADATA_ITEMID_CORNER_LATITUDE_POINT_2=21,
  METADATA_ITEMID_CORNER_LONGITUDE_POINT_2=22,
  METADATA_ITEMID_CORNER_LATITUDE_POINT_3=23,
  METADATA_ITEMID_CORNER_LONGITUDE_POINT_3=24,
  METADATA_ITEMID_CORNER_LATITUDE_POINT_4=25,
  METADATA_ITEMID_CORNER_LONGITUDE_POINT_4=26,
  METADATA_ITEMID_EVENT_START_TIME_UTC=27,
  METADATA_ITEMID_SECURITY_CLASSIFICATION=257,
  METADATA_ITEMID_CLASSIFYING_COUNTRY_AND_RELEASING_INSTRUCTIONS_COUNTRY_CODING_METHOD=258,
  METADATA_ITEMID_CLASSIFYING_COUNTRY=259,
  METADATA_ITEMID_SECURITY_SCISHI_INFORMATION=260,
  METADATA_ITEMID_CAVEATS=261,
  METADATA_ITEMID_RELEASING_INSTRUCTIONS=262,
  METADATA_ITEMID_CLASSIFIED_BY=263,
  METADATA_ITEMID_DERIVED_FROM=264,
  METADATA_ITEMID_CLASSIFICATION_REASON=265,
  METADATA_ITEMID_DECLASSIFICATION_DATE=266,
  METADATA_ITEMID_CLASSIFICATION_AND_MARKING_SYSTEM=267,
  METADATA_ITEMID_OBJECT_COUNTRY_CODING_METHOD=268,
  METADATA_ITEMID_OBJECT_COUNTRY_CODES=269,
  METADATA_ITEMID_CLASSIFICATION_COMMENTS=270,
  METADATA_ITEMID_UMID_VIDEO=271,
  METADATA_ITEMID_UMID_AUDIO=272,
  METADATA_ITEMID_UMID_DATA=273,
  METADATA_ITEMID_UMID_SYSTEM=274,
  METADATA_ITEMID_STREAM_ID=275,
  METADATA_ITEMID_TRANSPORT_STREAM_ID=276,
  METADATA_ITEMID_ITEM_DESIGNATOR_ID=277,
  METADATA_ITEMID_MISB0102VERSION=278,
  /// <summary>
  /// Starts a new band at 513, right after the previous band ends at 278.
  /// </summary>
  METADATA_ITEMID_MISB0601CHECKSUM=513,
  METADATA_ITEMID_PLATFORM_TAIL_NUMBER=514,
  METADATA_ITEMID_PLATFORM_TRUE_AIR_SPEED=515,
  METADATA_ITEMID_PLATFORM_INDICATED_AIR_SPEED=516,
  METADATA_ITEMID_SENSOR_RELATIVE_AZIMUTH_ANGLE=517,
  METADATA_ITEMID_SENSOR_RELATIVE_ELEVATION_ANGLE=518,
  METADATA_ITEMID_SENSOR_RELATIVE_ROLL_ANGLE=519,
  METADATA_ITEMID_ICING_DETECTED=520,
  METADATA_ITEMID_WIND_DIRECTION=521,
  METADATA_ITEMID_WIND_SPEED=522,
  METADATA_ITEMID_STATIC_PRESSURE=523,
  METADATA_ITEMID_DENSITY_ALTITUDE=524,
  METADATA_ITEMID_OUTSIDE_AIR_TEMPERATURE=525,
  METADATA_ITEMID_TARGET_LOCATION_LATITUDE=526,
  METADATA_ITEMID_TARGET_LOCATION_LONGITUDE=527,
  METADATA_ITEMID_TARGET_LOCATION_ELEVATION=528,
  METADATA_ITEMID_TARGET_TRACK_GATE_WIDTH=529,
  METADATA_ITEMID_TARGET_TRACK_GATE_HEIGHT=530,
  METADATA_ITEMID_TARGET_ERROR_ESTIMATE_CE90=531,
  METADATA_ITEMID_TARGET_ERROR_ESTIMATE_LE90=532,
  METADATA_ITEMID_GENERIC_FLAG_DATA_01=533,
  METADATA_ITEMID_DIFFERENTIAL_PRESSURE=534,
  METADATA_ITEMID_PLATFORM_ANGLE_OF_ATTACK=535,
  METADATA_ITEMID_PLATFORM_VERTICAL_SPEED=536,
  METADATA_ITEMID_PLATFORM_SIDESLIP_ANGLE=537,
  METADATA_ITEMID_AIRFIELD_BAROMETRIC_PRESSURE=538,
  METADATA_ITEMID_AIRFIELD_ELEVATION=539,
  METADATA_ITEMID_RELATIVE_HUMIDITY=540,
  METADATA_ITEMID_PLATFORM_GROUND_SPEED=541,
  METADATA_ITEMID_GROUND_RANGE=542,
  METADATA_ITEMID_PLATFORM_FUEL_REMAINING=543,
  METADATA_ITEMID_PLATFORM_CALL_SIGN=544,
  METADATA_ITEMID_WEAPON_LOAD=545,
  METADATA_ITEMID_WEAPON_FIRED=546,
  METADATA_ITEMID_LASER_PRF_CODE=547,
  METADATA_ITEMID_SENSOR_FIELD_OF_VIEW_NAME=548,
  METADATA_ITEMID_PLATFORM_MAGNETIC_HEADING=549,
  METADATA_ITEMID_UASLDS_VERSION_NUMBER=550,
  METADATA_ITEMID_TARGET_LOCATION_COVARIANCE_MATRIX=551,
  METADATA_ITEMID_ALT_PLATFORM_LATITUDE=552,
  METADATA_ITEMID_ALT_PLATFORM_LONGITUDE=553,
  METADATA_ITEMID_ALT_PLATFORM_ALTITUDE=554,
  METADATA_ITEMID_ALT_PLATFORM_NAME=555,
  METADATA_ITEMID_ALT_PLATFORM_HEADING=556,
  METADATA_ITEMID_RVT_LOCAL_DATASET=557,
  METADATA_ITEMID_VMTI_LOCAL_DATASET=558,
  METADATA_ITEMID_SENSOR_ELLIPSOID_HEIGHT=559,
  METADATA_ITEMID_ALTERNATE_PLATFORM_ELLIPSOID_HEIGHT=560,
  METADATA_ITEMID_OPERATIONAL_MODE=561,
  METADATA_ITEMID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID=562,
  METADATA_ITEMID_SENSOR_NORTH_VELOCITY=563,
  METADATA_ITEMID_SENSOR_EAST_VELOCITY=564,
  METADATA_ITEMID_IMAGE_HORIZON_PIXEL_PACK=565,
  METADATA_ITEMID_MIIS_CORE_IDENTIFIER=566,
  METADATA_ITEMID_SAR_MOTION_IMAGERY_METADATA=567,
  /// <summary>
  /// Starts another band at 1025; only four items are defined in it.
  /// </summary>
  METADATA_ITEMID_START_DATE_TIME_UTC=1025,
  METADATA_ITEMID_SENSOR_ROLL_ANGLE=1026,
  METADATA_ITEMID_ANGLE_TO_NORTH=1027,
  METADATA_ITEMID_OBLIQUITY_ANGLE=1028,
};

/// <summary>
/// The numeric values travel through the frame_format and pixel_format fields of the interop
/// structs, so reordering or renumbering changes how frames are read.
/// </summary>
public enum MediaPixelFormat  {
  PIXELS_RGB=0,		// 3-channel pixels, uint8 R-G-B
  PIXELS_YUV_420=1,	// 2-channel plane + data, Y luma plane + packed uint8 U-V 
  PIXELS_RGB_PACKED=2,	// 1channel word, uint8 R-G-B-0 ordering in memory, little-endian
  PIXELS_BGR8_PACKED=3,	// 1channel word, uint8 B-G-R-0 ordering in memory, little-endian
  PIXELS_YUV_422J=4,  	// 3-channel pixels, uint8 Y, U, V
  PIXELS_YUV_420J=5,  	// 2-channel plane + data, Y luma plane + packed uint8 U-V
  /// <summary>
  /// Chroma order is the reverse of PIXELS_NV12, and the packed V-U data is listed before the luma
  /// plane.
  /// </summary>
  PIXELS_NV21=6,	// 2-channel plane + data, packed uint8 V-U + Y luma plane
  PIXELS_NV12=7,	// 2-channel plane + data, Y luma plane + packed uint8 U-V
  PIXELS_YUYV=8   	// Alternative format of PIXELS_YUV_422J
};

#if MEDIA_INTERFACES_FILE_TYPES
public enum MediaFileType  {
  MEDIATYPE_NATIVE=0
};
#endif

public enum MediaAnnotationType {
  ANNOTYPE_CGM=0, 
};

/// <summary>
/// Extents and times are in milliseconds held in an int, so they roll over after about 24.8 days of
/// media time.
/// </summary>
public interface StatusUpdateConsumer {
  void mediaStreamExtentsUpdate(int startMillis, int endMillis);
  void mediaEOF();
  void mediaFatalError(string info);
};

/// <summary>
/// Mirrors MetadataInjectorStatusUpdateConsumer_C_s, which holds the three inherited callbacks
/// followed by mediaOpened and mediaTimeUpdate.
/// </summary>
public interface MetadataInjectorStatusUpdateConsumer : StatusUpdateConsumer {
  void mediaOpened(int mediaTimeMillis);
  void mediaTimeUpdate(int mediaTimeMillis);
};

public interface MediaConsumer {
  /// <summary>
  /// length gives the number of valid bytes in the array and may be smaller than the array itself.
  /// </summary>
  void mediaBytes(int length, byte[] bytes);
};

public interface VideoConsumer {
  /// <summary>
  /// frame.data and frame.line_stride are raw native pointers that the frame struct does not own.
  /// </summary>
  void mediaVideoFrame(VideoFrameData_s frame);
};

public interface KLVConsumer {
  /// <summary>
  /// key and value in data are native pointers, and length is stored unsigned.
  /// </summary>
  void mediaKLVData(KLVData_s data);
};

public interface KLVInjector : KLVConsumer {
  /// <summary>
  /// The native form of this callback, combineKLVDelegate, takes an int rather than a bool.
  /// </summary>
  void combineKLV(bool _combine);
};

public interface ESDConsumer {
  /// <summary>
  /// len is the number of valid entries in esd.
  /// </summary>
  void mediaESDData(ESDClosedCaptionData_s[] esd, int len);
};

public interface AnnotationUpdateConsumer {
  /// <summary>
  /// Each callback receives an entry count alongside its array, matching the pointer-and-length
  /// pairs in AnnotationUpdateConsumer_C_s.
  /// </summary>
  void annotationsAdded(MediaAnnotation_s[] annos, int len);
  void annotationsDeleted(MediaAnnotation_s[] annos, int len);
  void annotationsAllDeleted();
  void annotationsUpdating(MediaAnnotation_s[] annos, int len);
  void annotationsUpdated(MediaAnnotation_s[] annos, int len);
};

/// <summary>
/// The native write callback takes the buffer and length first and the opaque context last, unlike
/// the other callbacks.
/// </summary>
public interface MultiplexerDataSink {
  // Returns number of bytes written (negative on error)
  int dataSinkWrite(byte[] buf, int len);
};

}
