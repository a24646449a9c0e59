/*
 * Defines two nested protocol buffer messages of FeatureCollectionPBuffer and three enums used by
 * its schema. ExtentCountResult carries an optional Envelope extent and a uint64 count whose
 * presence is tracked by a bit flag. QueryResult holds at most one of four result messages at a
 * time in a oneof, and ExtentCountResult is one of those four. Each message reads itself in
 * InternalMergeFrom, which dispatches on wire tags and keeps tags it does not recognise in an
 * UnknownFieldSet, and writes itself in InternalWriteTo, whose byte count CalculateSize must match
 * exactly. Clone, Equals, GetHashCode, MergeFrom and both serialization paths all walk the same
 * fields, so a field added to one of them must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer {

  #region Messages
  public sealed partial class FeatureCollectionPBuffer : pb::IMessage<FeatureCollectionPBuffer>
    , pb::IBufferMessage
  {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      /// <summary>
      /// Pairs an Envelope extent with a count. The extent's presence is shown by a null reference
      /// and the count's by bit 0 of _hasBits0, so a count explicitly set to 0 still reports
      /// HasCount as true and is still written to the wire, while an unset count is not.
      /// </summary>
      public sealed class ExtentCountResult : pb::IMessage<ExtentCountResult>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser shared by every caller. Its factory builds a fresh empty message for each parse,
        /// so parsed instances never share state with one another.
        /// </summary>
        private static readonly pb::MessageParser<ExtentCountResult> _parser = new pb::MessageParser<ExtentCountResult>(() => new ExtentCountResult());
        /// <summary>
        /// Holds fields read with tags this class does not handle, so they are written back out
        /// unchanged and take part in Equals and GetHashCode. Stays null until the first such field
        /// is read or merged in.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence bits for scalar fields. Only bit 0 is used here, and it means Count has been
        /// assigned.
        /// </summary>
        private int _hasBits0;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ExtentCountResult> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Looks up this message's descriptor by its position among the outer message's nested
          // types. Index 19 must therefore match where ExtentCountResult sits in the schema, or
          // reflection and the JSON text from ToString would describe the wrong message.
          get { return global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Descriptor.NestedTypes[19]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          // Routes the interface member to the static Descriptor, so reflection through IMessage
          // and direct use of the type see the same descriptor.
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtentCountResult() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtentCountResult(ExtentCountResult other) : this() {
          // Copies the presence bits first, so HasCount on the copy matches the source even when
          // the stored count is 0.
          _hasBits0 = other._hasBits0;
          // Makes the copy hold its own Envelope through Clone, so assigning a new Extent on
          // either message does not affect the other. A null extent stays null.
          extent_ = other.extent_ != null ? other.extent_.Clone() : null;
          count_ = other.count_;
          // UnknownFieldSet.Clone passes null through when the source has no unknown fields.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtentCountResult Clone() {
          // Delegates to the copy constructor, so the copy rules described there apply here.
          return new ExtentCountResult(this);
        }

        /// <summary>Field number for the "extent" field.</summary>
        public const int ExtentFieldNumber = 1;
        /// <summary>
        /// Backing field for the extent. Null means absent; serialization, sizing and hashing test
        /// this field directly rather than a presence bit.
        /// </summary>
        private global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope extent_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope Extent {
          get { return extent_; }
          set {
            // Assigning null removes the extent. There is no separate presence bit to update.
            extent_ = value;
          }
        }

        /// <summary>Field number for the "count" field.</summary>
        public const int CountFieldNumber = 2;
        /// <summary>
        /// The value Count reports whenever its presence bit is clear.
        /// </summary>
        private readonly static ulong CountDefaultValue = 0UL;

        private ulong count_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong Count {
          // Returns the stored value only when bit 0 is set. After ClearCount the old value still
          // sits in count_, but it is hidden behind the default 0.
          get { if ((_hasBits0 & 1) != 0) { return count_; } else { return CountDefaultValue; } }
          set {
            // Setting any value, including 0, marks the field present, which makes InternalWriteTo
            // emit it and CalculateSize count it.
            _hasBits0 |= 1;
            count_ = value;
          }
        }
        /// <summary>Gets whether the "count" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasCount {
          get { return (_hasBits0 & 1) != 0; }
        }
        /// <summary>Clears the value of the "count" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearCount() {
          // Clears only the presence bit. count_ keeps its old value but cannot be read until
          // Count is set again.
          _hasBits0 &= ~1;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // A null argument, or an object of another type, becomes null through the cast, and the
          // typed overload then returns false.
          return Equals(other as ExtentCountResult);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ExtentCountResult other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // object.Equals treats two null extents as equal and otherwise defers to Envelope's own
          // Equals, so extents are compared by value, not by reference.
          if (!object.Equals(Extent, other.Extent)) return false;
          // Compares through the getter, so an unset count and a count set to 0 are equal here
          // even though their HasCount values differ.
          if (Count != other.Count) return false;
          // Unknown fields are compared too, so two messages that differ only in undecoded data
          // are not equal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts from 1 and XORs in each present field. Absent fields add nothing, so a message
          // with no extent, no count and no unknown fields hashes to 1.
          int hash = 1;
          if (extent_ != null) hash ^= Extent.GetHashCode();
          if (HasCount) hash ^= Count.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces JSON text through the protobuf JsonFormatter's diagnostic mode, using the
          // field names from Descriptor.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (extent_ != null) {
            // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10. The extent
            // follows as a length prefix and then its own encoding.
            output.WriteRawTag(10);
            output.WriteMessage(Extent);
          }
          if (HasCount) {
            // Tag 16 is field 2 with wire type 0 (varint): (2 << 3) | 0 = 16. This is written
            // whenever the presence bit is set, even for a count of 0.
            output.WriteRawTag(16);
            output.WriteUInt64(Count);
          }
          if (_unknownFields != null) {
            // Unknown fields are written after the known ones, so data this class could not decode
            // survives a read-then-write round trip.
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (extent_ != null) {
            // Both tags, 10 and 16, fit in one varint byte, so each present field costs 1 byte for
            // its tag plus its payload. For the extent, that payload includes the length prefix.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Extent);
          }
          if (HasCount) {
            // Example: a Count of 300 needs a 2-byte varint, so this field adds 1 + 2 = 3 bytes. A
            // Count of 0 still adds 1 + 1 = 2 bytes when its presence bit is set.
            size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Count);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          // Must equal the number of bytes InternalWriteTo emits, because an enclosing message
          // writes this value as the length prefix before this message's bytes.
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ExtentCountResult other) {
          // Merging from null leaves this message unchanged.
          if (other == null) {
            return;
          }
          if (other.extent_ != null) {
            if (extent_ == null) {
              Extent = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope();
            }
            // A present extent is merged field by field into the existing Envelope rather than
            // replacing it. A new Envelope is created first when this message has none, so this
            // message never holds other's Envelope instance.
            Extent.MergeFrom(other.Extent);
          }
          if (other.HasCount) {
            // Count is overwritten only when other has it set. An unset count in other leaves this
            // message's count and presence bit as they are.
            Count = other.Count;
          }
          // Other's unknown fields are added to this message's set, creating the set if this
          // message had none.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Parses straight into this instance through InternalMergeFrom. Parsing into a message
          // that already has content combines with it instead of resetting it.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, or at the end of the enclosing
          // length-delimited block, and that ends the loop.
          while ((tag = input.ReadTag()) != 0) {
          switch (tag) {
              default:
                // Any tag not listed below is kept as an unknown field rather than rejected. That
                // includes a known field number sent with a different wire type, such as tag 8 for
                // field 1.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // If the extent appears more than once in the input, later occurrences merge into
                // the Envelope built from the earlier ones.
                if (extent_ == null) {
                  Extent = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.Envelope();
                }
                input.ReadMessage(Extent);
                break;
              }
              case 16: {
                // A repeated count tag overwrites the earlier value, so the last one read wins.
                // The setter also sets the presence bit.
                Count = input.ReadUInt64();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Holds at most one of four result messages in a single object slot, with resultsCase_
      /// recording which one. Setting any alternative therefore replaces whichever was held before.
      /// </summary>
      public sealed class QueryResult : pb::IMessage<QueryResult>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser whose factory gives every parse a fresh, empty QueryResult.
        /// </summary>
        private static readonly pb::MessageParser<QueryResult> _parser = new pb::MessageParser<QueryResult>(() => new QueryResult());
        /// <summary>
        /// Tags that none of the four cases match end up here and are written back out after the
        /// active result.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<QueryResult> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Position 20 among the outer message's nested types must match where QueryResult is
          // declared in the schema.
          get { return global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Descriptor.NestedTypes[20]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public QueryResult() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public QueryResult(QueryResult other) : this() {
          // Clones only the active alternative, since the other getters would return null anyway.
          // A source whose case is None leaves the copy empty.
          switch (other.ResultsCase) {
            case ResultsOneofCase.FeatureResult:
              FeatureResult = other.FeatureResult.Clone();
              break;
            case ResultsOneofCase.CountResult:
              CountResult = other.CountResult.Clone();
              break;
            case ResultsOneofCase.IdsResult:
              IdsResult = other.IdsResult.Clone();
              break;
            case ResultsOneofCase.ExtentCountResult:
              ExtentCountResult = other.ExtentCountResult.Clone();
              break;
          }

          // Copies the unknown fields separately; they are independent of which result is held.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public QueryResult Clone() {
          // Produces a new QueryResult through the copy constructor, which gives it a clone of the
          // active result.
          return new QueryResult(this);
        }

        /// <summary>Field number for the "featureResult" field.</summary>
        public const int FeatureResultFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult FeatureResult {
          // Returns null unless FeatureResult is the active case. Reading one alternative while
          // another is set yields null instead of a failed cast.
          get { return resultsCase_ == ResultsOneofCase.FeatureResult ? (global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult) results_ : null; }
          set {
            // Stores the given instance itself, with no copy, and switches the case. Assigning
            // null sets the case to None, which clears whichever result was held, even one of
            // another type.
            results_ = value;
            resultsCase_ = value == null ? ResultsOneofCase.None : ResultsOneofCase.FeatureResult;
          }
        }

        /// <summary>Field number for the "countResult" field.</summary>
        public const int CountResultFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult CountResult {
          // Yields null whenever any other alternative, or none, is active.
          get { return resultsCase_ == ResultsOneofCase.CountResult ? (global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult) results_ : null; }
          set {
            // Assigning a CountResult while IdsResult is held overwrites the shared slot, so
            // IdsResult then reads null.
            results_ = value;
            resultsCase_ = value == null ? ResultsOneofCase.None : ResultsOneofCase.CountResult;
          }
        }

        /// <summary>Field number for the "idsResult" field.</summary>
        public const int IdsResultFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult IdsResult {
          // Field 3 is typed ObjectIdsResult, although the property is named IdsResult.
          get { return resultsCase_ == ResultsOneofCase.IdsResult ? (global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult) results_ : null; }
          set {
            // Like the other setters, null here clears the whole oneof, not just this alternative.
            results_ = value;
            resultsCase_ = value == null ? ResultsOneofCase.None : ResultsOneofCase.IdsResult;
          }
        }

        /// <summary>Field number for the "extentCountResult" field.</summary>
        public const int ExtentCountResultFieldNumber = 4;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult ExtentCountResult {
          // The fourth alternative is the ExtentCountResult message declared above in this class.
          get { return resultsCase_ == ResultsOneofCase.ExtentCountResult ? (global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult) results_ : null; }
          set {
            results_ = value;
            // Switching to this case drops any feature, count or id result previously held.
            resultsCase_ = value == null ? ResultsOneofCase.None : ResultsOneofCase.ExtentCountResult;
          }
        }

        /// <summary>
        /// Shared storage for whichever alternative is active. Outside code reads it only through
        /// the typed getters, which cast it according to resultsCase_.
        /// </summary>
        private object results_;
        /// <summary>Enum of possible cases for the "results" oneof.</summary>
        public enum ResultsOneofCase {
          /// <summary>
          /// Each non-None value equals the field number of its alternative. None, the default
          /// value 0, means no result is set.
          /// </summary>
          None = 0,
          FeatureResult = 1,
          CountResult = 2,
          IdsResult = 3,
          ExtentCountResult = 4,
        }
        /// <summary>
        /// Starts as None, so a new QueryResult holds no result until one is assigned, merged or
        /// parsed.
        /// </summary>
        private ResultsOneofCase resultsCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ResultsOneofCase ResultsCase {
          // Lets callers switch on which alternative is present without probing each getter for
          // null.
          get { return resultsCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearResults() {
          // Resets the case and the slot together, so no getter can see a stale result afterward.
          resultsCase_ = ResultsOneofCase.None;
          results_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as QueryResult);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(QueryResult other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Only the active alternative can be non-null, so these four checks compare the held
          // results by value, and two empty messages pass all of them.
          if (!object.Equals(FeatureResult, other.FeatureResult)) return false;
          if (!object.Equals(CountResult, other.CountResult)) return false;
          if (!object.Equals(IdsResult, other.IdsResult)) return false;
          if (!object.Equals(ExtentCountResult, other.ExtentCountResult)) return false;
          // The case is compared as well, matching the case number that GetHashCode mixes in.
          if (ResultsCase != other.ResultsCase) return false;
          // Unknown fields also have to match for the messages to be equal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // At most one of these four lines adds to the hash, because resultsCase_ holds a single
          // value.
          if (resultsCase_ == ResultsOneofCase.FeatureResult) hash ^= FeatureResult.GetHashCode();
          if (resultsCase_ == ResultsOneofCase.CountResult) hash ^= CountResult.GetHashCode();
          if (resultsCase_ == ResultsOneofCase.IdsResult) hash ^= IdsResult.GetHashCode();
          if (resultsCase_ == ResultsOneofCase.ExtentCountResult) hash ^= ExtentCountResult.GetHashCode();
          // The case number is XORed in too, so an empty QueryResult hashes to 1 ^ 0 = 1, and a
          // held result also mixes in its case number, from 1 to 4.
          hash ^= (int) resultsCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces JSON diagnostic text that shows only the active alternative.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (resultsCase_ == ResultsOneofCase.FeatureResult) {
            // All four alternatives are length-delimited messages. Their tags are (n << 3) | 2 for
            // fields 1 to 4: 10, 18, 26 and 34.
            output.WriteRawTag(10);
            output.WriteMessage(FeatureResult);
          }
          if (resultsCase_ == ResultsOneofCase.CountResult) {
            // Tag 18 = (2 << 3) | 2, for field 2.
            output.WriteRawTag(18);
            output.WriteMessage(CountResult);
          }
          if (resultsCase_ == ResultsOneofCase.IdsResult) {
            // Tag 26 = (3 << 3) | 2, for field 3.
            output.WriteRawTag(26);
            output.WriteMessage(IdsResult);
          }
          if (resultsCase_ == ResultsOneofCase.ExtentCountResult) {
            // Tag 34 = (4 << 3) | 2, for field 4. Only the branch matching resultsCase_ runs, so
            // at most one result is written.
            output.WriteRawTag(34);
            output.WriteMessage(ExtentCountResult);
          }
          if (_unknownFields != null) {
            // Unknown fields follow the single active result.
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          // At most one of these branches adds to the size. It adds one tag byte plus the result's
          // length-prefixed encoding, matching what InternalWriteTo writes.
          if (resultsCase_ == ResultsOneofCase.FeatureResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(FeatureResult);
          }
          if (resultsCase_ == ResultsOneofCase.CountResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(CountResult);
          }
          if (resultsCase_ == ResultsOneofCase.IdsResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(IdsResult);
          }
          if (resultsCase_ == ResultsOneofCase.ExtentCountResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExtentCountResult);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          // An empty QueryResult with no unknown fields has size 0.
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(QueryResult other) {
          // Merging from null leaves this message unchanged.
          if (other == null) {
            return;
          }
          // Only other's active alternative is merged. If this message holds a different one, its
          // getter here returns null, so a new instance is made and the setter switches the case,
          // which discards the old result. Example: this holds a CountResult and other holds an
          // IdsResult; afterward this holds only a new ObjectIdsResult merged from other's, and
          // the CountResult is gone.
          switch (other.ResultsCase) {
            case ResultsOneofCase.FeatureResult:
              if (FeatureResult == null) {
                FeatureResult = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult();
              }
              // When both messages hold FeatureResult, other's fields are merged into the existing
              // instance rather than replacing it.
              FeatureResult.MergeFrom(other.FeatureResult);
              break;
            case ResultsOneofCase.CountResult:
              if (CountResult == null) {
                CountResult = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult();
              }
              // With matching cases, the existing CountResult absorbs other's fields.
              CountResult.MergeFrom(other.CountResult);
              break;
            case ResultsOneofCase.IdsResult:
              if (IdsResult == null) {
                IdsResult = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult();
              }
              // The same rule applies to the ObjectIdsResult held as IdsResult.
              IdsResult.MergeFrom(other.IdsResult);
              break;
            case ResultsOneofCase.ExtentCountResult:
              if (ExtentCountResult == null) {
                ExtentCountResult = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult();
              }
              // A held ExtentCountResult merges as described in that class's MergeFrom: the extent
              // is merged, and the count is overwritten only if other has one.
              ExtentCountResult.MergeFrom(other.ExtentCountResult);
              break;
          }

          // Unknown fields are combined whatever the result cases are.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Parses into this instance, combining with any result already held, as
          // InternalMergeFrom describes.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Stops when ReadTag returns 0, at the end of the input or of this message's
          // length-delimited block.
          while ((tag = input.ReadTag()) != 0) {
          switch (tag) {
              default:
                // A tag not listed below, including one of the four field numbers with a
                // non-length-delimited wire type, is kept as unknown rather than rejected.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Builds a new FeatureResult, seeded from the current one when FeatureResult is
                // already active, so a repeated field 1 merges with its earlier occurrence. If a
                // different alternative is active, it is not carried over and is dropped when the
                // setter runs.
                global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult subBuilder = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.FeatureResult();
                if (resultsCase_ == ResultsOneofCase.FeatureResult) {
                  subBuilder.MergeFrom(FeatureResult);
                }
                input.ReadMessage(subBuilder);
                // Assigned only after ReadMessage returns. If reading throws, this assignment is
                // skipped and resultsCase_ keeps its earlier value.
                FeatureResult = subBuilder;
                break;
              }
              case 18: {
                // Field 2 follows the same pattern: a repeated CountResult merges, and a switch
                // from another case replaces that case's result.
                global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult subBuilder = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.CountResult();
                if (resultsCase_ == ResultsOneofCase.CountResult) {
                  subBuilder.MergeFrom(CountResult);
                }
                input.ReadMessage(subBuilder);
                // Setting the new instance makes CountResult the active case.
                CountResult = subBuilder;
                break;
              }
              case 26: {
                // Field 3 is decoded as ObjectIdsResult, the type behind the IdsResult property.
                global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult subBuilder = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ObjectIdsResult();
                if (resultsCase_ == ResultsOneofCase.IdsResult) {
                  subBuilder.MergeFrom(IdsResult);
                }
                input.ReadMessage(subBuilder);
                // Setting the new instance makes IdsResult the active case.
                IdsResult = subBuilder;
                break;
              }
              case 34: {
                // Field 4 is decoded into a nested ExtentCountResult, whose own InternalMergeFrom
                // reads the extent and count inside the length-delimited block.
                global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult subBuilder = new global::ArcGIS.Desktop.Internal.Framework.EsriPBuffer.FeatureCollectionPBuffer.Types.ExtentCountResult();
                if (resultsCase_ == ResultsOneofCase.ExtentCountResult) {
                  subBuilder.MergeFrom(ExtentCountResult);
                }
                input.ReadMessage(subBuilder);
                // The last of the four fields read wins the oneof. A result set by an earlier,
                // different tag does not survive.
                ExtentCountResult = subBuilder;
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// The numbers 0 to 16 are the values carried on the wire. OriginalName keeps the schema's
      /// spelling, such as esriFieldTypeOID, for reflection and JSON instead of the C# member
      /// names.
      /// </summary>
      public enum FieldType {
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
      /// Values do not follow declaration order: MitaDorTypeNone is 127 and is declared before
      /// MitaDorTypeEnvelope = 5. Only the numbers matter for encoding, so reordering members is
      /// harmless, but renumbering one changes what is read from the wire.
      /// </summary>
      public enum GeometryType {
        [pbr::OriginalName("mitaDorTypePoint")] MitaDorTypePoint = 0,
        [pbr::OriginalName("mitaDorTypeMultipoint")] MitaDorTypeMultipoint = 1,
        [pbr::OriginalName("mitaDorTypePolyline")] MitaDorTypePolyline = 2,
        [pbr::OriginalName("mitaDorTypePolygon")] MitaDorTypePolygon = 3,
        [pbr::OriginalName("mitaDorTypeMultipatch")] MitaDorTypeMultipatch = 4,
        [pbr::OriginalName("mitaDorTypeNone")] MitaDorTypeNone = 127,
        [pbr::OriginalName("mitaDorTypeEnvelope")] MitaDorTypeEnvelope = 5,
      }

      /// <summary>
      /// Only two values are defined. default(QuantizeOriginPostion) is UpperLeft, value 0.
      /// </summary>
      public enum QuantizeOriginPostion {
        [pbr::OriginalName("upperLeft")] UpperLeft = 0,
        [pbr::OriginalName("lowerLeft")] LowerLeft = 1,
      }

    }

  }

  #endregion


}

#endregion Designer generated code
