/*
 * Exposes the protobuf file descriptor for the extended-types proto file. The static constructor
 * builds it once from an embedded serialized descriptor and ties it to the generated FieldType
 * enum; Descriptor only returns that instance.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer.EsriExtendedTypes {

  /// <summary>Holder for reflection information generated from EsriPBuffer/EsriExtendedTypes/EsriExtendedTypes.proto</summary>
  public static class EsriExtendedTypesReflection {

    #region Descriptor
    /// <summary>
    /// Reading this runs the static constructor first, so it returns the built descriptor, not
    /// null, unless construction threw.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first use of the class. The Base64 text is turned back into the
    /// serialized descriptor bytes.
    /// </summary>
    static EsriExtendedTypesReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjVlc3JpUEJ1ZmZlci9Fc3JpRXh0ZW5kZWRUeXBlcy9Fc3JpRXh0ZW5kZWRU",
            "eXBlcy5wcm90bxIdZXNyaVBCdWZmZXIuRXNyaUV4dGVuZGVkVHlwZXMq4wMK",
            "CUZpZWxkVHlwZRIdChllc3JpRmllbGRUeXBlX1VOU1BFQ0lGSUVEEAASHQoZ",
            "ZXNyaUZpZWxkVHlwZVNtYWxsSW50ZWdlchABEhgKFGVzcmlGaWVsZFR5cGVJ",
            "bnRlZ2VyEAISFwoTZXNyaUZpZWxkVHlwZVNpbmdsZRADEhcKE2VzcmlGaWVs",
            "ZFR5cGVEb3VibGUQBBIXChNlc3JpRmllbGRUeXBlU3RyaW5nEAUSFQoRZXNy",
            "aUZpZWxkVHlwZURhdGUQBhIUChBlc3JpRmllbGRUeXBlT0lEEAcSGQoVZXNy",
            "aUZpZWxkVHlwZUdlb21ldHJ5EAgSFQoRZXNyaUZpZWxkVHlwZUJsb2IQCRIX",
            "ChNlc3JpRmllbGRUeXBlUmFzdGVyEAoSFQoRZXNyaUZpZWxkVHlwZUdVSUQQ",
            "CxIZChVlc3JpRmllbGRUeXBlR2xvYmFsSUQQDBIUChBlc3JpRmllbGRUeXBl",
            "WE1MEA0SGwoXZXNyaUZpZWxkVHlwZUJpZ0ludGVnZXIQDhIZChVlc3JpRmll",
            "bGRUeXBlRGF0ZU9ubHkQDxIZChVlc3JpRmllbGRUeXBlVGltZU9ubHkQEBIg",
            "Chxlc3JpRmllbGRUeXBlVGltZXN0YW1wT2Zmc2V0EBFCLQomY29tLmVzcmku",
            "YXJjZ2lzLnByb3RvYnVmLmV4dGVuZGVkdHlwZXNIA/gBAWIGcHJvdG8z"));
      // The empty array means this proto file imports no others. The type info registers only the
      // FieldType enum, and the two nulls mean no message types and no extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.EsriExtendedTypes.FieldType), }, null, null));
    }
    #endregion

  }
}
