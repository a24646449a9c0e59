/*
 * Builds the protobuf file descriptor for a family of feature-collection messages once per process
 * and exposes it through a static property. The static constructor decodes an embedded base64 blob
 * into descriptor bytes. Google.Protobuf then parses those bytes and links each message and enum
 * they declare to a CLR type, its parser and its property names. Google.Protobuf reflection works
 * from this descriptor, for example to look up fields or format JSON. No call order is needed,
 * because the first access to any static member triggers initialization.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer {

  /// <summary>Holder for reflection information generated from esriPBuffer/FeatureCollection.proto</summary>
  public static class FeatureCollectionReflection {

    #region Descriptor
    /// <summary>File descriptor for esriPBuffer/FeatureCollection.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the single descriptor built by the static constructor, shared by every caller. The
      // runtime finishes that constructor before this getter first runs, so a caller sees either
      // the built descriptor or, if construction threw, a TypeInitializationException on this
      // access and on every later one. From it, callers can reach the descriptors of
      // FeatureCollectionPBuffer and its nested messages and enums.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and read only through Descriptor, so it holds one
    /// value for the life of the application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per application domain, before the first access to any
    /// static member, and serializes it so concurrent first callers all get the same descriptor.
    /// The two steps must stay in this order, because linking needs the decoded bytes. An exception
    /// in either step leaves the class unusable from then on.
    /// </summary>
    static FeatureCollectionReflection() {
      // The pieces join into one base64 string, split only to keep lines short, so they must stay
      // in order with nothing added or removed. Convert.FromBase64String throws FormatException on
      // invalid characters or bad padding. The resulting bytes are a serialized description of the
      // proto file, and the order of the messages and enums it declares is what the CLR type list
      // below must follow.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiNlc3JpUEJ1ZmZlci9GZWF0dXJlQ29sbGVjdGlvbi5wcm90bxILZXNyaVBC",
            "dWZmZXIilysKGEZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZlchIPCgd2ZXJzaW9u",
            "GAEgASgJEkYKC3F1ZXJ5UmVzdWx0GAIgASgLMjEuZXNyaVBCdWZmZXIuRmVh",
            "dHVyZUNvbGxlY3Rpb25QQnVmZmVyLlF1ZXJ5UmVzdWx0GngKEFNwYXRpYWxS",
            "ZWZlcmVuY2USDAoEd2tpZBgBIAEoDRITCgtsYXN0ZXN0V2tpZBgCIAEoDRIP",
            "Cgd2Y3NXa2lkGAMgASgNEhUKDWxhdGVzdFZjc1draWQYBCABKA0SCwoDd2t0",
            "GAUgASgJEgwKBHdrdDIYBiABKAkazgEKBUZpZWxkEgwKBG5hbWUYASABKAkS",
            "QgoJZmllbGRUeXBlGAIgASgOMi8uZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxl",
            "Y3Rpb25QQnVmZmVyLkZpZWxkVHlwZRINCgVhbGlhcxgDIAEoCRI+CgdzcWxU",
            "eXBlGAQgASgOMi0uZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVm",
            "ZmVyLlNRTFR5cGUSDgoGZG9tYWluGAUgASgJEhQKDGRlZmF1bHRWYWx1ZRgG",
            "IAEoCRqVAQoNR2VvbWV0cnlGaWVsZBI6CgVmaWVsZBgBIAEoCzIrLmVzcmlQ",
            "QnVmZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZlci5GaWVsZBJICgxnZW9t",
            "ZXRyeVR5cGUYAiABKA4yMi5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlv",
            "blBCdWZmZXIuR2VvbWV0cnlUeXBlGpQBCghFbnZlbG9wZRIMCgRYTWluGAEg",
            "ASgBEgwKBFlNaW4YAiABKAESDAoEWE1heBgDIAEoARIMCgRZTWF4GAQgASgB",
            "ElAKEFNwYXRpYWxSZWZlcmVuY2UYBSABKAsyNi5lc3JpUEJ1ZmZlci5GZWF0",
            "dXJlQ29sbGVjdGlvblBCdWZmZXIuU3BhdGlhbFJlZmVyZW5jZRqZAgoFVmFs",
            "dWUSFgoMc3RyaW5nX3ZhbHVlGAEgASgJSAASFQoLZmxvYXRfdmFsdWUYAiAB",
            "KAJIABIWCgxkb3VibGVfdmFsdWUYAyABKAFIABIUCgpzaW50X3ZhbHVlGAQg",
            "ASgRSAASFAoKdWludF92YWx1ZRgFIAEoDUgAEhUKC2ludDY0X3ZhbHVlGAYg",
            "ASgDSAASFgoMdWludDY0X3ZhbHVlGAcgASgESAASFgoMc2ludDY0X3ZhbHVl",
            "GAggASgSSAASFAoKYm9vbF92YWx1ZRgJIAEoCEgAEhQKCm51bGxfdmFsdWUY",
            "CiABKAhIABISCgVpbmRleBgLIAEoDUgBiAEBQgwKCnZhbHVlX3R5cGVCCAoG",
            "X2luZGV4Go4BCghHZW9tZXRyeRJICgxnZW9tZXRyeVR5cGUYASABKA4yMi5l",
            "c3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuR2VvbWV0cnlU",
            "eXBlEhMKB2xlbmd0aHMYAiADKA1CAhABEhIKBmNvb3JkcxgDIAMoEkICEAES",
            "DwoDaWRzGAQgAygRQgIQARrDAQoNQ3VydmVHZW9tZXRyeRJICgxnZW9tZXRy",
            "eVR5cGUYASABKA4yMi5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBC",
            "dWZmZXIuR2VvbWV0cnlUeXBlEg0KBXBhcnRzGAIgAygNEkUKC3NlZ21lbnRT",
            "ZXRzGAMgAygLMjAuZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVm",
            "ZmVyLlNlZ21lbnRTZXQSEgoGY29vcmRzGAQgAygSQgIQARpwCgpTZWdtZW50",
            "U2V0Ej8KBHR5cGUYASABKA4yMS5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVj",
            "dGlvblBCdWZmZXIuU2VnbWVudFR5cGUSDQoFY291bnQYAiABKA0SEgoKcGFy",
            "YW1ldGVycxgDIAMoARogCg9lc3JpU2hhcGVCdWZmZXISDQoFYnl0ZXMYASAB",
            "KAwakgQKB0ZlYXR1cmUSPwoKYXR0cmlidXRlcxgBIAMoCzIrLmVzcmlQQnVm",
            "ZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZlci5WYWx1ZRJCCghnZW9tZXRy",
            "eRgCIAEoCzIuLmVzcmlQQnVmZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZl",
            "ci5HZW9tZXRyeUgAEkwKC3NoYXBlQnVmZmVyGAMgASgLMjUuZXNyaVBCdWZm",
            "ZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVyLmVzcmlTaGFwZUJ1ZmZlckgA",
            "EkwKDWN1cnZlR2VvbWV0cnkYByABKAsyMy5lc3JpUEJ1ZmZlci5GZWF0dXJl",
            "Q29sbGVjdGlvblBCdWZmZXIuQ3VydmVHZW9tZXRyeUgAEkAKCGNlbnRyb2lk",
            "GAQgASgLMi4uZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVy",
            "Lkdlb21ldHJ5EksKE2FnZ3JlZ2F0ZUdlb21ldHJpZXMYBSADKAsyLi5lc3Jp",
            "UEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuR2VvbWV0cnkSQAoI",
            "ZW52ZWxvcGUYBiABKAsyLi5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlv",
            "blBCdWZmZXIuRW52ZWxvcGVCFQoTY29tcHJlc3NlZF9nZW9tZXRyeRo5Cg1V",
            "bmlxdWVJZEZpZWxkEgwKBG5hbWUYASABKAkSGgoSaXNTeXN0ZW1NYWludGFp",
            "bmVkGAIgASgIGl0KEkdlb21ldHJ5UHJvcGVydGllcxIaChJzaGFwZUFyZWFG",
            "aWVsZE5hbWUYASABKAkSHAoUc2hhcGVMZW5ndGhGaWVsZE5hbWUYAiABKAkS",
            "DQoFdW5pdHMYAyABKAkaNQoKU2VydmVyR2VucxIUCgxtaW5TZXJ2ZXJHZW4Y",
            "ASABKAQSEQoJc2VydmVyR2VuGAIgASgEGkcKBVNjYWxlEg4KBnhTY2FsZRgB",
            "IAEoARIOCgZ5U2NhbGUYAiABKAESDgoGbVNjYWxlGAMgASgBEg4KBnpTY2Fs",
            "ZRgEIAEoARpbCglUcmFuc2xhdGUSEgoKeFRyYW5zbGF0ZRgBIAEoARISCgp5",
            "VHJhbnNsYXRlGAIgASgBEhIKCm1UcmFuc2xhdGUYAyABKAESEgoKelRyYW5z",
            "bGF0ZRgEIAEoARrnAQoJVHJhbnNmb3JtEloKFXF1YW50aXplT3JpZ2luUG9z",
            "dGlvbhgBIAEoDjI7LmVzcmlQQnVmZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1",
            "ZmZlci5RdWFudGl6ZU9yaWdpblBvc3Rpb24SOgoFc2NhbGUYAiABKAsyKy5l",
            "c3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuU2NhbGUSQgoJ",
            "dHJhbnNsYXRlGAMgASgLMi8uZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rp",
            "b25QQnVmZmVyLlRyYW5zbGF0ZRrqBgoNRmVhdHVyZVJlc3VsdBIZChFvYmpl",
            "Y3RJZEZpZWxkTmFtZRgBIAEoCRJKCg11bmlxdWVJZEZpZWxkGAIgASgLMjMu",
            "ZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVyLlVuaXF1ZUlk",
            "RmllbGQSGQoRZ2xvYmFsSWRGaWVsZE5hbWUYAyABKAkSGAoQZ2VvaGFzaEZp",
            "ZWxkTmFtZRgEIAEoCRJUChJnZW9tZXRyeVByb3BlcnRpZXMYBSABKAsyOC5l",
            "c3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuR2VvbWV0cnlQ",
            "cm9wZXJ0aWVzEkQKCnNlcnZlckdlbnMYBiABKAsyMC5lc3JpUEJ1ZmZlci5G",
            "ZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuU2VydmVyR2VucxJICgxnZW9tZXRy",
            "eVR5cGUYByABKA4yMi5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBC",
            "dWZmZXIuR2VvbWV0cnlUeXBlElAKEHNwYXRpYWxSZWZlcmVuY2UYCCABKAsy",
            "Ni5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIuU3BhdGlh",
            "bFJlZmVyZW5jZRIdChVleGNlZWRlZFRyYW5zZmVyTGltaXQYCSABKAgSDAoE",
            "aGFzWhgKIAEoCBIMCgRoYXNNGAsgASgIEkIKCXRyYW5zZm9ybRgMIAEoCzIv",
            "LmVzcmlQQnVmZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZlci5UcmFuc2Zv",
            "cm0SOwoGZmllbGRzGA0gAygLMisuZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxl",
            "Y3Rpb25QQnVmZmVyLkZpZWxkEjsKBnZhbHVlcxgOIAMoCzIrLmVzcmlQQnVm",
            "ZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZlci5WYWx1ZRI/CghmZWF0dXJl",
            "cxgPIAMoCzItLmVzcmlQQnVmZmVyLkZlYXR1cmVDb2xsZWN0aW9uUEJ1ZmZl",
            "ci5GZWF0dXJlEksKDmdlb21ldHJ5RmllbGRzGBAgAygLMjMuZXNyaVBCdWZm",
            "ZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVyLkdlb21ldHJ5RmllbGQaHAoL",
            "Q291bnRSZXN1bHQSDQoFY291bnQYASABKAQaiQEKD09iamVjdElkc1Jlc3Vs",
            "dBIZChFvYmplY3RJZEZpZWxkTmFtZRgBIAEoCRJECgpzZXJ2ZXJHZW5zGAIg",
            "ASgLMjAuZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVyLlNl",
            "cnZlckdlbnMSFQoJb2JqZWN0SWRzGAMgAygEQgIQARpxChFFeHRlbnRDb3Vu",
            "dFJlc3VsdBI+CgZleHRlbnQYASABKAsyLi5lc3JpUEJ1ZmZlci5GZWF0dXJl",
            "Q29sbGVjdGlvblBCdWZmZXIuRW52ZWxvcGUSEgoFY291bnQYAiABKARIAIgB",
            "AUIICgZfY291bnQa0gIKC1F1ZXJ5UmVzdWx0EkwKDWZlYXR1cmVSZXN1bHQY",
            "ASABKAsyMy5lc3JpUEJ1ZmZlci5GZWF0dXJlQ29sbGVjdGlvblBCdWZmZXIu",
            "RmVhdHVyZVJlc3VsdEgAEkgKC2NvdW50UmVzdWx0GAIgASgLMjEuZXNyaVBC",
            "dWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25QQnVmZmVyLkNvdW50UmVzdWx0SAAS",
            "SgoJaWRzUmVzdWx0GAMgASgLMjUuZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxl",
            "Y3Rpb25QQnVmZmVyLk9iamVjdElkc1Jlc3VsdEgAElQKEWV4dGVudENvdW50",
            "UmVzdWx0GAQgASgLMjcuZXNyaVBCdWZmZXIuRmVhdHVyZUNvbGxlY3Rpb25Q",
            "QnVmZmVyLkV4dGVudENvdW50UmVzdWx0SABCCQoHUmVzdWx0cyLcAQoMR2Vv",
            "bWV0cnlUeXBlEhkKFWVzcmlHZW9tZXRyeVR5cGVQb2ludBAAEh4KGmVzcmlH",
            "ZW9tZXRyeVR5cGVNdWx0aXBvaW50EAESHAoYZXNyaUdlb21ldHJ5VHlwZVBv",
            "bHlsaW5lEAISGwoXZXNyaUdlb21ldHJ5VHlwZVBvbHlnb24QAxIeChplc3Jp",
            "R2VvbWV0cnlUeXBlTXVsdGlwYXRjaBAEEhgKFGVzcmlHZW9tZXRyeVR5cGVO",
            "b25lEH8SHAoYZXNyaUdlb21ldHJ5VHlwZUVudmVsb3BlEAUixAMKCUZpZWxk",
            "VHlwZRIdChllc3JpRmllbGRUeXBlU21hbGxJbnRlZ2VyEAASGAoUZXNyaUZp",
            "ZWxkVHlwZUludGVnZXIQARIXChNlc3JpRmllbGRUeXBlU2luZ2xlEAISFwoT",
            "ZXNyaUZpZWxkVHlwZURvdWJsZRADEhcKE2VzcmlGaWVsZFR5cGVTdHJpbmcQ",
            "BBIVChFlc3JpRmllbGRUeXBlRGF0ZRAFEhQKEGVzcmlGaWVsZFR5cGVPSUQQ",
            "BhIZChVlc3JpRmllbGRUeXBlR2VvbWV0cnkQBxIVChFlc3JpRmllbGRUeXBl",
            "QmxvYhAIEhcKE2VzcmlGaWVsZFR5cGVSYXN0ZXIQCRIVChFlc3JpRmllbGRU",
            "eXBlR1VJRBAKEhkKFWVzcmlGaWVsZFR5cGVHbG9iYWxJRBALEhQKEGVzcmlG",
            "aWVsZFR5cGVYTUwQDBIbChdlc3JpRmllbGRUeXBlQmlnSW50ZWdlchANEhkK",
            "FWVzcmlGaWVsZFR5cGVEYXRlT25seRAOEhkKFWVzcmlGaWVsZFR5cGVUaW1l",
            "T25seRAPEiAKHGVzcmlGaWVsZFR5cGVUaW1lc3RhbXBPZmZzZXQQECKvBAoH",
            "U1FMVHlwZRIRCg1zcWxUeXBlQmlnSW50EAASEQoNc3FsVHlwZUJpbmFyeRAB",
            "Eg4KCnNxbFR5cGVCaXQQAhIPCgtzcWxUeXBlQ2hhchADEg8KC3NxbFR5cGVE",
            "YXRlEAQSEgoOc3FsVHlwZURlY2ltYWwQBRIRCg1zcWxUeXBlRG91YmxlEAYS",
            "EAoMc3FsVHlwZUZsb2F0EAcSEwoPc3FsVHlwZUdlb21ldHJ5EAgSDwoLc3Fs",
            "VHlwZUdVSUQQCRISCg5zcWxUeXBlSW50ZWdlchAKEhcKE3NxbFR5cGVMb25n",
            "TlZhcmNoYXIQCxIYChRzcWxUeXBlTG9uZ1ZhcmJpbmFyeRAMEhYKEnNxbFR5",
            "cGVMb25nVmFyY2hhchANEhAKDHNxbFR5cGVOQ2hhchAOEhMKD3NxbFR5cGVO",
            "VmFyY2hhchAPEhAKDHNxbFR5cGVPdGhlchAQEg8KC3NxbFR5cGVSZWFsEBES",
            "EwoPc3FsVHlwZVNtYWxsSW50EBISEQoNc3FsVHlwZVNxbFhtbBATEg8KC3Nx",
            "bFR5cGVUaW1lEBQSFAoQc3FsVHlwZVRpbWVzdGFtcBAVEhUKEXNxbFR5cGVU",
            "aW1lc3RhbXAyEBYSEgoOc3FsVHlwZVRpbnlJbnQQFxIUChBzcWxUeXBlVmFy",
            "YmluYXJ5EBgSEgoOc3FsVHlwZVZhcmNoYXIQGRIgChxzcWxUeXBlVGltZXN0",
            "YW1wV2l0aFRpbWV6b25lEBoiNQoVUXVhbnRpemVPcmlnaW5Qb3N0aW9uEg0K",
            "CXVwcGVyTGVmdBAAEg0KCWxvd2VyTGVmdBABIj0KC1NlZ21lbnRUeXBlEggK",
            "BGxpbmUQABIHCgNhcmMQARIKCgZiZXppZXIQAhIPCgtlbGxpcHRpY0FyYxAD",
            "QhwKGGNvbS5lc3JpLmFyY2dpcy5wcm90b2J1ZkgDYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes and resolves dependencies, and the empty array means
      // this file depends on no other descriptor. It then pairs each declared message and enum
      // with the info below by position. At file level there are no enums or extensions, and there
      // is one message, FeatureCollectionPBuffer, with properties Version and QueryResult, five
      // nested enums and twenty-one nested messages. Each entry gives the CLR type, its static
      // parser and its property names in field order. Property names are matched by reflection, so
      // a renamed property or a reordered entry makes initialization fail. Value and
      // ExtentCountResult list Index and Count both as properties and as oneof names, which gives
      // those fields explicit presence, so a set zero differs from unset. Value, Feature and
      // QueryResult declare oneofs ValueType, CompressedGeometry and Results, and at most one
      // member of each oneof holds a value at a time.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Parser, new[]{ "Version", "QueryResult" }, null, new[]{ typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryType), typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FieldType), typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SQLType), typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QuantizeOriginPostion), typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SegmentType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SpatialReference), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SpatialReference.Parser, new[]{ "Wkid", "LastestWkid", "VcsWkid", "LatestVcsWkid", "Wkt", "Wkt2" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Field), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Field.Parser, new[]{ "Name", "FieldType", "Alias", "SqlType", "Domain", "DefaultValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryField), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryField.Parser, new[]{ "Field", "GeometryType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope.Parser, new[]{ "XMin", "YMin", "XMax", "YMax", "SpatialReference" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Value), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Value.Parser, new[]{ "StringValue", "FloatValue", "DoubleValue", "SintValue", "UintValue", "Int64Value", "Uint64Value", "Sint64Value", "BoolValue", "NullValue", "Index" }, new[]{ "ValueType", "Index" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Geometry), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Geometry.Parser, new[]{ "GeometryType", "Lengths", "Coords", "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CurveGeometry), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CurveGeometry.Parser, new[]{ "GeometryType", "Parts", "SegmentSets", "Coords" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SegmentSet), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SegmentSet.Parser, new[]{ "Type", "Count", "Parameters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.esriShapeBuffer), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.esriShapeBuffer.Parser, new[]{ "Bytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Feature), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Feature.Parser, new[]{ "Attributes", "Geometry", "ShapeBuffer", "CurveGeometry", "Centroid", "AggregateGeometries", "Envelope" }, new[]{ "CompressedGeometry" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.UniqueIdField), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.UniqueIdField.Parser, new[]{ "Name", "IsSystemMaintained" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryProperties), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryProperties.Parser, new[]{ "ShapeAreaFieldName", "ShapeLengthFieldName", "Units" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ServerGens), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ServerGens.Parser, new[]{ "MinServerGen", "ServerGen" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale.Parser, new[]{ "XScale", "YScale", "MScale", "ZScale" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate.Parser, new[]{ "XTranslate", "YTranslate", "MTranslate", "ZTranslate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Transform), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Transform.Parser, new[]{ "QuantizeOriginPostion", "Scale", "Translate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult.Parser, new[]{ "ObjectIdFieldName", "UniqueIdField", "GlobalIdFieldName", "GeohashFieldName", "GeometryProperties", "ServerGens", "GeometryType", "SpatialReference", "ExceededTransferLimit", "HasZ", "HasM", "Transform", "Fields", "Values", "Features", "GeometryFields" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult.Parser, new[]{ "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult.Parser, new[]{ "ObjectIdFieldName", "ServerGens", "ObjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult.Parser, new[]{ "Extent", "Count" }, new[]{ "Count" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QueryResult), global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QueryResult.Parser, new[]{ "FeatureResult", "CountResult", "IdsResult", "ExtentCountResult" }, new[]{ "Results" }, null, null, null)})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
