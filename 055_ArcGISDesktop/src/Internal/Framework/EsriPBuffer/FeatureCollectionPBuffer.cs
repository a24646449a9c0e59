/*
 * Holds protocol buffer message classes nested under FeatureCollectionPBuffer.Types. Translate
 * carries four double offsets, Transform groups a QuantizeOriginPostion enum with Scale and
 * Translate submessages, and FeatureResult gathers naming strings, flags, nested messages and four
 * repeated lists. WriteTo hands a message to the output stream, which calls back into its buffer
 * writer, and MergeFrom with a stream hands it to the input stream, which calls back into
 * InternalMergeFrom to read tags until the input ends. In the sizing, writing and hashing code
 * below, a field holding its default (zero, false, empty string, null) is skipped. Tags that are
 * not recognised are kept in an unknown-field set so they survive a parse-then-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

#region Designer generated code
namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer {

  public sealed partial class FeatureCollectionPBuffer : pb::IMessage<FeatureCollectionPBuffer>
      , pb::IBufferMessage
  {
    /// <summary>Container for nested types declared in the FeatureCollectionPBuffer message type.</summary>
    public static partial class Types {
      public sealed partial class Translate : pb::IMessage<Translate>
          , pb::IBufferMessage
      {
        /// <summary>
        /// A single parser shared by all callers. Its factory builds a fresh, empty Translate for
        /// each message parsed, so parsed results never share field state with each other.
        /// </summary>
        private static readonly pb::MessageParser<Translate> _parser = new pb::MessageParser<Translate>(() => new Translate());

        /// <summary>
        /// Adds up the encoded byte count. Every non-zero double costs one tag byte plus eight
        /// fixed bytes, because these tags fit in one byte and doubles always take 64 bits on the
        /// wire. For example, XTranslate = 1.5 and ZTranslate = -3 with the other two at zero give
        /// 9 + 9 = 18 bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Starts at zero, so a message with every double at zero and no unknown fields measures
          // 0 bytes and encodes to nothing.
          int size = 0;
          // A negative zero compares equal to 0D, so it is treated as unset and not counted. NaN
          // compares unequal to 0D, so it is counted like any other value.
          if (XTranslate != 0D) {
            size += 1 + 8;
          }
          if (YTranslate != 0D) {
            size += 1 + 8;
          }
          if (MTranslate != 0D) {
            size += 1 + 8;
          }
          if (ZTranslate != 0D) {
            size += 1 + 8;
          }
          // Preserved unrecognised tags are included, so the total covers them when they are
          // replayed after the known fields.
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Copies only the doubles that are non-zero in other, so a zero in other never clears a
        /// value already set here. For example, merging XTranslate = 0 into a message holding
        /// XTranslate = 4 leaves 4. A null other leaves this message untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Translate other) {
          if (other == null) {
            return;
          }
          if (other.XTranslate != 0D) {
            XTranslate = other.XTranslate;
          }
          if (other.YTranslate != 0D) {
            YTranslate = other.YTranslate;
          }
          if (other.MTranslate != 0D) {
            MTranslate = other.MTranslate;
          }
          if (other.ZTranslate != 0D) {
            ZTranslate = other.ZTranslate;
          }
          // Unknown fields from both sides are combined rather than replaced, so anything either
          // message failed to recognise is kept.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Delegates to the stream, which parses the bytes by calling back into InternalMergeFrom
        /// below. Incoming values are merged over the current ones; the message is not reset first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0, which marks the end of the input or of the enclosing
        /// length-limited message. Each tag packs field number and wire type as number * 8 + type,
        /// so 9 is field 1 with wire type 1 (64-bit), 17 is field 2, 25 is field 3 and 33 is field
        /// 4. When a field number appears twice, the later value overwrites the earlier one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              // Any tag not matched below goes to the unknown-field set so it can be written out
              // again. This includes a known field number arriving with another wire type, such as
              // tag 8 for field 1 as a varint.
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // Field 1 with wire type 1: eight little-endian bytes read as a double.
              case 9: {
                XTranslate = input.ReadDouble();
                break;
              }
              case 17: {
                YTranslate = input.ReadDouble();
                break;
              }
              case 25: {
                MTranslate = input.ReadDouble();
                break;
              }
              case 33: {
                ZTranslate = input.ReadDouble();
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Message grouping the QuantizeOriginPostion enum (field 1) with optional Scale (field 2)
      /// and Translate (field 3) submessages. A null submessage means the field is absent: it is
      /// not written, not counted in the size and not hashed.
      /// </summary>
      public sealed class Transform : pb::IMessage<Transform>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser whose factory creates a new, empty Transform for every message it decodes.
        /// </summary>
        private static readonly pb::MessageParser<Transform> _parser = new pb::MessageParser<Transform>(() => new Transform());
        /// <summary>
        /// Holds tags this message did not recognise while parsing. It stays null until one is met,
        /// and it is cloned, compared, hashed, sized and written alongside the known fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Transform> Parser { get { return _parser; } }

        /// <summary>
        /// Resolves the reflection descriptor by position among the parent message's nested types.
        /// Index 15 must stay in step with the order in which the nested messages are declared in
        /// the parent's descriptor, or reflection would describe the wrong message.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Descriptor.NestedTypes[15]; }
        }

        /// <summary>
        /// Satisfies IMessage by returning the same static descriptor, so reflection through an
        /// instance and through the type agree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Transform() {
        }

        /// <summary>
        /// Makes a deep copy. The enum is copied by value, the Scale and Translate submessages are
        /// cloned so edits to the copy never reach the original, a null submessage stays null, and
        /// unknown fields are cloned too.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Transform(Transform other) : this() {
          quantizeOriginPostion_ = other.quantizeOriginPostion_;
          Scale = other.scale_ != null ? other.Scale.Clone() : null;
          Translate = other.translate_ != null ? other.Translate.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Returns an independent deep copy through the copy constructor. The copy can be changed
        /// freely without affecting this message.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Transform Clone() {
          return new Transform(this);
        }

        /// <summary>
        /// Field number 1 on the wire. Combined with wire type 0 (varint), it gives the tag 8 used
        /// when reading and writing the enum.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int QuantizeOriginPostionFieldNumber = 1;
        /// <summary>
        /// Defaults to the enum member with value zero. That value is treated as unset: it is never
        /// written, sized or hashed.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QuantizeOriginPostion quantizeOriginPostion_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QuantizeOriginPostion QuantizeOriginPostion {
          get { return quantizeOriginPostion_; }
          set {
            quantizeOriginPostion_ = value;
          }
        }

        /// <summary>Field number for the "scale" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int ScaleFieldNumber = 2;
        /// <summary>
        /// Null until assigned, parsed or merged. The property returns this same instance, so
        /// changes made through it alter this message directly. On the wire it uses field 2 with
        /// wire type 2, giving tag 18.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale scale_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale Scale {
          get { return scale_; }
          set {
            scale_ = value;
          }
        }

        /// <summary>Field number for the "translate" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int TranslateFieldNumber = 3;
        /// <summary>
        /// Same null rules as scale_. On the wire it uses field 3 with wire type 2
        /// (length-delimited), giving tag 26.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate translate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate Translate {
          get { return translate_; }
          set {
            translate_ = value;
          }
        }

        /// <summary>
        /// Casts with as, so any argument that is not a Transform becomes null and the typed
        /// overload returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as Transform);
        }

        /// <summary>
        /// Compares by value: the enum directly, then the submessages through object.Equals, which
        /// treats two nulls as equal and a null against a non-null as different. The unknown fields
        /// are compared last, so two messages that differ only in unrecognised tags are not equal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Transform other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (QuantizeOriginPostion != other.QuantizeOriginPostion) return false;
          if (!object.Equals(Scale, other.Scale)) return false;
          if (!object.Equals(Translate, other.Translate)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in the hash of each field that is not at its default, in line with
        /// Equals, so equal messages give equal hashes. For example, a Transform with only Scale
        /// set hashes to 1 ^ Scale.GetHashCode(), while a fully empty one hashes to 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (QuantizeOriginPostion != 0) hash ^= QuantizeOriginPostion.GetHashCode();
          if (scale_ != null) hash ^= Scale.GetHashCode();
          if (translate_ != null) hash ^= Translate.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        /// <summary>
        /// Renders the message as JSON text meant for logs and debugging, not as the binary wire
        /// form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Hands this message to the stream, which serialises it by calling InternalWriteTo below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes fields in field-number order, each as a one-byte tag followed by its payload. Tag
        /// 8 is followed by the enum as a varint; tags 18 and 26 are followed by the submessage
        /// with its length prefix. Unknown fields are appended after all known fields, wherever
        /// they sat in the original input.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // The same zero test CalculateSize uses, so the measured size and the bytes actually
          // written agree.
          if (QuantizeOriginPostion != 0) {
            output.WriteRawTag(8);
            output.WriteEnum((int) QuantizeOriginPostion);
          }
          // A non-null but empty Scale is still written as tag 18 followed by a zero length byte,
          // costing 2 bytes. On the wire, null and empty therefore differ.
          if (scale_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Scale);
          }
          if (translate_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Translate);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must agree byte for byte with InternalWriteTo, because the length prefix written when
        /// this message is nested elsewhere comes from this size. For example, a Translate holding
        /// only XTranslate measures 9. ComputeMessageSize adds one length byte to make 10, and the
        /// tag byte brings the total to 11.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          // ComputeEnumSize sizes the value as a varint. A small positive enum costs one byte,
          // while a negative value costs ten.
          if (QuantizeOriginPostion != 0) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) QuantizeOriginPostion);
          }
          if (scale_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Scale);
          }
          if (translate_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Translate);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// A non-zero enum in other overwrites this one. Each submessage present in other is merged
        /// field by field into this one's, creating an empty target first when this side has none,
        /// and a null other is ignored. Because submessages are merged rather than replaced,
        /// merging a Translate holding only Y = 2 into one holding X = 1 leaves X = 1 and Y = 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Transform other) {
          if (other == null) {
            return;
          }
          if (other.QuantizeOriginPostion != 0) {
            QuantizeOriginPostion = other.QuantizeOriginPostion;
          }
          if (other.scale_ != null) {
            // Creates the target first so that the source's values are copied into a separate
            // instance instead of being shared by reference.
            if (scale_ == null) {
              Scale = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale();
            }
            Scale.MergeFrom(other.Scale);
          }
          if (other.translate_ != null) {
            if (translate_ == null) {
              Translate = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate();
            }
            Translate.MergeFrom(other.Translate);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Parses through InternalMergeFrom. Existing values stay unless the input overwrites them
        /// or merges into them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Loops until ReadTag returns 0. Tag 8 reads field 1 as a varint enum, tags 18 and 26 read
        /// fields 2 and 3 as length-delimited submessages, and anything else goes to the
        /// unknown-field set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // The raw integer is cast without a range check, so a number with no named enum
                // member is kept as it is and written back unchanged.
                QuantizeOriginPostion = (global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.QuantizeOriginPostion) input.ReadEnum();
                break;
              }
              case 18: {
                // If the submessage already exists, ReadMessage merges into it. When field 2
                // appears twice in the input, both occurrences are combined instead of only the
                // last being kept.
                if (scale_ == null) {
                  Scale = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Scale();
                }
                input.ReadMessage(Scale);
                break;
              }
              case 26: {
                if (translate_ == null) {
                  Translate = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Translate();
                }
                input.ReadMessage(Translate);
                break;
              }
            }
          }
        }
      }

      public sealed partial class FeatureResult : pb::IMessage<FeatureResult>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Keeps unrecognised tags found while parsing. It is null when there were none and is
        /// carried through cloning, equality and hashing.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>
        /// Exposes the shared parser used to decode FeatureResult messages from bytes or streams.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<FeatureResult> Parser { get { return _parser; } }

        /// <summary>
        /// Looks the descriptor up at position 16 among the parent's nested types, one past
        /// Transform's 15. The index is tied to declaration order in the parent descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Descriptor.NestedTypes[16]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FeatureResult() {
        }

        /// <summary>
        /// Makes a deep copy. Strings, the enum and the booleans are copied directly, which is
        /// enough because strings are immutable and the rest are values. Nested messages are cloned
        /// when present, and the four repeated lists are cloned, message elements included. Adding,
        /// removing or editing items in the copy therefore leaves the original untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FeatureResult(FeatureResult other) : this() {
          objectIdFieldName_ = other.objectIdFieldName_;
          uniqueIdField_ = other.uniqueIdField_ != null ? other.uniqueIdField_.Clone() : null;
          globalIdFieldName_ = other.globalIdFieldName_;
          geohashFieldName_ = other.geohashFieldName_;
          geometryProperties_ = other.geometryProperties_ != null ? other.geometryProperties_.Clone() : null;
          serverGens_ = other.serverGens_ != null ? other.serverGens_.Clone() : null;
          geometryType_ = other.geometryType_;
          spatialReference_ = other.spatialReference_ != null ? other.spatialReference_.Clone() : null;
          exceededTransferLimit_ = other.exceededTransferLimit_;
          hasZ_ = other.hasZ_;
          hasM_ = other.hasM_;
          transform_ = other.transform_ != null ? other.transform_.Clone() : null;
          // The repeated fields are created with the object and are readonly, so they are cloned
          // without a null check.
          fields_ = other.fields_.Clone();
          values_ = other.values_.Clone();
          features_ = other.features_.Clone();
          geometryFields_ = other.geometryFields_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Returns an independent deep copy through the copy constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FeatureResult Clone() {
          return new FeatureResult(this);
        }

        /// <summary>Field number for the "objectIdField" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int ObjectIdFieldNameFieldNumber = 1;
        /// <summary>
        /// Defaults to the empty string rather than null, and the setter throws
        /// ArgumentNullException on null. The value can therefore be read, compared and measured by
        /// Length without null checks.
        /// </summary>
        private string objectIdFieldName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ObjectIdFieldName {
          get { return objectIdFieldName_; }
          set {
            objectIdFieldName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "uniqueIdField" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int UniqueIdFieldFieldNumber = 2;
        /// <summary>
        /// Null means absent. Unlike the string fields, nested message fields accept null through
        /// their setters.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.UniqueIdField uniqueIdField_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.UniqueIdField UniqueIdField {
          get { return uniqueIdField_; }
          set {
            uniqueIdField_ = value;
          }
        }

        /// <summary>Field number for the "globalIdField" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int GlobalIdFieldNameFieldNumber = 3;
        /// <summary>
        /// Follows the same rule as ObjectIdFieldName: empty by default, with null rejected by the
        /// setter.
        /// </summary>
        private string globalIdFieldName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string GlobalIdFieldName {
          get { return globalIdFieldName_; }
          set {
            globalIdFieldName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "geohashField" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int GeohashFieldNameFieldNumber = 4;
        /// <summary>
        /// Empty by default; the setter rejects null, and an empty value is skipped when hashing.
        /// </summary>
        private string geohashFieldName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string GeohashFieldName {
          get { return geohashFieldName_; }
          set {
            geohashFieldName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "geometryProperties" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int GeometryPropertiesFieldNumber = 5;
        /// <summary>
        /// Null until set. Equality compares it through object.Equals, and it is cloned on copy.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryProperties geometryProperties_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryProperties GeometryProperties {
          get { return geometryProperties_; }
          set {
            geometryProperties_ = value;
          }
        }

        /// <summary>Field number for the "ServerGens" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int ServerGensFieldNumber = 6;
        /// <summary>
        /// Null until set. Like the other nested messages, it is cloned on copy and hashed only
        /// when present.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ServerGens serverGens_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ServerGens ServerGens {
          get { return serverGens_; }
          set {
            serverGens_ = value;
          }
        }

        /// <summary>Field number for the "geometryType" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int GeometryTypeFieldNumber = 7;
        /// <summary>
        /// The enum's zero value is the default and is left out of the hash.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryType geometryType_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryType GeometryType {
          get { return geometryType_; }
          set {
            geometryType_ = value;
          }
        }

        /// <summary>Field number for the "spatialReference" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int SpatialReferenceFieldNumber = 8;
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SpatialReference spatialReference_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.SpatialReference SpatialReference {
          get { return spatialReference_; }
          set {
            spatialReference_ = value;
          }
        }

        /// <summary>Field number for the "exceededTransferLimit" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int ExceededTransferLimitFieldNumber = 9;
        /// <summary>
        /// False is the default. Only a true value contributes to the hash.
        /// </summary>
        private bool exceededTransferLimit_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ExceededTransferLimit {
          get { return exceededTransferLimit_; }
          set {
            exceededTransferLimit_ = value;
          }
        }

        /// <summary>Field number for the "hasZ" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int HasZFieldNumber = 10;
        /// <summary>
        /// Defaults to false and is compared and hashed the same way as ExceededTransferLimit.
        /// </summary>
        private bool hasZ_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasZ {
          get { return hasZ_; }
          set {
            hasZ_ = value;
          }
        }

        /// <summary>Field number for the "hasM" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int HasMFieldNumber = 11;
        /// <summary>
        /// Defaults to false, with the same hashing rule as HasZ.
        /// </summary>
        private bool hasM_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasM {
          get { return hasM_; }
          set {
            hasM_ = value;
          }
        }

        /// <summary>Field number for the "transform" field.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public const int TransformFieldNumber = 12;
        /// <summary>
        /// Null until set. When present it is deep-copied through Transform.Clone in the copy
        /// constructor.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Transform transform_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Transform Transform {
          get { return transform_; }
          set {
            transform_ = value;
          }
        }

        /// <summary>Field number for the "fields" field.</summary>
        public const int FieldsFieldNumber = 13;
        /// <summary>
        /// Created once and readonly, so the list is never null. Callers change its contents
        /// through the Fields getter instead of replacing the list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        private readonly pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Field> fields_ = new pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Field>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Field> Fields {
          get { return fields_; }
        }

        /// <summary>Field number for the "values" field.</summary>
        public const int ValuesFieldNumber = 14;
        /// <summary>
        /// Same ownership rule as fields_: the list is never null and is filled through the Values
        /// getter.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        private readonly pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Value> values_ = new pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Value>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Value> Values {
          get { return values_; }
        }

        /// <summary>Field number for the "features" field.</summary>
        public const int FeaturesFieldNumber = 15;
        /// <summary>
        /// Never null. Features are added through the Features getter, and their order matters for
        /// equality.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        private readonly pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Feature> features_ = new pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Feature>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Feature> Features {
          get { return features_; }
        }

        /// <summary>Field number for the "geometryFields" field.</summary>
        public const int GeometryFieldsFieldNumber = 16;
        /// <summary>
        /// Never null, and filled through the GeometryFields getter like the other lists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        private readonly pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryField> geometryFields_ = new pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryField>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.GeometryField> GeometryFields {
          get { return geometryFields_; }
        }

        /// <summary>
        /// A non-FeatureResult argument becomes null through the cast, and the typed overload then
        /// returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as FeatureResult);
        }

        /// <summary>
        /// Compares strings with ==, which is ordinal and case-sensitive, and nested messages
        /// through object.Equals. The repeated lists are compared element by element in order, so
        /// the same features in a different order make the messages unequal. Unknown fields are
        /// compared last.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(FeatureResult other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ObjectIdFieldName != other.ObjectIdFieldName) return false;
          if (!object.Equals(UniqueIdField, other.UniqueIdField)) return false;
          if (GlobalIdFieldName != other.GlobalIdFieldName) return false;
          if (GeohashFieldName != other.GeohashFieldName) return false;
          if (!object.Equals(GeometryProperties, other.GeometryProperties)) return false;
          if (!object.Equals(ServerGens, other.ServerGens)) return false;
          if (GeometryType != other.GeometryType) return false;
          if (!object.Equals(SpatialReference, other.SpatialReference)) return false;
          if (ExceededTransferLimit != other.ExceededTransferLimit) return false;
          if (HasZ != other.HasZ) return false;
          if (HasM != other.HasM) return false;
          if (!object.Equals(Transform, other.Transform)) return false;
          if(!fields_.Equals(other.fields_)) return false;
          if(!values_.Equals(other.values_)) return false;
          if(!features_.Equals(other.features_)) return false;
          if(!geometryFields_.Equals(other.geometryFields_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Fields at their default are skipped, while the four repeated lists are always XORed in,
        /// even when empty. Two empty instances therefore still hash alike, and equal messages
        /// always share a hash.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // The Length check skips the empty default string, in line with treating an empty string
          // as unset.
          if (ObjectIdFieldName.Length != 0) hash ^= ObjectIdFieldName.GetHashCode();
          if (uniqueIdField_ != null) hash ^= UniqueIdField.GetHashCode();
          if (GlobalIdFieldName.Length != 0) hash ^= GlobalIdFieldName.GetHashCode();
          if (GeohashFieldName.Length != 0) hash ^= GeohashFieldName.GetHashCode();
          if (geometryProperties_ != null) hash ^= GeometryProperties.GetHashCode();
          if (serverGens_ != null) hash ^= ServerGens.GetHashCode();
          if (GeometryType != 0) hash ^= GeometryType.GetHashCode();
          if (spatialReference_ != null) hash ^= SpatialReference.GetHashCode();
          if (ExceededTransferLimit != false) hash ^= ExceededTransferLimit.GetHashCode();
          if (HasZ != false) hash ^= HasZ.GetHashCode();
          if (HasM != false) hash ^= HasM.GetHashCode();
          if (transform_ != null) hash ^= Transform.GetHashCode();
          hash ^= fields_.GetHashCode();
          hash ^= values_.GetHashCode();
          hash ^= features_.GetHashCode();
          hash ^= geometryFields_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        /// <summary>
        /// Produces JSON text for diagnostics, which is handy when inspecting a decoded result in
        /// logs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Serialises by passing the message to the stream, which calls back into this type's
        /// buffer-based writer.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
      }
  }
  }
}

#endregion Designer generated code
