/*
 * Sequential-layout structs mirror native structures shared with the native media library: format
 * descriptors, frame, KLV and ESD data records, and callback tables. Each callback table starts
 * with an opaque pointer followed by delegate fields marshalled as Cdecl function pointers, and
 * every delegate takes that opaque value back as an argument. Field order and field types fix the
 * native layout, so reordering or retyping a field shifts every later offset. The public data
 * structs are the ones handed to the consumer interfaces, while the callback tables and format
 * structs stay internal.
 */
using System;
using System.Runtime.InteropServices;
namespace AlteZo
{
//Internal struct to marshall data between C#/C++
[StructLayout(LayoutKind.Sequential)]
 internal struct VideoEncodingFormat_C_s {
  /// <summary>
  /// format_type and track_num come first in every format struct here, the same two fields that
  /// make up MediaFormat_C_s.
  /// </summary>
  internal MediaFormat.MediaFormatType format_type;
  internal int track_num;
  internal MediaPixelFormat frame_format;
  internal float aspect_ratio;
  internal int frame_width;
  internal int frame_height;
  /// <summary>
  /// bit_rate and frame_rate extend the layout shared with VideoMediaFormat_C_s, which has the same
  /// first six fields in the same order.
  /// </summary>
  internal int bit_rate;
  internal float frame_rate; 
};

[StructLayout(LayoutKind.Sequential)]
 internal struct VideoMediaFormat_C_s {
  internal MediaFormat.MediaFormatType format_type;
  internal int track_num;
  internal MediaPixelFormat frame_format;
  internal float aspect_ratio;
  internal int frame_width;
  internal int frame_height;
};

[StructLayout(LayoutKind.Sequential)]
public struct VideoFrameData_s {
  public MediaPixelFormat pixel_format;
  public int width;
  public int height;
  /// <summary>
  /// data and line_stride are pointers, not inline values, so reading pixels or strides means
  /// dereferencing native memory through them.
  /// </summary>
  public System.IntPtr data; 
  public System.IntPtr line_stride; 
  public int timestamp_millis; 
  public int flags; // Bitmask
};

[StructLayout(LayoutKind.Sequential)]
 internal struct KLVEncodingFormat_C_s {
  internal MediaFormat.MediaFormatType format_type;
  internal int track_num;
  /// <summary>
  /// synchronous is declared int so the field is a plain 4-byte integer in the native layout.
  /// </summary>
  internal int synchronous;
};

[StructLayout(LayoutKind.Sequential)]
 internal struct MediaFormat_C_s { 
   internal MediaFormat.MediaFormatType format_type;
   internal int track_num;
};

[StructLayout(LayoutKind.Sequential)]
public struct KLVData_s {
  public System.IntPtr key;
  /// <summary>
  /// length is unsigned; casting it to int for an array size turns values above int.MaxValue
  /// negative.
  /// </summary>
  public uint length;
  public System.IntPtr value;
  public int timestamp_millis;
};

[StructLayout(LayoutKind.Sequential)]
public struct ESDClosedCaptionData_s {
  /// <summary>
  /// Field for field, this has the same layout as KLVData_s.
  /// </summary>
  public System.IntPtr key;
  public uint length;
  public System.IntPtr value;
  public int timestamp_millis;
};

//Structs of function pointers
[StructLayout(LayoutKind.Sequential)]
 internal struct MediaConsumer_C_s {
  public IntPtr opaque;
  /// <summary>
  /// The marshalled function pointer does not keep the delegate alive, so the delegate stored here
  /// must stay referenced from managed code for as long as native code may call it.
  /// </summary>
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaBytesDelegate mediaBytes;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaBytesDelegate(IntPtr opaque, int length, IntPtr bytes);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct MultiplexerDataSink_C_s {
  internal IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal dataSinkWriteDelegate dataSinkWrite;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate int dataSinkWriteDelegate(IntPtr buf, int len, IntPtr opaque);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct KLVConsumer_C_s {
  internal IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaKLVDataDelegate mediaKLVData;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaKLVDataDelegate(IntPtr opaque, IntPtr data);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct ESDConsumer_C_s {
  public IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaESDDataDelegate mediaESDData;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaESDDataDelegate(IntPtr opaque, IntPtr esd, int len);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct KLVInjector_C_s {
  internal IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaKLVDataDelegate mediaKLVData;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal combineKLVDelegate combineKLV;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void combineKLVDelegate(IntPtr opaque, int _combine);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaKLVDataDelegate(IntPtr opaque, ref KLVData_s data);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct MetadataInjectorStatusUpdateConsumer_C_s {
  internal IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaStreamExtentsUpdateDelegate mediaStreamExtentsUpdate;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaEOFDelegate mediaEOF;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaFatalErrorDelegate mediaFatalError;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaOpenedDelegate mediaOpened;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal mediaTimeUpdateDelegate mediaTimeUpdate;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaEOFDelegate(IntPtr opaque);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaFatalErrorDelegate(IntPtr opaque, IntPtr info);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaOpenedDelegate(IntPtr opaque, int mediaTimeMillis);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaStreamExtentsUpdateDelegate(IntPtr opaque, int startMillis, int endMillis);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void mediaTimeUpdateDelegate(IntPtr opaque, int mediaTimeMillis);
};

[StructLayout(LayoutKind.Sequential)]
 internal struct AnnotationUpdateConsumer_C_s {
  internal IntPtr opaque;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal annotationsAddedDelegate annotationsAdded;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal annotationsDeletedDelegate annotationsDeleted;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal annotationsAllDeletedDelegate annotationsAllDeleted;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal annotationsUpdatingDelegate annotationsUpdating;
  [MarshalAs(UnmanagedType.FunctionPtr)]
  internal annotationsUpdatedDelegate annotationsUpdated;

  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void annotationsAddedDelegate(IntPtr opaque, IntPtr annos, int len);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void annotationsAllDeletedDelegate(IntPtr opaque);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void annotationsDeletedDelegate(IntPtr opaque, IntPtr annos, int len);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void annotationsUpdatedDelegate(IntPtr opaque, IntPtr annos, int len);
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  internal delegate void annotationsUpdatingDelegate(IntPtr opaque, IntPtr annos, int len);
};
}
