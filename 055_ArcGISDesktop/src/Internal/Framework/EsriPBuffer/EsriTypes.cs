#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer {

  /// <summary>Holder for reflection information generated from EsriPBuffer.proto</summary>
  public sealed partial class EsriTypes : pb::IMessage<EsriTypes>
      , pb::IBufferMessage
  {

    #region Nested types
    /// <summary>Container for nested types declared in the EsriTypes message type.</summary>
    public static partial class Types {
      /// <summary>
      ///see help: https://developers.google.com/protocol-buffers/docs/csharptutorial
      /// </summary>
      public enum GeometryType {
        /// <summary>
        /// The numbers are what goes on the wire; renumbering or reusing one changes the meaning of
        /// stored and sent data. The OriginalName strings are the names used in JSON.
        /// </summary>
        [pbr::OriginalName("mitaDorTypePoint")] MitaDorTypePoint = 0, 
        [pbr::OriginalName("mitaDorTypeMultipoint")] MitaDorTypeMultipoint = 1, 
        [pbr::OriginalName("mitaDorTypePolyline")] MitaDorTypePolyline = 2, 
        [pbr::OriginalName("mitaDorTypePolygon")] MitaDorTypePolygon = 3, 
        [pbr::OriginalName("mitaDorTypeMultipatch")] MitaDorTypeMultipatch = 4, 
        [pbr::OriginalName("mitaDorTypeEnvelope")] MitaDorTypeEnvelope = 5, 
      }

      /// <summary>
      /// An unset origin reads as UpperLeft, the zero entry.
      /// </summary>
      public enum QuantizeOriginPostion {
        [pbr::OriginalName("upperLeft")] UpperLeft = 0, 
        [pbr::OriginalName("lowerLeft")] LowerLeft = 1, 
      }

      /// <summary>
      /// An unset mode reads as View, the zero entry.
      /// </summary>
      public enum QuantizeMode {
        [pbr::OriginalName("view")] View = 0, 
        [pbr::OriginalName("edit")] Edit = 1, 
      }

      /// <summary>
      /// Feature event editing type enumerations
      /// </summary>
      public enum esriFeatureEncoding {
        /// <summary>
        /// Unspecified takes zero so an unset encoding is told apart from EsriDefault.
        /// </summary>
        [pbr::OriginalName("esriFeatureEncoding_UNSPECIFIED")] Unspecified = 0, 
        [pbr::OriginalName("esriDefault")] EsriDefault = 1, 
        [pbr::OriginalName("esriCompressedShapeBuffer")] EsriCompressedShapeBuffer = 2, 
      }

      /// <summary>
      //// <remarks>
      ///  https://developers.google.com/protocol-buffers/docs/proto3#scalar
      ///  Scalar Value Types
      ///  Java       Python 2       Python 3      Go        C#          PHP        Ruby              Type  
      /// int/long   int/long       int/int64     int64     int/long    integer    Bignum/Fixnum     int32
      /// int/long   int/long       int/int64     int64     int/long    integer    Bignum/Fixnum     int64
      /// int/long   int/long       int/int64     uint64    uint/ulong  integer    Bignum/Fixnum     uint32
      /// int/long   int/long       int/int64     uint64    uint/ulong  integer    Bignum/Fixnum     uint64
      /// int/long   int/long       int/int64     int64*    int/long    integer    Bignum/Fixnum     sint32
      /// int/long   int/long       int/int64     int64*    int/long    integer    Bignum/Fixnum     sint64
      /// int        int            int           uint32    uint        integer    Bignum or Fixnum  fixed32
      /// long       int/long***    int/int64     uint64    ulong       integer/string*** Bignum    fixed64
      /// int        int            int           int32     int         integer    Bignum or Fixnum  sfixed32
      /// long       int/long***    int/int64     int64     long        integer/string*** Bignum    sfixed64
      /// float      float          float         float	float       float      Float             float
      /// double     float          float         float     double      float      Float             double
      /// boolean    bool           bool          bool      bool        boolean    TrueClass/FalseClass     bool
      /// String     str/unicode    str           string    string      string     String (UTF-8)    string
      /// ByteString str            bytes         []byte    ByteString  string     String (ASCII-8BIT)    bytes
      /// </remarks>
      /// </summary>
      public enum FieldType {
        /// <summary>
        /// Zero is what an unset field reads as, so a field kind never set is read as
        /// EsriFieldTypeSmallInteger.
        /// </summary>
        [pbr::OriginalName("esriFieldTypeSmallInteger")] EsriFieldTypeSmallInteger = 0, 
        [pbr::OriginalName("esriFieldTypeInteger")] EsriFieldTypeInteger = 1, 
        [pbr::OriginalName("esriFieldTypeSingle")] EsriFieldTypeSingle = 2, 
        [pbr::OriginalName("esriFieldTypeDouble")] EsriFieldTypeDouble = 3, 
        [pbr::OriginalName("esriFieldTypeString")] EsriFieldTypeString = 4, 
        [pbr::OriginalName("esriFieldTypeDate")] EsriFieldTypeDate = 5, 
        [pbr::OriginalName("esriFieldTypeOID")] EsriFieldTypeOid = 6, 
        [pbr::OriginalName("esriFieldTypeGeometry")] EsriFieldTypeGeometry = 7, 
        [pbr::OriginalName("esriFieldTypeBlob")] EsriFieldTypeBlob = 8, 
        [pbr::OriginalName("esriFieldTypeRaster")] EsriFieldTypeRaster = 9, 
        [pbr::OriginalName("esriFieldTypeGUID")] EsriFieldTypeGuid = 10, 
        [pbr::OriginalName("esriFieldTypeGlobalID")] EsriFieldTypeGlobalId = 11, 
        [pbr::OriginalName("esriFieldTypeXML")] EsriFieldTypeXml = 12, 
        [pbr::OriginalName("esriFieldTypeBigInteger")] EsriFieldTypeBigInteger = 13, 
        [pbr::OriginalName("esriFieldTypeDateOnly")] EsriFieldTypeDateOnly = 14, 
        [pbr::OriginalName("esriFieldTypeTimeOnly")] EsriFieldTypeTimeOnly = 15, 
        [pbr::OriginalName("esriFieldTypeTimestampOffset")] EsriFieldTypeTimestampOffset = 16, 
      }

      /// <summary>
      /// An unset relation reads as Intersects, the zero entry.
      /// </summary>
      public enum esriSpatialRel {
        /// <summary>
        ///The rel parameter that defines the spatial relationship type.
        /// Intersects	  ::Geometry on indexing tree intersects geometry from the query
        /// Contains	    ::query geometry completely contains the geometry on indexing tree
        /// Crosses	      ::geometry on indexing tree crosses the geometry from query 
        /// Overlaps	    ::geometry on indexing tree and the query geometry share the space of one or more dimensions, 
        /// but are not completely contained by each other. The dimension of the intersection is 
        /// the same as that of the input geometries
        /// Touches	      ::geometry on indexing tree touches the geometry from query
        /// EnvelopeIntersects ::indexing tree geometry envelope intersects the geometry from query
        /// IndexIntersects    ::indexing tree geometry envelope and query tree envelope intersect
        /// Within             ::geometry on indexing tree is completely within the query tree geometry
        ///all ops symmetric, except Within , Contains
        /// </summary>
        [pbr::OriginalName("esriSpatialRelIntersects")] Intersects = 0, 
        [pbr::OriginalName("esriSpatialRelContains")] Contains = 1, 
        [pbr::OriginalName("esriSpatialRelCrosses")] Crosses = 2, 
        [pbr::OriginalName("esriSpatialRelEnvelopeIntersects")] EnvelopeIntersects = 3, 
        [pbr::OriginalName("esriSpatialRelIndexIntersects")] IndexIntersects = 4, 
        [pbr::OriginalName("esriSpatialRelOverlaps")] Overlaps = 5, 
        [pbr::OriginalName("esriSpatialRelTouches")] Touches = 6, 
        [pbr::OriginalName("esriSpatialRelWithin")] Within = 7, 
      }

      /// <summary>
      /// Notset is zero, so a message that never sets a frequency reads as Notset.
      /// </summary>
      public enum Frequency {
        /// <summary>
        ///nonset means this messsage is not used because timeinfo.dataTimeInterval is not specified
        /// </summary>
        [pbr::OriginalName("notset")] Notset = 0, 
        [pbr::OriginalName("year")] Year = 1, 
        [pbr::OriginalName("month")] Month = 2, 
        [pbr::OriginalName("day")] Day = 3, 
        [pbr::OriginalName("week")] Week = 4, 
        [pbr::OriginalName("hour")] Hour = 5, 
        [pbr::OriginalName("minute")] Minute = 6, 
        [pbr::OriginalName("second")] Second = 7, 
      }

      /// <summary>
      /// Unspecified holds zero so an unset status is not taken for a real state such as Submitted.
      /// </summary>
      public enum ConversionStatus {
        [pbr::OriginalName("CONVERSION_STATUS_UNSPECIFIED")] Unspecified = 0, 
        [pbr::OriginalName("SUBMITTED")] Submitted = 1, 
        [pbr::OriginalName("IN_PROGRESS")] InProgress = 2, 
        [pbr::OriginalName("COMPLETED")] Completed = 3, 
        [pbr::OriginalName("FAILED")] Failed = 4, 
      }

      /// <summary>
      /// The zero entry marks an unset merge rule, distinct from the three real rules.
      /// </summary>
      public enum MergePolicyType {
        [pbr::OriginalName("esriMergePolicyType_UNSPECIFIED")] EsriMergePolicyTypeUnspecified = 0, 
        [pbr::OriginalName("esriMergePolicyTypeSumValues")] EsriMergePolicyTypeSumValues = 1, 
        [pbr::OriginalName("esriMergePolicyTypeAreaWeighted")] EsriMergePolicyTypeAreaWeighted = 2, 
        [pbr::OriginalName("esriMergePolicyTypeDefaultValue")] EsriMergePolicyTypeDefaultValue = 3, 
      }

      /// <summary>
      /// The zero entry marks an unset split rule, distinct from the three real rules.
      /// </summary>
      public enum SplitPolicyType {
        [pbr::OriginalName("esriSplitPolicyType_UNSPECIFIED")] EsriSplitPolicyTypeUnspecified = 0, 
        [pbr::OriginalName("esriSplitPolicyTypeGeometryRatio")] EsriSplitPolicyTypeGeometryRatio = 1, 
        [pbr::OriginalName("esriSplitPolicyTypeDuplicate")] EsriSplitPolicyTypeDuplicate = 2, 
        [pbr::OriginalName("esriSplitPolicyTypeDefaultValue")] EsriSplitPolicyTypeDefaultValue = 3, 
      }

      /// <summary>
      /// Entries are numbered in alphabetical order; a new kind needs a new number at the end,
      /// since inserting it in order would shift every later value.
      /// </summary>
      public enum SQLType {
        [pbr::OriginalName("sqlTypeBigInt")] BigInt = 0, 
        [pbr::OriginalName("sqlTypeBinary")] Binary = 1, 
        [pbr::OriginalName("sqlTypeBit")] Bit = 2, 
        [pbr::OriginalName("sqlTypeChar")] Char = 3, 
        [pbr::OriginalName("sqlTypeDate")] Date = 4, 
        [pbr::OriginalName("sqlTypeDecimal")] Decimal = 5, 
        [pbr::OriginalName("sqlTypeDouble")] Double = 6, 
        [pbr::OriginalName("sqlTypeFloat")] Float = 7, 
        [pbr::OriginalName("sqlTypeGeometry")] Geometry = 8, 
        [pbr::OriginalName("sqlTypeGUID")] Guid = 9, 
        [pbr::OriginalName("sqlTypeInteger")] Integer = 10, 
        [pbr::OriginalName("sqlTypeLongNVarchar")] LongNvarchar = 11, 
        [pbr::OriginalName("sqlTypeLongVarbinary")] LongVarbinary = 12, 
        [pbr::OriginalName("sqlTypeLongVarchar")] LongVarchar = 13, 
        [pbr::OriginalName("sqlTypeNChar")] Nchar = 14, 
        [pbr::OriginalName("sqlTypeNVarchar")] Nvarchar = 15, 
        [pbr::OriginalName("sqlTypeOther")] Other = 16, 
        [pbr::OriginalName("sqlTypeReal")] Real = 17, 
        [pbr::OriginalName("sqlTypeSmallInt")] SmallInt = 18, 
        [pbr::OriginalName("sqlTypeSqlXml")] SqlXml = 19, 
        [pbr::OriginalName("sqlTypeTime")] Time = 20, 
        [pbr::OriginalName("sqlTypeTimestamp")] Timestamp = 21, 
        [pbr::OriginalName("sqlTypeTimestamp2")] Timestamp2 = 22, 
        [pbr::OriginalName("sqlTypeTinyInt")] TinyInt = 23, 
        [pbr::OriginalName("sqlTypeVarbinary")] Varbinary = 24, 
        [pbr::OriginalName("sqlTypeVarchar")] Varchar = 25, 
      }

      /// <summary>
      /// This is the same syntax as the "Error" object in EsriTypes proto.cs
      /// </summary>
      public sealed partial class Error : pb::IMessage<Error>
          , pb::IBufferMessage
      {
        #region Static fields
        /// <summary>
        /// The factory hands the parser a fresh, empty Error for each parse.
        /// </summary>
        private static readonly pb::MessageParser<Error> _parser = new pb::MessageParser<Error>(() => new Error());
        #endregion

        public override bool Equals(object other) => Equals(other as Error);
        /// <summary>
        /// Null is never equal; the same instance is equal without comparing fields.
        /// </summary>
        public bool Equals(Error other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ErrorCode != other.ErrorCode) return false;
          if (ErrorMessage != other.ErrorMessage) return false;
          // Unknown fields take part in equality, so two errors with the same code and text but
          // different unrecognized data are unequal.
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          // Starting at 1 and skipping default fields means an empty Error always hashes to 1.
          int hash = 1;
          if (ErrorCode != 0) hash ^= ErrorCode.GetHashCode();
          if (ErrorMessage.Length != 0) hash ^= ErrorMessage.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        /// <summary>
        /// The JSON is for logs and debugging, not for parsing back.
        /// </summary>
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Delegates to InternalWriteTo through the buffer path.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // A zero code is the default and is left off the wire; a reader that finds no field 1
          // gets the same zero.
          if (ErrorCode != 0) {
            // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8. It must match the case
            // 8 read in InternalMergeFrom, or written codes come back as unknown fields.
            output.WriteRawTag(8);
            output.WriteUInt32(ErrorCode);
          }
          if (ErrorMessage.Length != 0) {
            // Tag 18 is field 2 with wire type 2 (length-delimited): (2 << 3) | 2 = 18. It pairs
            // with case 18 in InternalMergeFrom.
            output.WriteRawTag(18);
            output.WriteString(ErrorMessage);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// This must count exactly the bytes InternalWriteTo emits, because length prefixes and
        /// buffer sizes are taken from it.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (ErrorCode != 0) {
            // Each tag fits in one byte because both field numbers are below 16. A code of 300
            // needs a two-byte varint, so this adds 3.
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ErrorCode);
          }
          if (ErrorMessage.Length != 0) {
            // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so "disk full"
            // gives 1 + 9 = 10, and 11 with the tag.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorMessage);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(Error other) {
          // A null source leaves this message unchanged.
          if (other == null) {
            return;
          }
          // Zero and empty values are skipped, so a merge can never reset a field to its default.
          // Merging {ErrorCode=5} into {ErrorCode=7, ErrorMessage="x"} gives 5 and "x".
          if (other.ErrorCode != 0) {
            ErrorCode = other.ErrorCode;
          }
          if (other.ErrorMessage.Length != 0) {
            ErrorMessage = other.ErrorMessage;
          }
          // Unknown fields from both sides are kept, so they are written back out on the next
          // WriteTo.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                // Tags this type does not know are kept rather than dropped, so data from a newer
                // schema survives a read and rewrite.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // If the field appears more than once in the input, the last value read wins.
                ErrorCode = input.ReadUInt32();
                break;
              }
              case 18: {
                ErrorMessage = input.ReadString();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
