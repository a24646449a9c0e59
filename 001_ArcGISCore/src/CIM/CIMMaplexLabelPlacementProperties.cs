/*
 * Holds the Maplex label placement settings for one labeling setup and moves them between memory
 * and three stored forms: XML elements, JSON properties and a positional binary stream. Each
 * format has a paired reader and writer, and each of them calls the base class before handling
 * this class's own members. The XML and JSON paths match members by name. The binary path reads
 * and writes fields strictly in one shared order, and on write it first puts the class GUID when
 * asked to. Field initializers supply the values a new instance starts from, and every property
 * setter stores its value and raises a change notification named by the XML element constant.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Adds Maplex-specific placement settings to the shared label placement base. All state sits
	/// in private fields, and in this class only the properties, the XML, JSON and binary readers
	/// and writers, and Clone touch them. The defaults live in the field initializers and again as
	/// the default arguments in the JSON writer.
	/// </summary>
	public class CIMMaplexLabelPlacementProperties : CIMLabelPlacementProperties
	{
		#region Constructors

		/// <summary>
		/// The constructor body is empty, so a new instance carries exactly the field initializer
		/// values, for example FeatureWeight 100, LabelBuffer 15, LabelPriority -1 and
		/// SecondaryOffset 100.0 in Percentage. The XML and JSON readers start from these values,
		/// so any member absent from the input keeps them.
		/// </summary>
		public CIMMaplexLabelPlacementProperties() { }

		/// <summary>
		/// Type identifier that the binary Serialize writes ahead of the record when writeCLSID is
		/// true. The binary Deserialize here never reads it, so whatever reads the stream has to
		/// consume it before handing the reader over. Treat the value as fixed: every binary record
		/// this class produces starts with it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3231017268, 37507, 16480, 179, 46, 170, 213, 249, 54, 38, 18);

		#endregion

		#region Framework Overrides

		#region XmlReader

        /// <summary>
        /// Handles one XML child element. The base class gets the first chance; after that the
        /// reader's current name is compared with this class's element constants, and the matching
        /// field is filled from the element content. Returns true when the element was consumed and
        /// false when neither the base nor this class knows the name, leaving unknown elements to
        /// the caller. The names are all distinct, so the order of the branches does not change the
        /// result.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base members are tried first. If the base ever used one of the element names below,
			// the base would take that element and the branch here would never run.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if(reader.Name == _xml_element_AlignLabelToLineDirection) 
			{
				// Booleans, numbers, strings and enums go through ReadBasicElement with the
				// field's own type as the type argument. An element that appears twice overwrites
				// the field with its later value. An element that never appears leaves the field
				// as it was, which for a new instance is the initializer, false here.
				_alignLabelToLineDirection = reader.ReadBasicElement<bool>();
				return true;
			}
            else if (reader.Name == _xml_element_AllowAsymmetricOverrun)
            {
				// Like the flag above, this has no initializer, so it starts false and stays false
				// unless the document carries the element.
				_allowAsymmetricOverrun = reader.ReadBasicElement<bool>();
				return true;
            }
			else if(reader.Name == _xml_element_AllowStraddleStacking) 
			{
				_allowStraddleStacking = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_AlternateLabelExpressionInfo) 
			{
				// Nested CIM objects use ReadCIMElement, typed to the field's class. The result
				// replaces whatever object the field held, so an existing instance is swapped out
				// rather than merged with the incoming one.
				_alternateLabelExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			else if(reader.Name == _xml_element_AvoidOverlappingLabeledPolygonsAsIfHoles) 
			{
				_avoidOverlappingLabeledPolygonsAsIfHoles = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_AvoidPolygonHoles) 
			{
				// AvoidPolygonHoles is one of the few flags whose initializer is true, so a
				// document without this element leaves it true, not false.
				_avoidPolygonHoles = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_BackgroundLabel) 
			{
				_backgroundLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_BoundaryLabelingAllowHoles) 
			{
				_boundaryLabelingAllowHoles = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_BoundaryLabelingAllowSingleSided) 
			{
				_boundaryLabelingAllowSingleSided = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_BoundaryLabelingSingleSidedOnLine) 
			{
				_boundaryLabelingSingleSidedOnLine = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanAbbreviateLabel) 
			{
				_canAbbreviateLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanFlipStackedStreetLabel) 
			{
				_canFlipStackedStreetLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanKeyNumberLabel) 
			{
				_canKeyNumberLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanOverrunFeature) 
			{
				// CanOverrunFeature also starts true, so only an element that is present with a
				// false value turns it off.
				_canOverrunFeature = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanPlaceLabelOnTopOfFeature) 
			{
				_canPlaceLabelOnTopOfFeature = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanPlaceLabelOutsidePolygon) 
			{
				_canPlaceLabelOutsidePolygon = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanReduceFontSize) 
			{
				_canReduceFontSize = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanReduceLeading) 
			{
				_canReduceLeading = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanRemoveOverlappingLabel) 
			{
				_canRemoveOverlappingLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanShiftPointLabel) 
			{
				_canShiftPointLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanStackLabel) 
			{
				_canStackLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanTruncateLabel) 
			{
				_canTruncateLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CanUseAlternateLabelExpression) 
			{
				_canUseAlternateLabelExpression = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_CenterLabelAnchorType) 
			{
				// Enum fields pass the enum type as the type argument, so converting the XML text
				// to a member of MaplexCenterLabelAnchorType happens inside ReadBasicElement
				// rather than here.
				_centerLabelAnchorType = reader.ReadBasicElement<MaplexCenterLabelAnchorType>();
				return true;
			}
			else if(reader.Name == _xml_element_ConnectionType) 
			{
				// ConnectionType starts as MaplexConnectionType.Unambiguous, not the zero value,
				// so a missing element keeps Unambiguous.
				_connectionType = reader.ReadBasicElement<MaplexConnectionType>();
				return true;
			}
			else if(reader.Name == _xml_element_ConstrainOffset) 
			{
				_constrainOffset = reader.ReadBasicElement<MaplexConstrainOffset>();
				return true;
			}
			else if(reader.Name == _xml_element_ContourAlignmentType) 
			{
				_contourAlignmentType = reader.ReadBasicElement<MaplexContourAlignmentType>();
				return true;
			}
			else if(reader.Name == _xml_element_ContourLadderType) 
			{
				_contourLadderType = reader.ReadBasicElement<MaplexContourLadderType>();
				return true;
			}
			else if(reader.Name == _xml_element_ContourMaximumAngle) 
			{
				// ContourMaximumAngle is read as an int. Its initializer is 90, and the JSON
				// writer also uses 90 as its default argument.
				_contourMaximumAngle = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_DictionaryName) 
			{
				// String elements go straight into the field. DictionaryName starts null, so a
				// document without this element leaves it null.
				_dictionaryName = reader.ReadBasicElement<string>();
				return true;
			}
			else if(reader.Name == _xml_element_EnableConnection) 
			{
				_enableConnection = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_EnablePointPlacementPriorities) 
			{
				_enablePointPlacementPriorities = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_EnablePolygonFixedPosition) 
			{
				_enablePolygonFixedPosition = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_EnableSecondaryOffset) 
			{
				_enableSecondaryOffset = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_FeatureWeight) 
			{
				// FeatureWeight is an int with initializer 100. PolygonBoundaryWeight, read
				// further down, is an int with initializer 200.
				_featureWeight = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_FontHeightReductionLimit) 
			{
				// The four font reduction values are doubles. Their initializers are 4.0 for the
				// height limit, 0.5 for the height step, 90.0 for the width limit and 5.0 for the
				// width step.
				_fontHeightReductionLimit = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_FontHeightReductionStep) 
			{
				_fontHeightReductionStep = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_FontWidthReductionLimit) 
			{
				_fontWidthReductionLimit = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_FontWidthReductionStep) 
			{
				_fontWidthReductionStep = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_GraticuleAlignment) 
			{
				_graticuleAlignment = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_GraticuleAlignmentType) 
			{
				_graticuleAlignmentType = reader.ReadBasicElement<MaplexGraticuleAlignmentType>();
				return true;
			}
			else if(reader.Name == _xml_element_IsLabelBufferHardConstraint) 
			{
				_isLabelBufferHardConstraint = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_IsMinimumSizeBasedOnArea) 
			{
				_isMinimumSizeBasedOnArea = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_IsOffsetFromFeatureGeometry) 
			{
				_isOffsetFromFeatureGeometry = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_KeyNumberGroupName) 
			{
				// KeyNumberGroupName is a string that starts null, like DictionaryName.
				_keyNumberGroupName = reader.ReadBasicElement<string>();
				return true;
			}
			else if(reader.Name == _xml_element_LabelBuffer) 
			{
				// LabelBuffer and LabelPriority are ints, with initializers 15 and -1. The offset
				// and clearance values in this class are doubles instead.
				_labelBuffer = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_LabelLargestPolygon) 
			{
				_labelLargestPolygon = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_LabelPriority) 
			{
				_labelPriority = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_LabelStackingProperties) 
			{
				// Label stacking settings arrive as a nested CIMMaplexLabelStackingProperties
				// object. The field stays null until this element, the JSON member or the binary
				// record supplies one.
				_labelStackingProperties = reader.ReadCIMElement<CIMMaplexLabelStackingProperties>();
				return true;
			}
			else if(reader.Name == _xml_element_LineFeatureType) 
			{
				_lineFeatureType = reader.ReadBasicElement<MaplexLineFeatureType>();
				return true;
			}
			else if(reader.Name == _xml_element_LinePlacementMethod) 
			{
				// LinePlacementMethod starts as OffsetCurvedFromLine, so a missing element keeps
				// that method rather than the enum's zero value.
				_linePlacementMethod = reader.ReadBasicElement<MaplexLinePlacementMethod>();
				return true;
			}
			else if(reader.Name == _xml_element_MaximumCharacterSpacing) 
			{
				_maximumCharacterSpacing = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MaximumLabelOverrun) 
			{
				_maximumLabelOverrun = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MaximumLabelOverrunUnit) 
			{
				// The unit fields all hold MaplexUnit values. Some have initializers:
				// MaximumLabelOverrunUnit, PrimaryOffsetUnit and
				// PolygonAnchorPointPerimeterInsetUnit start as Point, and SecondaryOffsetUnit
				// starts as Percentage. The others start at the enum's zero value.
				_maximumLabelOverrunUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_MaximumWordSpacing) 
			{
				_maximumWordSpacing = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MeasureFromClippedFeatureGeometry) 
			{
				_measureFromClippedFeatureGeometry = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_MinimumEndOfStreetClearance) 
			{
				_minimumEndOfStreetClearance = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MinimumFeatureSizeUnit) 
			{
				// MinimumFeatureSizeUnit has no initializer, so without this element it stays at
				// the MaplexUnit zero value.
				_minimumFeatureSizeUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_MinimumRepetitionInterval) 
			{
				_minimumRepetitionInterval = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MinimumSizeForLabeling) 
			{
				_minimumSizeForLabeling = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_MultiPartOption) 
			{
				// MultiPartOption starts as OneLabelPerPart, which a missing element leaves in
				// place.
				_multiPartOption = reader.ReadBasicElement<MaplexMultiPartOption>();
				return true;
			}
			else if(reader.Name == _xml_element_NeverRemoveLabel) 
			{
				_neverRemoveLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_OffsetAlongLineProperties) 
			{
				// Offset-along-line settings are another nested object, read with its own class as
				// the type argument and null until supplied.
				_offsetAlongLineProperties = reader.ReadCIMElement<CIMMaplexOffsetAlongLineProperties>();
				return true;
			}
			else if(reader.Name == _xml_element_PointExternalZonePriorities) 
			{
				// PointExternalZonePriorities and PolygonExternalZones share the type
				// CIMMaplexExternalZonePriorities, but they are separate elements and separate
				// fields. Reading one never fills the other.
				_pointExternalZonePriorities = reader.ReadCIMElement<CIMMaplexExternalZonePriorities>();
				return true;
			}
			else if(reader.Name == _xml_element_PointPlacementMethod) 
			{
				_pointPlacementMethod = reader.ReadBasicElement<MaplexPointPlacementMethod>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonAnchorPointType) 
			{
				_polygonAnchorPointType = reader.ReadBasicElement<MaplexAnchorPointType>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonBoundaryWeight) 
			{
				_polygonBoundaryWeight = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonExternalZones) 
			{
				_polygonExternalZones = reader.ReadCIMElement<CIMMaplexExternalZonePriorities>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonFeatureType) 
			{
				_polygonFeatureType = reader.ReadBasicElement<MaplexPolygonFeatureType>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonInternalZones) 
			{
				// PolygonInternalZones uses a different class, CIMMaplexInternalZonePriorities,
				// from the two external zone members.
				_polygonInternalZones = reader.ReadCIMElement<CIMMaplexInternalZonePriorities>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonPlacementMethod) 
			{
				// PolygonPlacementMethod starts as CurvedInPolygon.
				_polygonPlacementMethod = reader.ReadBasicElement<MaplexPolygonPlacementMethod>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferHorizontalPlacement) 
			{
				_preferHorizontalPlacement = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferLabelNearJunction) 
			{
				_preferLabelNearJunction = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferLabelNearJunctionClearance) 
			{
				_preferLabelNearJunctionClearance = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferLabelNearMapBorder) 
			{
				_preferLabelNearMapBorder = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferLabelNearMapBorderClearance) 
			{
				_preferLabelNearMapBorderClearance = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_PreferredEndOfStreetClearance) 
			{
				_preferredEndOfStreetClearance = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_PrimaryOffset) 
			{
				// PrimaryOffset is a double that starts at 1.0 and goes with PrimaryOffsetUnit,
				// which starts as Point.
				_primaryOffset = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_PrimaryOffsetUnit) 
			{
				_primaryOffsetUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_RemoveAmbiguousLabels) 
			{
				// RemoveAmbiguousLabels holds a MaplexRemoveAmbiguousLabelsType enum, not a bool,
				// so it goes through the enum path and is stored as an int in the binary form.
				_removeAmbiguousLabels = reader.ReadBasicElement<MaplexRemoveAmbiguousLabelsType>();
				return true;
			}
			else if(reader.Name == _xml_element_RemoveExtraLineBreaks) 
			{
				_removeExtraLineBreaks = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_RemoveExtraWhiteSpace) 
			{
				// RemoveExtraWhiteSpace starts true. RemoveExtraLineBreaks, just above, starts
				// false.
				_removeExtraWhiteSpace = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_RepeatLabel) 
			{
				_repeatLabel = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_RepetitionIntervalUnit) 
			{
				_repetitionIntervalUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_RotationProperties) 
			{
				// Rotation settings are a nested CIMMaplexRotationProperties, null until read.
				_rotationProperties = reader.ReadCIMElement<CIMMaplexRotationProperties>();
				return true;
			}
			else if(reader.Name == _xml_element_SecondaryOffset) 
			{
				// SecondaryOffset starts at 100.0 with its unit at Percentage. The minimum and
				// maximum that follow start at 0.
				_secondaryOffset = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_SecondaryOffsetMaximum) 
			{
				_secondaryOffsetMaximum = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_SecondaryOffsetMinimum) 
			{
				_secondaryOffsetMinimum = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_SecondaryOffsetUnit) 
			{
				_secondaryOffsetUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_SpreadCharacters) 
			{
				_spreadCharacters = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_SpreadWords) 
			{
				_spreadWords = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_StrategyPriorities) 
			{
				// Strategy priorities are a nested CIMMaplexStrategyPriorities object, null until
				// read.
				_strategyPriorities = reader.ReadCIMElement<CIMMaplexStrategyPriorities>();
				return true;
			}
			else if(reader.Name == _xml_element_ThinDuplicateLabels) 
			{
				_thinDuplicateLabels = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_ThinningDistance) 
			{
				_thinningDistance = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_ThinningDistanceUnit) 
			{
				_thinningDistanceUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}
			else if(reader.Name == _xml_element_TruncationMarkerCharacter) 
			{
				// The truncation marker starts as "." and the preferred characters as "aeiou". A
				// document that omits these elements keeps those strings.
				_truncationMarkerCharacter = reader.ReadBasicElement<string>();
				return true;
			}
			else if(reader.Name == _xml_element_TruncationMinimumLength) 
			{
				// TruncationMinimumLength is an int that starts at 1.
				_truncationMinimumLength = reader.ReadBasicElement<int>();
				return true;
			}
			else if(reader.Name == _xml_element_TruncationPreferredCharacters) 
			{
				_truncationPreferredCharacters = reader.ReadBasicElement<string>();
				return true;
			}
			else if(reader.Name == _xml_element_UseExactSymbolOutline) 
			{
				// From here the checks leave alphabetical order: UseExactSymbolOutline, then
				// TruncationExcludedCharacters, then the two perimeter inset members. This does
				// not matter for XML, which matches by name. The binary reader and writer use the
				// same order, and there position is what counts.
				_useExactSymbolOutline = reader.ReadBasicElement<bool>();
				return true;
			}
			else if(reader.Name == _xml_element_TruncationExcludedCharacters) 
			{
				// TruncationExcludedCharacters has no initializer, so unlike the other truncation
				// strings it starts null.
				_truncationExcludedCharacters = reader.ReadBasicElement<string>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonAnchorPointPerimeterInset) 
			{
				// The perimeter inset is a double starting at 0 with its unit starting at Point.
				_polygonAnchorPointPerimeterInset = reader.ReadBasicElement<double>();
				return true;
			}
			else if(reader.Name == _xml_element_PolygonAnchorPointPerimeterInsetUnit) 
			{
				_polygonAnchorPointPerimeterInsetUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}

			// Reached only when no branch matched. Returning false tells the caller this element
			// was not consumed.
			return false;
		}

		/// <summary>
		/// Writes this class's members as XML child elements after the base members. The order
		/// follows the checks in ReadXmlElement. No member is skipped, and every call passes false
		/// as the third argument whatever the member's type, so WriteElement alone decides how null
		/// objects and strings come out.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, so in the output this class's elements always
			// follow the base's.
			base.WriteXmlElements(writer);

			// The element names come from the same constants the reader compares against. Renaming
			// a constant changes both the name written and the name accepted on read, so documents
			// written under the old name would no longer match that member.
			writer.WriteElement(_xml_element_AlignLabelToLineDirection, _alignLabelToLineDirection , false);
			writer.WriteElement(_xml_element_AllowAsymmetricOverrun, _allowAsymmetricOverrun , false);
			writer.WriteElement(_xml_element_AllowStraddleStacking, _allowStraddleStacking , false);
			// The nested expression object may be null, since nothing here creates it. It goes
			// through the same WriteElement call as the simple values.
			writer.WriteElement(_xml_element_AlternateLabelExpressionInfo, _alternateLabelExpressionInfo , false);
			writer.WriteElement(_xml_element_AvoidOverlappingLabeledPolygonsAsIfHoles, _avoidOverlappingLabeledPolygonsAsIfHoles , false);
			writer.WriteElement(_xml_element_AvoidPolygonHoles, _avoidPolygonHoles , false);
			writer.WriteElement(_xml_element_BackgroundLabel, _backgroundLabel , false);
			writer.WriteElement(_xml_element_BoundaryLabelingAllowHoles, _boundaryLabelingAllowHoles , false);
			writer.WriteElement(_xml_element_BoundaryLabelingAllowSingleSided, _boundaryLabelingAllowSingleSided , false);
			writer.WriteElement(_xml_element_BoundaryLabelingSingleSidedOnLine, _boundaryLabelingSingleSidedOnLine , false);
			writer.WriteElement(_xml_element_CanAbbreviateLabel, _canAbbreviateLabel , false);
			writer.WriteElement(_xml_element_CanFlipStackedStreetLabel, _canFlipStackedStreetLabel , false);
			writer.WriteElement(_xml_element_CanKeyNumberLabel, _canKeyNumberLabel , false);
			writer.WriteElement(_xml_element_CanOverrunFeature, _canOverrunFeature , false);
			writer.WriteElement(_xml_element_CanPlaceLabelOnTopOfFeature, _canPlaceLabelOnTopOfFeature , false);
			writer.WriteElement(_xml_element_CanPlaceLabelOutsidePolygon, _canPlaceLabelOutsidePolygon , false);
			writer.WriteElement(_xml_element_CanReduceFontSize, _canReduceFontSize , false);
			writer.WriteElement(_xml_element_CanReduceLeading, _canReduceLeading , false);
			writer.WriteElement(_xml_element_CanRemoveOverlappingLabel, _canRemoveOverlappingLabel , false);
			writer.WriteElement(_xml_element_CanShiftPointLabel, _canShiftPointLabel , false);
			writer.WriteElement(_xml_element_CanStackLabel, _canStackLabel , false);
			writer.WriteElement(_xml_element_CanTruncateLabel, _canTruncateLabel , false);
			writer.WriteElement(_xml_element_CanUseAlternateLabelExpression, _canUseAlternateLabelExpression , false);
			// Enum values go to WriteElement as the enum itself, so turning them into text is left
			// to WriteElement. ReadBasicElement with the enum type is the other half of that pair.
			writer.WriteElement(_xml_element_CenterLabelAnchorType, _centerLabelAnchorType , false);
			writer.WriteElement(_xml_element_ConnectionType, _connectionType , false);
			writer.WriteElement(_xml_element_ConstrainOffset, _constrainOffset , false);
			writer.WriteElement(_xml_element_ContourAlignmentType, _contourAlignmentType , false);
			writer.WriteElement(_xml_element_ContourLadderType, _contourLadderType , false);
			writer.WriteElement(_xml_element_ContourMaximumAngle, _contourMaximumAngle , false);
			// DictionaryName is null on a new instance, so this call often receives null.
			writer.WriteElement(_xml_element_DictionaryName, _dictionaryName , false);
			writer.WriteElement(_xml_element_EnableConnection, _enableConnection , false);
			writer.WriteElement(_xml_element_EnablePointPlacementPriorities, _enablePointPlacementPriorities , false);
			writer.WriteElement(_xml_element_EnablePolygonFixedPosition, _enablePolygonFixedPosition , false);
			writer.WriteElement(_xml_element_EnableSecondaryOffset, _enableSecondaryOffset , false);
			writer.WriteElement(_xml_element_FeatureWeight, _featureWeight , false);
			writer.WriteElement(_xml_element_FontHeightReductionLimit, _fontHeightReductionLimit , false);
			writer.WriteElement(_xml_element_FontHeightReductionStep, _fontHeightReductionStep , false);
			writer.WriteElement(_xml_element_FontWidthReductionLimit, _fontWidthReductionLimit , false);
			writer.WriteElement(_xml_element_FontWidthReductionStep, _fontWidthReductionStep , false);
			writer.WriteElement(_xml_element_GraticuleAlignment, _graticuleAlignment , false);
			writer.WriteElement(_xml_element_GraticuleAlignmentType, _graticuleAlignmentType , false);
			writer.WriteElement(_xml_element_IsLabelBufferHardConstraint, _isLabelBufferHardConstraint , false);
			writer.WriteElement(_xml_element_IsMinimumSizeBasedOnArea, _isMinimumSizeBasedOnArea , false);
			writer.WriteElement(_xml_element_IsOffsetFromFeatureGeometry, _isOffsetFromFeatureGeometry , false);
			writer.WriteElement(_xml_element_KeyNumberGroupName, _keyNumberGroupName , false);
			writer.WriteElement(_xml_element_LabelBuffer, _labelBuffer , false);
			writer.WriteElement(_xml_element_LabelLargestPolygon, _labelLargestPolygon , false);
			writer.WriteElement(_xml_element_LabelPriority, _labelPriority , false);
			writer.WriteElement(_xml_element_LabelStackingProperties, _labelStackingProperties , false);
			writer.WriteElement(_xml_element_LineFeatureType, _lineFeatureType , false);
			writer.WriteElement(_xml_element_LinePlacementMethod, _linePlacementMethod , false);
			writer.WriteElement(_xml_element_MaximumCharacterSpacing, _maximumCharacterSpacing , false);
			writer.WriteElement(_xml_element_MaximumLabelOverrun, _maximumLabelOverrun , false);
			writer.WriteElement(_xml_element_MaximumLabelOverrunUnit, _maximumLabelOverrunUnit , false);
			writer.WriteElement(_xml_element_MaximumWordSpacing, _maximumWordSpacing , false);
			writer.WriteElement(_xml_element_MeasureFromClippedFeatureGeometry, _measureFromClippedFeatureGeometry , false);
			writer.WriteElement(_xml_element_MinimumEndOfStreetClearance, _minimumEndOfStreetClearance , false);
			writer.WriteElement(_xml_element_MinimumFeatureSizeUnit, _minimumFeatureSizeUnit , false);
			writer.WriteElement(_xml_element_MinimumRepetitionInterval, _minimumRepetitionInterval , false);
			writer.WriteElement(_xml_element_MinimumSizeForLabeling, _minimumSizeForLabeling , false);
			writer.WriteElement(_xml_element_MultiPartOption, _multiPartOption , false);
			writer.WriteElement(_xml_element_NeverRemoveLabel, _neverRemoveLabel , false);
			// Like the other nested objects, these three can be null here unless a setter or a
			// reader assigned them.
			writer.WriteElement(_xml_element_OffsetAlongLineProperties, _offsetAlongLineProperties , false);
			writer.WriteElement(_xml_element_PointExternalZonePriorities, _pointExternalZonePriorities , false);
			writer.WriteElement(_xml_element_PointPlacementMethod, _pointPlacementMethod , false);
			writer.WriteElement(_xml_element_PolygonAnchorPointType, _polygonAnchorPointType , false);
			writer.WriteElement(_xml_element_PolygonBoundaryWeight, _polygonBoundaryWeight , false);
			writer.WriteElement(_xml_element_PolygonExternalZones, _polygonExternalZones , false);
			writer.WriteElement(_xml_element_PolygonFeatureType, _polygonFeatureType , false);
			writer.WriteElement(_xml_element_PolygonInternalZones, _polygonInternalZones , false);
			writer.WriteElement(_xml_element_PolygonPlacementMethod, _polygonPlacementMethod , false);
			writer.WriteElement(_xml_element_PreferHorizontalPlacement, _preferHorizontalPlacement , false);
			writer.WriteElement(_xml_element_PreferLabelNearJunction, _preferLabelNearJunction , false);
			writer.WriteElement(_xml_element_PreferLabelNearJunctionClearance, _preferLabelNearJunctionClearance , false);
			writer.WriteElement(_xml_element_PreferLabelNearMapBorder, _preferLabelNearMapBorder , false);
			writer.WriteElement(_xml_element_PreferLabelNearMapBorderClearance, _preferLabelNearMapBorderClearance , false);
			writer.WriteElement(_xml_element_PreferredEndOfStreetClearance, _preferredEndOfStreetClearance , false);
			writer.WriteElement(_xml_element_PrimaryOffset, _primaryOffset , false);
			writer.WriteElement(_xml_element_PrimaryOffsetUnit, _primaryOffsetUnit , false);
			writer.WriteElement(_xml_element_RemoveAmbiguousLabels, _removeAmbiguousLabels , false);
			writer.WriteElement(_xml_element_RemoveExtraLineBreaks, _removeExtraLineBreaks , false);
			writer.WriteElement(_xml_element_RemoveExtraWhiteSpace, _removeExtraWhiteSpace , false);
			writer.WriteElement(_xml_element_RepeatLabel, _repeatLabel , false);
			writer.WriteElement(_xml_element_RepetitionIntervalUnit, _repetitionIntervalUnit , false);
			writer.WriteElement(_xml_element_RotationProperties, _rotationProperties , false);
			writer.WriteElement(_xml_element_SecondaryOffset, _secondaryOffset , false);
			writer.WriteElement(_xml_element_SecondaryOffsetMaximum, _secondaryOffsetMaximum , false);
			writer.WriteElement(_xml_element_SecondaryOffsetMinimum, _secondaryOffsetMinimum , false);
			writer.WriteElement(_xml_element_SecondaryOffsetUnit, _secondaryOffsetUnit , false);
			writer.WriteElement(_xml_element_SpreadCharacters, _spreadCharacters , false);
			writer.WriteElement(_xml_element_SpreadWords, _spreadWords , false);
			writer.WriteElement(_xml_element_StrategyPriorities, _strategyPriorities , false);
			writer.WriteElement(_xml_element_ThinDuplicateLabels, _thinDuplicateLabels , false);
			writer.WriteElement(_xml_element_ThinningDistance, _thinningDistance , false);
			writer.WriteElement(_xml_element_ThinningDistanceUnit, _thinningDistanceUnit , false);
			writer.WriteElement(_xml_element_TruncationMarkerCharacter, _truncationMarkerCharacter , false);
			writer.WriteElement(_xml_element_TruncationMinimumLength, _truncationMinimumLength , false);
			writer.WriteElement(_xml_element_TruncationPreferredCharacters, _truncationPreferredCharacters , false);
			writer.WriteElement(_xml_element_UseExactSymbolOutline, _useExactSymbolOutline , false);
			// These last four keep the same order as in the reader and in both binary methods. XML
			// does not need that, but keeping one order across all formats makes the lists easy to
			// compare.
			writer.WriteElement(_xml_element_TruncationExcludedCharacters, _truncationExcludedCharacters , false);
			writer.WriteElement(_xml_element_PolygonAnchorPointPerimeterInset, _polygonAnchorPointPerimeterInset , false);
			writer.WriteElement(_xml_element_PolygonAnchorPointPerimeterInsetUnit, _polygonAnchorPointPerimeterInsetUnit , false);
		}

		#endregion

		#region Json Serialization

		/// <summary>
		/// Adds this class's members to a JSON object after the base has added its own. The keys
		/// are camel-case names that differ from the XML element names only in the first letter.
		/// Value members go through AddValueProperty with a default argument, nested objects
		/// through AddCIMObjectProperty, and enums are stored directly as their names. The target
		/// is a JObject keyed by name, so the order of these calls does not affect what Deserialize
		/// can read back.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base adds its properties first. If one of its keys matched a key assigned below
			// through the indexer, the later assignment would replace the base's value.
			base.Serialize(jObject, settings);

			// For every value member, the third argument equals the field initializer: false here,
			// and for example 90 for ContourMaximumAngle, 100 for FeatureWeight and -1 for
			// LabelPriority. When an initializer changes, change the matching argument here too,
			// so the two stay in agreement.
			jObject.AddValueProperty(_json_property_alignLabelToLineDirection, _alignLabelToLineDirection, false, settings);
			jObject.AddValueProperty(_json_property_allowAsymmetricOverrun, _allowAsymmetricOverrun, false, settings);
			jObject.AddValueProperty(_json_property_allowStraddleStacking, _allowStraddleStacking, false, settings);
			// Nested objects take no default argument. The same settings object is passed down, so
			// the nested object is serialized under the caller's settings.
			jObject.AddCIMObjectProperty(_json_property_alternateLabelExpressionInfo, _alternateLabelExpressionInfo, settings);
			jObject.AddValueProperty(_json_property_avoidOverlappingLabeledPolygonsAsIfHoles, _avoidOverlappingLabeledPolygonsAsIfHoles, false, settings);
			// AvoidPolygonHoles is one of eight flags with true as both initializer and default
			// argument. The others are CanOverrunFeature, CanPlaceLabelOutsidePolygon,
			// CanRemoveOverlappingLabel, CanStackLabel, EnableConnection, LabelLargestPolygon and
			// RemoveExtraWhiteSpace.
			jObject.AddValueProperty(_json_property_avoidPolygonHoles, _avoidPolygonHoles, true, settings);
			jObject.AddValueProperty(_json_property_backgroundLabel, _backgroundLabel, false, settings);
			jObject.AddValueProperty(_json_property_boundaryLabelingAllowHoles, _boundaryLabelingAllowHoles, false, settings);
			jObject.AddValueProperty(_json_property_boundaryLabelingAllowSingleSided, _boundaryLabelingAllowSingleSided, false, settings);
			jObject.AddValueProperty(_json_property_boundaryLabelingSingleSidedOnLine, _boundaryLabelingSingleSidedOnLine, false, settings);
			jObject.AddValueProperty(_json_property_canAbbreviateLabel, _canAbbreviateLabel, false, settings);
			jObject.AddValueProperty(_json_property_canFlipStackedStreetLabel, _canFlipStackedStreetLabel, false, settings);
			jObject.AddValueProperty(_json_property_canKeyNumberLabel, _canKeyNumberLabel, false, settings);
			jObject.AddValueProperty(_json_property_canOverrunFeature, _canOverrunFeature, true, settings);
			jObject.AddValueProperty(_json_property_canPlaceLabelOnTopOfFeature, _canPlaceLabelOnTopOfFeature, false, settings);
			jObject.AddValueProperty(_json_property_canPlaceLabelOutsidePolygon, _canPlaceLabelOutsidePolygon, true, settings);
			jObject.AddValueProperty(_json_property_canReduceFontSize, _canReduceFontSize, false, settings);
			jObject.AddValueProperty(_json_property_canReduceLeading, _canReduceLeading, false, settings);
			jObject.AddValueProperty(_json_property_canRemoveOverlappingLabel, _canRemoveOverlappingLabel, true, settings);
			jObject.AddValueProperty(_json_property_canShiftPointLabel, _canShiftPointLabel, false, settings);
			jObject.AddValueProperty(_json_property_canStackLabel, _canStackLabel, true, settings);
			jObject.AddValueProperty(_json_property_canTruncateLabel, _canTruncateLabel, false, settings);
			jObject.AddValueProperty(_json_property_canUseAlternateLabelExpression, _canUseAlternateLabelExpression, false, settings);
			// Enums skip AddValueProperty and are always assigned as their ToString text, even
			// when they hold their initial value. A value with no named member, such as one cast
			// from an unexpected binary integer, comes out as its number in text, for example "7".
			jObject[_json_property_centerLabelAnchorType] = new JValue(_centerLabelAnchorType.ToString());
			jObject[_json_property_connectionType] = new JValue(_connectionType.ToString());
			jObject[_json_property_constrainOffset] = new JValue(_constrainOffset.ToString());
			jObject[_json_property_contourAlignmentType] = new JValue(_contourAlignmentType.ToString());
			jObject[_json_property_contourLadderType] = new JValue(_contourLadderType.ToString());
			// ContourMaximumAngle uses 90 as its default, the same as its initializer.
			jObject.AddValueProperty(_json_property_contourMaximumAngle, _contourMaximumAngle, 90, settings);
            // The five string members use a three-argument overload with true and no settings
            // object, unlike the other value members here. DictionaryName starts null.
            jObject.AddValueProperty(_json_property_dictionaryName, _dictionaryName, true);
			jObject.AddValueProperty(_json_property_enableConnection, _enableConnection, true, settings);
			jObject.AddValueProperty(_json_property_enablePointPlacementPriorities, _enablePointPlacementPriorities, false, settings);
			jObject.AddValueProperty(_json_property_enablePolygonFixedPosition, _enablePolygonFixedPosition, false, settings);
			jObject.AddValueProperty(_json_property_enableSecondaryOffset, _enableSecondaryOffset, false, settings);
			// FeatureWeight's default of 100 equals its initializer. PolygonBoundaryWeight does
			// the same with 200 further down.
			jObject.AddValueProperty(_json_property_featureWeight, _featureWeight, 100, settings);
			// The font reduction defaults 4.0, 0.5, 90.0 and 5.0 repeat the four field
			// initializers in the same order.
			jObject.AddValueProperty(_json_property_fontHeightReductionLimit, _fontHeightReductionLimit, 4.0, settings);
			jObject.AddValueProperty(_json_property_fontHeightReductionStep, _fontHeightReductionStep, 0.5, settings);
			jObject.AddValueProperty(_json_property_fontWidthReductionLimit, _fontWidthReductionLimit, 90.0, settings);
			jObject.AddValueProperty(_json_property_fontWidthReductionStep, _fontWidthReductionStep, 5.0, settings);
			jObject.AddValueProperty(_json_property_graticuleAlignment, _graticuleAlignment, false, settings);
			jObject[_json_property_graticuleAlignmentType] = new JValue(_graticuleAlignmentType.ToString());
			jObject.AddValueProperty(_json_property_isLabelBufferHardConstraint, _isLabelBufferHardConstraint, false, settings);
			jObject.AddValueProperty(_json_property_isMinimumSizeBasedOnArea, _isMinimumSizeBasedOnArea, false, settings);
			jObject.AddValueProperty(_json_property_isOffsetFromFeatureGeometry, _isOffsetFromFeatureGeometry, false, settings);
            // KeyNumberGroupName is the second string using the overload without settings. Like
            // DictionaryName, it starts null.
            jObject.AddValueProperty(_json_property_keyNumberGroupName, _keyNumberGroupName, true);
			// LabelBuffer's default of 15 matches its int initializer.
			jObject.AddValueProperty(_json_property_labelBuffer, _labelBuffer, 15, settings);
			jObject.AddValueProperty(_json_property_labelLargestPolygon, _labelLargestPolygon, true, settings);
			// LabelPriority uses -1 as its default, the only negative default in this method. It
			// matches the field initializer.
			jObject.AddValueProperty(_json_property_labelPriority, _labelPriority, -1, settings);
			jObject.AddCIMObjectProperty(_json_property_labelStackingProperties, _labelStackingProperties, settings);
			jObject[_json_property_lineFeatureType] = new JValue(_lineFeatureType.ToString());
			jObject[_json_property_linePlacementMethod] = new JValue(_linePlacementMethod.ToString());
			jObject.AddValueProperty(_json_property_maximumCharacterSpacing, _maximumCharacterSpacing, 0.0, settings);
			// MaximumLabelOverrun's default of 36.0 matches its initializer. Its unit, written
			// next, is always written as an enum name.
			jObject.AddValueProperty(_json_property_maximumLabelOverrun, _maximumLabelOverrun, 36.0, settings);
			jObject[_json_property_maximumLabelOverrunUnit] = new JValue(_maximumLabelOverrunUnit.ToString());
			jObject.AddValueProperty(_json_property_maximumWordSpacing, _maximumWordSpacing, 0.0, settings);
			jObject.AddValueProperty(_json_property_measureFromClippedFeatureGeometry, _measureFromClippedFeatureGeometry, false, settings);
			jObject.AddValueProperty(_json_property_minimumEndOfStreetClearance, _minimumEndOfStreetClearance, 0.0, settings);
			jObject[_json_property_minimumFeatureSizeUnit] = new JValue(_minimumFeatureSizeUnit.ToString());
			jObject.AddValueProperty(_json_property_minimumRepetitionInterval, _minimumRepetitionInterval, 0.0, settings);
			jObject.AddValueProperty(_json_property_minimumSizeForLabeling, _minimumSizeForLabeling, 0.0, settings);
			jObject[_json_property_multiPartOption] = new JValue(_multiPartOption.ToString());
			jObject.AddValueProperty(_json_property_neverRemoveLabel, _neverRemoveLabel, false, settings);
			jObject.AddCIMObjectProperty(_json_property_offsetAlongLineProperties, _offsetAlongLineProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_pointExternalZonePriorities, _pointExternalZonePriorities, settings);
			jObject[_json_property_pointPlacementMethod] = new JValue(_pointPlacementMethod.ToString());
			jObject[_json_property_polygonAnchorPointType] = new JValue(_polygonAnchorPointType.ToString());
			// PolygonBoundaryWeight's default of 200 equals its initializer.
			jObject.AddValueProperty(_json_property_polygonBoundaryWeight, _polygonBoundaryWeight, 200, settings);
			jObject.AddCIMObjectProperty(_json_property_polygonExternalZones, _polygonExternalZones, settings);
			jObject[_json_property_polygonFeatureType] = new JValue(_polygonFeatureType.ToString());
			jObject.AddCIMObjectProperty(_json_property_polygonInternalZones, _polygonInternalZones, settings);
			jObject[_json_property_polygonPlacementMethod] = new JValue(_polygonPlacementMethod.ToString());
			jObject.AddValueProperty(_json_property_preferHorizontalPlacement, _preferHorizontalPlacement, false, settings);
			jObject.AddValueProperty(_json_property_preferLabelNearJunction, _preferLabelNearJunction, false, settings);
			jObject.AddValueProperty(_json_property_preferLabelNearJunctionClearance, _preferLabelNearJunctionClearance, 0.0, settings);
			jObject.AddValueProperty(_json_property_preferLabelNearMapBorder, _preferLabelNearMapBorder, false, settings);
			jObject.AddValueProperty(_json_property_preferLabelNearMapBorderClearance, _preferLabelNearMapBorderClearance, 0.0, settings);
			jObject.AddValueProperty(_json_property_preferredEndOfStreetClearance, _preferredEndOfStreetClearance, 0.0, settings);
			// PrimaryOffset's default of 1.0 matches the field. Its unit follows as an enum name,
			// Point on a new instance.
			jObject.AddValueProperty(_json_property_primaryOffset, _primaryOffset, 1.0, settings);
			jObject[_json_property_primaryOffsetUnit] = new JValue(_primaryOffsetUnit.ToString());
			jObject[_json_property_removeAmbiguousLabels] = new JValue(_removeAmbiguousLabels.ToString());
			jObject.AddValueProperty(_json_property_removeExtraLineBreaks, _removeExtraLineBreaks, false, settings);
			// RemoveExtraWhiteSpace defaults to true here and in its initializer.
			// RemoveExtraLineBreaks, just above, defaults to false in both places.
			jObject.AddValueProperty(_json_property_removeExtraWhiteSpace, _removeExtraWhiteSpace, true, settings);
			jObject.AddValueProperty(_json_property_repeatLabel, _repeatLabel, false, settings);
			jObject[_json_property_repetitionIntervalUnit] = new JValue(_repetitionIntervalUnit.ToString());
			jObject.AddCIMObjectProperty(_json_property_rotationProperties, _rotationProperties, settings);
			// SecondaryOffset's default of 100 equals the 100.0 initializer. Its unit, Percentage
			// on a new instance, is written a few steps later.
			jObject.AddValueProperty(_json_property_secondaryOffset, _secondaryOffset, 100, settings);
			jObject.AddValueProperty(_json_property_secondaryOffsetMaximum, _secondaryOffsetMaximum, 0.0, settings);
			jObject.AddValueProperty(_json_property_secondaryOffsetMinimum, _secondaryOffsetMinimum, 0.0, settings);
			jObject[_json_property_secondaryOffsetUnit] = new JValue(_secondaryOffsetUnit.ToString());
			jObject.AddValueProperty(_json_property_spreadCharacters, _spreadCharacters, false, settings);
			jObject.AddValueProperty(_json_property_spreadWords, _spreadWords, false, settings);
			jObject.AddCIMObjectProperty(_json_property_strategyPriorities, _strategyPriorities, settings);
			jObject.AddValueProperty(_json_property_thinDuplicateLabels, _thinDuplicateLabels, false, settings);
			jObject.AddValueProperty(_json_property_thinningDistance, _thinningDistance, 0.0, settings);
			jObject[_json_property_thinningDistanceUnit] = new JValue(_thinningDistanceUnit.ToString());
            // The three truncation strings use the overload without settings. Their initial values
            // are ".", "aeiou" and null for the excluded characters.
            jObject.AddValueProperty(_json_property_truncationMarkerCharacter, _truncationMarkerCharacter, true);
			// TruncationMinimumLength defaults to 1, the same as its initializer.
			jObject.AddValueProperty(_json_property_truncationMinimumLength, _truncationMinimumLength, 1, settings);
            jObject.AddValueProperty(_json_property_truncationPreferredCharacters, _truncationPreferredCharacters, true);
			jObject.AddValueProperty(_json_property_useExactSymbolOutline, _useExactSymbolOutline, false, settings);
            jObject.AddValueProperty(_json_property_truncationExcludedCharacters, _truncationExcludedCharacters, true);
			jObject.AddValueProperty(_json_property_polygonAnchorPointPerimeterInset, _polygonAnchorPointPerimeterInset, 0.0, settings);
			// The last enum, like every enum in this method, is always written as its name, Point
			// on a new instance.
			jObject[_json_property_polygonAnchorPointPerimeterInsetUnit] = new JValue(_polygonAnchorPointPerimeterInsetUnit.ToString());
		}

		/// <summary>
		/// Reads this class's members back from a JSON object after the base has read its own. Each
		/// field is passed by ref to a helper chosen by its kind: TrySetSimpleMember for flags,
		/// numbers and strings, TrySetEnumMember for enums, and TrySetCIMObjectMember with an
		/// explicit type for nested objects. Any field a helper does not assign keeps its current
		/// value, which on a new instance is the initializer.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base reads first, matching Serialize, where the base also writes first.
			base.Deserialize(jObject, settings);

			// Lookup is by property name, so these calls need not follow the order Serialize used.
			// A property in the input that is not asked for here is not read by this method.
			jObject.TrySetSimpleMember(_json_property_alignLabelToLineDirection, ref _alignLabelToLineDirection);
			jObject.TrySetSimpleMember(_json_property_allowAsymmetricOverrun, ref _allowAsymmetricOverrun);
			jObject.TrySetSimpleMember(_json_property_allowStraddleStacking, ref _allowStraddleStacking);
			// Nested objects need the explicit type argument so the helper knows which class to
			// build. The settings object is passed on for the nested read.
			jObject.TrySetCIMObjectMember<CIMExpressionInfo>(_json_property_alternateLabelExpressionInfo, ref _alternateLabelExpressionInfo, settings);
			jObject.TrySetSimpleMember(_json_property_avoidOverlappingLabeledPolygonsAsIfHoles, ref _avoidOverlappingLabeledPolygonsAsIfHoles);
			jObject.TrySetSimpleMember(_json_property_avoidPolygonHoles, ref _avoidPolygonHoles);
			jObject.TrySetSimpleMember(_json_property_backgroundLabel, ref _backgroundLabel);
			jObject.TrySetSimpleMember(_json_property_boundaryLabelingAllowHoles, ref _boundaryLabelingAllowHoles);
			jObject.TrySetSimpleMember(_json_property_boundaryLabelingAllowSingleSided, ref _boundaryLabelingAllowSingleSided);
			jObject.TrySetSimpleMember(_json_property_boundaryLabelingSingleSidedOnLine, ref _boundaryLabelingSingleSidedOnLine);
			jObject.TrySetSimpleMember(_json_property_canAbbreviateLabel, ref _canAbbreviateLabel);
			jObject.TrySetSimpleMember(_json_property_canFlipStackedStreetLabel, ref _canFlipStackedStreetLabel);
			jObject.TrySetSimpleMember(_json_property_canKeyNumberLabel, ref _canKeyNumberLabel);
			jObject.TrySetSimpleMember(_json_property_canOverrunFeature, ref _canOverrunFeature);
			jObject.TrySetSimpleMember(_json_property_canPlaceLabelOnTopOfFeature, ref _canPlaceLabelOnTopOfFeature);
			jObject.TrySetSimpleMember(_json_property_canPlaceLabelOutsidePolygon, ref _canPlaceLabelOutsidePolygon);
			jObject.TrySetSimpleMember(_json_property_canReduceFontSize, ref _canReduceFontSize);
			jObject.TrySetSimpleMember(_json_property_canReduceLeading, ref _canReduceLeading);
			jObject.TrySetSimpleMember(_json_property_canRemoveOverlappingLabel, ref _canRemoveOverlappingLabel);
			jObject.TrySetSimpleMember(_json_property_canShiftPointLabel, ref _canShiftPointLabel);
			jObject.TrySetSimpleMember(_json_property_canStackLabel, ref _canStackLabel);
			jObject.TrySetSimpleMember(_json_property_canTruncateLabel, ref _canTruncateLabel);
			jObject.TrySetSimpleMember(_json_property_canUseAlternateLabelExpression, ref _canUseAlternateLabelExpression);
			// Enums go through TrySetEnumMember, the reading half of the ToString text written by
			// Serialize.
			jObject.TrySetEnumMember(_json_property_centerLabelAnchorType, ref _centerLabelAnchorType);
			jObject.TrySetEnumMember(_json_property_connectionType, ref _connectionType);
			jObject.TrySetEnumMember(_json_property_constrainOffset, ref _constrainOffset);
			jObject.TrySetEnumMember(_json_property_contourAlignmentType, ref _contourAlignmentType);
			jObject.TrySetEnumMember(_json_property_contourLadderType, ref _contourLadderType);
			// ContourMaximumAngle is read by the simple-member helper into an int field. Serialize
			// writes it with 90 as its default.
			jObject.TrySetSimpleMember(_json_property_contourMaximumAngle, ref _contourMaximumAngle);
			// String members are read by the same simple-member helper as booleans and numbers.
			// The ref field's type, string here, tells the helper what to produce.
			jObject.TrySetSimpleMember(_json_property_dictionaryName, ref _dictionaryName);
			jObject.TrySetSimpleMember(_json_property_enableConnection, ref _enableConnection);
			jObject.TrySetSimpleMember(_json_property_enablePointPlacementPriorities, ref _enablePointPlacementPriorities);
			jObject.TrySetSimpleMember(_json_property_enablePolygonFixedPosition, ref _enablePolygonFixedPosition);
			jObject.TrySetSimpleMember(_json_property_enableSecondaryOffset, ref _enableSecondaryOffset);
			jObject.TrySetSimpleMember(_json_property_featureWeight, ref _featureWeight);
			jObject.TrySetSimpleMember(_json_property_fontHeightReductionLimit, ref _fontHeightReductionLimit);
			jObject.TrySetSimpleMember(_json_property_fontHeightReductionStep, ref _fontHeightReductionStep);
			jObject.TrySetSimpleMember(_json_property_fontWidthReductionLimit, ref _fontWidthReductionLimit);
			jObject.TrySetSimpleMember(_json_property_fontWidthReductionStep, ref _fontWidthReductionStep);
			jObject.TrySetSimpleMember(_json_property_graticuleAlignment, ref _graticuleAlignment);
			jObject.TrySetEnumMember(_json_property_graticuleAlignmentType, ref _graticuleAlignmentType);
			jObject.TrySetSimpleMember(_json_property_isLabelBufferHardConstraint, ref _isLabelBufferHardConstraint);
			jObject.TrySetSimpleMember(_json_property_isMinimumSizeBasedOnArea, ref _isMinimumSizeBasedOnArea);
			jObject.TrySetSimpleMember(_json_property_isOffsetFromFeatureGeometry, ref _isOffsetFromFeatureGeometry);
			jObject.TrySetSimpleMember(_json_property_keyNumberGroupName, ref _keyNumberGroupName);
			jObject.TrySetSimpleMember(_json_property_labelBuffer, ref _labelBuffer);
			jObject.TrySetSimpleMember(_json_property_labelLargestPolygon, ref _labelLargestPolygon);
			jObject.TrySetSimpleMember(_json_property_labelPriority, ref _labelPriority);
			// Stacking properties come back as a CIMMaplexLabelStackingProperties object.
			jObject.TrySetCIMObjectMember<CIMMaplexLabelStackingProperties>(_json_property_labelStackingProperties, ref _labelStackingProperties, settings);
			jObject.TrySetEnumMember(_json_property_lineFeatureType, ref _lineFeatureType);
			jObject.TrySetEnumMember(_json_property_linePlacementMethod, ref _linePlacementMethod);
			jObject.TrySetSimpleMember(_json_property_maximumCharacterSpacing, ref _maximumCharacterSpacing);
			jObject.TrySetSimpleMember(_json_property_maximumLabelOverrun, ref _maximumLabelOverrun);
			jObject.TrySetEnumMember(_json_property_maximumLabelOverrunUnit, ref _maximumLabelOverrunUnit);
			jObject.TrySetSimpleMember(_json_property_maximumWordSpacing, ref _maximumWordSpacing);
			jObject.TrySetSimpleMember(_json_property_measureFromClippedFeatureGeometry, ref _measureFromClippedFeatureGeometry);
			jObject.TrySetSimpleMember(_json_property_minimumEndOfStreetClearance, ref _minimumEndOfStreetClearance);
			jObject.TrySetEnumMember(_json_property_minimumFeatureSizeUnit, ref _minimumFeatureSizeUnit);
			jObject.TrySetSimpleMember(_json_property_minimumRepetitionInterval, ref _minimumRepetitionInterval);
			jObject.TrySetSimpleMember(_json_property_minimumSizeForLabeling, ref _minimumSizeForLabeling);
			jObject.TrySetEnumMember(_json_property_multiPartOption, ref _multiPartOption);
			jObject.TrySetSimpleMember(_json_property_neverRemoveLabel, ref _neverRemoveLabel);
			jObject.TrySetCIMObjectMember<CIMMaplexOffsetAlongLineProperties>(_json_property_offsetAlongLineProperties, ref _offsetAlongLineProperties, settings);
			// PointExternalZonePriorities and PolygonExternalZones share a class but are read from
			// different keys, so each can be present or absent on its own.
			jObject.TrySetCIMObjectMember<CIMMaplexExternalZonePriorities>(_json_property_pointExternalZonePriorities, ref _pointExternalZonePriorities, settings);
			jObject.TrySetEnumMember(_json_property_pointPlacementMethod, ref _pointPlacementMethod);
			jObject.TrySetEnumMember(_json_property_polygonAnchorPointType, ref _polygonAnchorPointType);
			jObject.TrySetSimpleMember(_json_property_polygonBoundaryWeight, ref _polygonBoundaryWeight);
			jObject.TrySetCIMObjectMember<CIMMaplexExternalZonePriorities>(_json_property_polygonExternalZones, ref _polygonExternalZones, settings);
			jObject.TrySetEnumMember(_json_property_polygonFeatureType, ref _polygonFeatureType);
			// Internal zones use their own class, CIMMaplexInternalZonePriorities, passed as the
			// type argument.
			jObject.TrySetCIMObjectMember<CIMMaplexInternalZonePriorities>(_json_property_polygonInternalZones, ref _polygonInternalZones, settings);
			jObject.TrySetEnumMember(_json_property_polygonPlacementMethod, ref _polygonPlacementMethod);
			jObject.TrySetSimpleMember(_json_property_preferHorizontalPlacement, ref _preferHorizontalPlacement);
			jObject.TrySetSimpleMember(_json_property_preferLabelNearJunction, ref _preferLabelNearJunction);
			jObject.TrySetSimpleMember(_json_property_preferLabelNearJunctionClearance, ref _preferLabelNearJunctionClearance);
			jObject.TrySetSimpleMember(_json_property_preferLabelNearMapBorder, ref _preferLabelNearMapBorder);
			jObject.TrySetSimpleMember(_json_property_preferLabelNearMapBorderClearance, ref _preferLabelNearMapBorderClearance);
			jObject.TrySetSimpleMember(_json_property_preferredEndOfStreetClearance, ref _preferredEndOfStreetClearance);
			jObject.TrySetSimpleMember(_json_property_primaryOffset, ref _primaryOffset);
			jObject.TrySetEnumMember(_json_property_primaryOffsetUnit, ref _primaryOffsetUnit);
			jObject.TrySetEnumMember(_json_property_removeAmbiguousLabels, ref _removeAmbiguousLabels);
			jObject.TrySetSimpleMember(_json_property_removeExtraLineBreaks, ref _removeExtraLineBreaks);
			jObject.TrySetSimpleMember(_json_property_removeExtraWhiteSpace, ref _removeExtraWhiteSpace);
			jObject.TrySetSimpleMember(_json_property_repeatLabel, ref _repeatLabel);
			jObject.TrySetEnumMember(_json_property_repetitionIntervalUnit, ref _repetitionIntervalUnit);
			jObject.TrySetCIMObjectMember<CIMMaplexRotationProperties>(_json_property_rotationProperties, ref _rotationProperties, settings);
			jObject.TrySetSimpleMember(_json_property_secondaryOffset, ref _secondaryOffset);
			jObject.TrySetSimpleMember(_json_property_secondaryOffsetMaximum, ref _secondaryOffsetMaximum);
			jObject.TrySetSimpleMember(_json_property_secondaryOffsetMinimum, ref _secondaryOffsetMinimum);
			jObject.TrySetEnumMember(_json_property_secondaryOffsetUnit, ref _secondaryOffsetUnit);
			jObject.TrySetSimpleMember(_json_property_spreadCharacters, ref _spreadCharacters);
			jObject.TrySetSimpleMember(_json_property_spreadWords, ref _spreadWords);
			jObject.TrySetCIMObjectMember<CIMMaplexStrategyPriorities>(_json_property_strategyPriorities, ref _strategyPriorities, settings);
			jObject.TrySetSimpleMember(_json_property_thinDuplicateLabels, ref _thinDuplicateLabels);
			jObject.TrySetSimpleMember(_json_property_thinningDistance, ref _thinningDistance);
			jObject.TrySetEnumMember(_json_property_thinningDistanceUnit, ref _thinningDistanceUnit);
			// The three truncation strings come back under their own keys. When a key is absent, a
			// new instance keeps ".", "aeiou" and null.
			jObject.TrySetSimpleMember(_json_property_truncationMarkerCharacter, ref _truncationMarkerCharacter);
			jObject.TrySetSimpleMember(_json_property_truncationMinimumLength, ref _truncationMinimumLength);
			jObject.TrySetSimpleMember(_json_property_truncationPreferredCharacters, ref _truncationPreferredCharacters);
			jObject.TrySetSimpleMember(_json_property_useExactSymbolOutline, ref _useExactSymbolOutline);
			jObject.TrySetSimpleMember(_json_property_truncationExcludedCharacters, ref _truncationExcludedCharacters);
			jObject.TrySetSimpleMember(_json_property_polygonAnchorPointPerimeterInset, ref _polygonAnchorPointPerimeterInset);
			// The last member read, matching the last one Serialize writes.
			jObject.TrySetEnumMember(_json_property_polygonAnchorPointPerimeterInsetUnit, ref _polygonAnchorPointPerimeterInsetUnit);
		}

		/// <summary>
		/// Builds a new instance from JSON text through JsonUtils, typed to this class. The
		/// settings argument defaults to null and is passed on as it is.
		/// </summary>
		public static CIMMaplexLabelPlacementProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMaplexLabelPlacementProperties>(json, settings);
		}

		/// <summary>
		/// Serializes the whole object, base members included, since JsonUtils receives this
		/// instance and not just this class's part.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a copy made by ProJsonUtils, typed as this class, so callers need no cast.
		/// </summary>
		public CIMMaplexLabelPlacementProperties Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads this class's members by position from a binary stream, right after the base
		/// members, in exactly the order Serialize writes them. There are no names or markers
		/// between values, so one missing, extra or reordered read shifts every field after it.
		/// Every field is overwritten whatever its initializer. If the stream ends early, ReadInt32
		/// and ReadDouble throw EndOfStreamException, and the fields read up to that point have
		/// already been replaced.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The base reads first, matching the point in Serialize where the base writes. The
			// class GUID is not read here.
			base.Deserialize(reader);

			// Every flag is read with ReadVariantBool and the same true argument, the other half
			// of WriteVariantBool in Serialize.
			_alignLabelToLineDirection = reader.ReadVariantBool(true);
			_allowAsymmetricOverrun = reader.ReadVariantBool(true);
			_allowStraddleStacking = reader.ReadVariantBool(true);
			// The as cast gives null instead of throwing when the object read is not a
			// CIMExpressionInfo. A mismatched object therefore leaves this member null.
			_alternateLabelExpressionInfo = reader.ReadCIMObject() as CIMExpressionInfo;
			_avoidOverlappingLabeledPolygonsAsIfHoles = reader.ReadVariantBool(true);
			_avoidPolygonHoles = reader.ReadVariantBool(true);
			_backgroundLabel = reader.ReadVariantBool(true);
			_boundaryLabelingAllowHoles = reader.ReadVariantBool(true);
			_boundaryLabelingAllowSingleSided = reader.ReadVariantBool(true);
			_boundaryLabelingSingleSidedOnLine = reader.ReadVariantBool(true);
			_canAbbreviateLabel = reader.ReadVariantBool(true);
			_canFlipStackedStreetLabel = reader.ReadVariantBool(true);
			_canKeyNumberLabel = reader.ReadVariantBool(true);
			_canOverrunFeature = reader.ReadVariantBool(true);
			_canPlaceLabelOnTopOfFeature = reader.ReadVariantBool(true);
			_canPlaceLabelOutsidePolygon = reader.ReadVariantBool(true);
			_canReduceFontSize = reader.ReadVariantBool(true);
			_canReduceLeading = reader.ReadVariantBool(true);
			_canRemoveOverlappingLabel = reader.ReadVariantBool(true);
			_canShiftPointLabel = reader.ReadVariantBool(true);
			_canStackLabel = reader.ReadVariantBool(true);
			_canTruncateLabel = reader.ReadVariantBool(true);
			_canUseAlternateLabelExpression = reader.ReadVariantBool(true);
			// Enums are stored as 32-bit integers and cast back with no range check. An integer
			// with no named member, say 42, is accepted as it is and written back out as 42.
			_centerLabelAnchorType = (MaplexCenterLabelAnchorType)reader.ReadInt32();
			_connectionType = (MaplexConnectionType)reader.ReadInt32();
			_constrainOffset = (MaplexConstrainOffset)reader.ReadInt32();
			_contourAlignmentType = (MaplexContourAlignmentType)reader.ReadInt32();
			_contourLadderType = (MaplexContourLadderType)reader.ReadInt32();
			_contourMaximumAngle = reader.ReadInt32();
			// Strings are read with a character-count size, the same size type Serialize uses.
			// Using a different size type on one side would misread every field after this one.
			_dictionaryName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_enableConnection = reader.ReadVariantBool(true);
			_enablePointPlacementPriorities = reader.ReadVariantBool(true);
			_enablePolygonFixedPosition = reader.ReadVariantBool(true);
			_enableSecondaryOffset = reader.ReadVariantBool(true);
			_featureWeight = reader.ReadInt32();
			// Each double takes 8 bytes. The four font reduction values come in the same order as
			// in the field list and in Serialize.
			_fontHeightReductionLimit = reader.ReadDouble();
			_fontHeightReductionStep = reader.ReadDouble();
			_fontWidthReductionLimit = reader.ReadDouble();
			_fontWidthReductionStep = reader.ReadDouble();
			_graticuleAlignment = reader.ReadVariantBool(true);
			_graticuleAlignmentType = (MaplexGraticuleAlignmentType)reader.ReadInt32();
			_isLabelBufferHardConstraint = reader.ReadVariantBool(true);
			_isMinimumSizeBasedOnArea = reader.ReadVariantBool(true);
			_isOffsetFromFeatureGeometry = reader.ReadVariantBool(true);
			_keyNumberGroupName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_labelBuffer = reader.ReadInt32();
			_labelLargestPolygon = reader.ReadVariantBool(true);
			_labelPriority = reader.ReadInt32();
			// Stacking properties are read with ReadCIMObject and cast with as, so a mismatched
			// object type gives null.
			_labelStackingProperties = reader.ReadCIMObject() as CIMMaplexLabelStackingProperties;
			_lineFeatureType = (MaplexLineFeatureType)reader.ReadInt32();
			_linePlacementMethod = (MaplexLinePlacementMethod)reader.ReadInt32();
			_maximumCharacterSpacing = reader.ReadDouble();
			_maximumLabelOverrun = reader.ReadDouble();
			_maximumLabelOverrunUnit = (MaplexUnit)reader.ReadInt32();
			_maximumWordSpacing = reader.ReadDouble();
			_measureFromClippedFeatureGeometry = reader.ReadVariantBool(true);
			_minimumEndOfStreetClearance = reader.ReadDouble();
			_minimumFeatureSizeUnit = (MaplexUnit)reader.ReadInt32();
			_minimumRepetitionInterval = reader.ReadDouble();
			_minimumSizeForLabeling = reader.ReadDouble();
			_multiPartOption = (MaplexMultiPartOption)reader.ReadInt32();
			_neverRemoveLabel = reader.ReadVariantBool(true);
			_offsetAlongLineProperties = reader.ReadCIMObject() as CIMMaplexOffsetAlongLineProperties;
			_pointExternalZonePriorities = reader.ReadCIMObject() as CIMMaplexExternalZonePriorities;
			_pointPlacementMethod = (MaplexPointPlacementMethod)reader.ReadInt32();
			_polygonAnchorPointType = (MaplexAnchorPointType)reader.ReadInt32();
			_polygonBoundaryWeight = reader.ReadInt32();
			// PolygonExternalZones has the same class as PointExternalZonePriorities, but it comes
			// from its own position in the stream, after PolygonBoundaryWeight.
			_polygonExternalZones = reader.ReadCIMObject() as CIMMaplexExternalZonePriorities;
			_polygonFeatureType = (MaplexPolygonFeatureType)reader.ReadInt32();
			_polygonInternalZones = reader.ReadCIMObject() as CIMMaplexInternalZonePriorities;
			_polygonPlacementMethod = (MaplexPolygonPlacementMethod)reader.ReadInt32();
			_preferHorizontalPlacement = reader.ReadVariantBool(true);
			_preferLabelNearJunction = reader.ReadVariantBool(true);
			_preferLabelNearJunctionClearance = reader.ReadDouble();
			_preferLabelNearMapBorder = reader.ReadVariantBool(true);
			_preferLabelNearMapBorderClearance = reader.ReadDouble();
			_preferredEndOfStreetClearance = reader.ReadDouble();
			_primaryOffset = reader.ReadDouble();
			_primaryOffsetUnit = (MaplexUnit)reader.ReadInt32();
			_removeAmbiguousLabels = (MaplexRemoveAmbiguousLabelsType)reader.ReadInt32();
			_removeExtraLineBreaks = reader.ReadVariantBool(true);
			_removeExtraWhiteSpace = reader.ReadVariantBool(true);
			_repeatLabel = reader.ReadVariantBool(true);
			_repetitionIntervalUnit = (MaplexUnit)reader.ReadInt32();
			_rotationProperties = reader.ReadCIMObject() as CIMMaplexRotationProperties;
			_secondaryOffset = reader.ReadDouble();
			_secondaryOffsetMaximum = reader.ReadDouble();
			_secondaryOffsetMinimum = reader.ReadDouble();
			_secondaryOffsetUnit = (MaplexUnit)reader.ReadInt32();
			_spreadCharacters = reader.ReadVariantBool(true);
			_spreadWords = reader.ReadVariantBool(true);
			_strategyPriorities = reader.ReadCIMObject() as CIMMaplexStrategyPriorities;
			_thinDuplicateLabels = reader.ReadVariantBool(true);
			_thinningDistance = reader.ReadDouble();
			_thinningDistanceUnit = (MaplexUnit)reader.ReadInt32();
			// The three truncation strings sit at separate positions, with TruncationMinimumLength
			// and UseExactSymbolOutline between them, so any read added here has to keep that
			// spacing.
			_truncationMarkerCharacter = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_truncationMinimumLength = reader.ReadInt32();
			_truncationPreferredCharacters = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_useExactSymbolOutline = reader.ReadVariantBool(true);
			_truncationExcludedCharacters = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The perimeter inset double and its unit are the last values read, and Serialize
			// writes them last as well.
			_polygonAnchorPointPerimeterInset = reader.ReadDouble();
			_polygonAnchorPointPerimeterInsetUnit = (MaplexUnit)reader.ReadInt32();
		}

		/// <summary>
		/// Writes an optional class GUID, then the base members, then this class's members in the
		/// fixed order Deserialize reads them. Booleans use WriteVariantBool, nested objects
		/// WriteCIMObject, and strings a character-count size. Enums are converted to Int32, and
		/// ints and doubles go through BinaryWriter.Write, which takes 4 and 8 bytes. A new member
		/// has to go in at the same position here and in Deserialize.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// writeCLSID defaults to true, so a plain call puts the GUID in front of the record.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base is called with false, so the GUID written above is the only one this call
			// asks for. Base data goes before this class's data, the same order Deserialize reads
			// it.
			base.Serialize(writer, false);

			// Each flag uses WriteVariantBool, which Deserialize reads with ReadVariantBool(true).
			BinaryUtil.WriteVariantBool(_alignLabelToLineDirection, writer);
			BinaryUtil.WriteVariantBool(_allowAsymmetricOverrun, writer);
			BinaryUtil.WriteVariantBool(_allowStraddleStacking, writer);
			// A null nested object is handed to WriteCIMObject like any other. ReadCIMObject on
			// the reading side is where it comes back.
			BinaryUtil.WriteCIMObject(_alternateLabelExpressionInfo, writer);
			BinaryUtil.WriteVariantBool(_avoidOverlappingLabeledPolygonsAsIfHoles, writer);
			BinaryUtil.WriteVariantBool(_avoidPolygonHoles, writer);
			BinaryUtil.WriteVariantBool(_backgroundLabel, writer);
			BinaryUtil.WriteVariantBool(_boundaryLabelingAllowHoles, writer);
			BinaryUtil.WriteVariantBool(_boundaryLabelingAllowSingleSided, writer);
			BinaryUtil.WriteVariantBool(_boundaryLabelingSingleSidedOnLine, writer);
			BinaryUtil.WriteVariantBool(_canAbbreviateLabel, writer);
			BinaryUtil.WriteVariantBool(_canFlipStackedStreetLabel, writer);
			BinaryUtil.WriteVariantBool(_canKeyNumberLabel, writer);
			BinaryUtil.WriteVariantBool(_canOverrunFeature, writer);
			BinaryUtil.WriteVariantBool(_canPlaceLabelOnTopOfFeature, writer);
			BinaryUtil.WriteVariantBool(_canPlaceLabelOutsidePolygon, writer);
			BinaryUtil.WriteVariantBool(_canReduceFontSize, writer);
			BinaryUtil.WriteVariantBool(_canReduceLeading, writer);
			BinaryUtil.WriteVariantBool(_canRemoveOverlappingLabel, writer);
			BinaryUtil.WriteVariantBool(_canShiftPointLabel, writer);
			BinaryUtil.WriteVariantBool(_canStackLabel, writer);
			BinaryUtil.WriteVariantBool(_canTruncateLabel, writer);
			BinaryUtil.WriteVariantBool(_canUseAlternateLabelExpression, writer);
			// Converting to Int32 selects the 4-byte Write overload that ReadInt32 in Deserialize
			// expects.
			writer.Write(Convert.ToInt32(_centerLabelAnchorType));
			writer.Write(Convert.ToInt32(_connectionType));
			writer.Write(Convert.ToInt32(_constrainOffset));
			writer.Write(Convert.ToInt32(_contourAlignmentType));
			writer.Write(Convert.ToInt32(_contourLadderType));
			// ContourMaximumAngle is already an int, so it is written directly as 4 bytes with no
			// conversion.
			writer.Write(_contourMaximumAngle);
			// This uses the same character-count size type as BinaryUtil.ReadString in
			// Deserialize.
			BinaryUtil.WriteString(_dictionaryName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_enableConnection, writer);
			BinaryUtil.WriteVariantBool(_enablePointPlacementPriorities, writer);
			BinaryUtil.WriteVariantBool(_enablePolygonFixedPosition, writer);
			BinaryUtil.WriteVariantBool(_enableSecondaryOffset, writer);
			// From FeatureWeight to FontWidthReductionStep, the record holds one 4-byte int
			// followed by four 8-byte doubles, 36 bytes in all.
			writer.Write(_featureWeight);
			writer.Write(_fontHeightReductionLimit);
			writer.Write(_fontHeightReductionStep);
			writer.Write(_fontWidthReductionLimit);
			writer.Write(_fontWidthReductionStep);
			BinaryUtil.WriteVariantBool(_graticuleAlignment, writer);
			writer.Write(Convert.ToInt32(_graticuleAlignmentType));
			BinaryUtil.WriteVariantBool(_isLabelBufferHardConstraint, writer);
			BinaryUtil.WriteVariantBool(_isMinimumSizeBasedOnArea, writer);
			BinaryUtil.WriteVariantBool(_isOffsetFromFeatureGeometry, writer);
			BinaryUtil.WriteString(_keyNumberGroupName, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_labelBuffer);
			BinaryUtil.WriteVariantBool(_labelLargestPolygon, writer);
			writer.Write(_labelPriority);
			// Stacking properties sit between LabelPriority and LineFeatureType, the same place
			// ReadCIMObject reads them.
			BinaryUtil.WriteCIMObject(_labelStackingProperties, writer);
			writer.Write(Convert.ToInt32(_lineFeatureType));
			writer.Write(Convert.ToInt32(_linePlacementMethod));
			writer.Write(_maximumCharacterSpacing);
			writer.Write(_maximumLabelOverrun);
			writer.Write(Convert.ToInt32(_maximumLabelOverrunUnit));
			writer.Write(_maximumWordSpacing);
			BinaryUtil.WriteVariantBool(_measureFromClippedFeatureGeometry, writer);
			writer.Write(_minimumEndOfStreetClearance);
			writer.Write(Convert.ToInt32(_minimumFeatureSizeUnit));
			writer.Write(_minimumRepetitionInterval);
			writer.Write(_minimumSizeForLabeling);
			writer.Write(Convert.ToInt32(_multiPartOption));
			BinaryUtil.WriteVariantBool(_neverRemoveLabel, writer);
			BinaryUtil.WriteCIMObject(_offsetAlongLineProperties, writer);
			BinaryUtil.WriteCIMObject(_pointExternalZonePriorities, writer);
			writer.Write(Convert.ToInt32(_pointPlacementMethod));
			writer.Write(Convert.ToInt32(_polygonAnchorPointType));
			writer.Write(_polygonBoundaryWeight);
			// The two external zone objects are written at different positions, so swapping these
			// calls would swap the objects on read without any error.
			BinaryUtil.WriteCIMObject(_polygonExternalZones, writer);
			writer.Write(Convert.ToInt32(_polygonFeatureType));
			BinaryUtil.WriteCIMObject(_polygonInternalZones, writer);
			writer.Write(Convert.ToInt32(_polygonPlacementMethod));
			BinaryUtil.WriteVariantBool(_preferHorizontalPlacement, writer);
			BinaryUtil.WriteVariantBool(_preferLabelNearJunction, writer);
			writer.Write(_preferLabelNearJunctionClearance);
			BinaryUtil.WriteVariantBool(_preferLabelNearMapBorder, writer);
			writer.Write(_preferLabelNearMapBorderClearance);
			writer.Write(_preferredEndOfStreetClearance);
			writer.Write(_primaryOffset);
			writer.Write(Convert.ToInt32(_primaryOffsetUnit));
			writer.Write(Convert.ToInt32(_removeAmbiguousLabels));
			BinaryUtil.WriteVariantBool(_removeExtraLineBreaks, writer);
			BinaryUtil.WriteVariantBool(_removeExtraWhiteSpace, writer);
			BinaryUtil.WriteVariantBool(_repeatLabel, writer);
			writer.Write(Convert.ToInt32(_repetitionIntervalUnit));
			BinaryUtil.WriteCIMObject(_rotationProperties, writer);
			writer.Write(_secondaryOffset);
			writer.Write(_secondaryOffsetMaximum);
			writer.Write(_secondaryOffsetMinimum);
			writer.Write(Convert.ToInt32(_secondaryOffsetUnit));
			BinaryUtil.WriteVariantBool(_spreadCharacters, writer);
			BinaryUtil.WriteVariantBool(_spreadWords, writer);
			BinaryUtil.WriteCIMObject(_strategyPriorities, writer);
			BinaryUtil.WriteVariantBool(_thinDuplicateLabels, writer);
			writer.Write(_thinningDistance);
			writer.Write(Convert.ToInt32(_thinningDistanceUnit));
			// The truncation strings are written with the same size type as the other strings, and
			// their positions here match Deserialize.
			BinaryUtil.WriteString(_truncationMarkerCharacter, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_truncationMinimumLength);
			BinaryUtil.WriteString(_truncationPreferredCharacters, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_useExactSymbolOutline, writer);
			BinaryUtil.WriteString(_truncationExcludedCharacters, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_polygonAnchorPointPerimeterInset);
			// The last value in the record. Anything added after it must also be read after
			// PolygonAnchorPointPerimeterInsetUnit in Deserialize.
			writer.Write(Convert.ToInt32(_polygonAnchorPointPerimeterInsetUnit));
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// XML element names. Besides naming elements in ReadXmlElement and WriteXmlElements, each
		/// one is the name the matching setter passes to RaisePropertyChanged, so listeners see
		/// these PascalCase names rather than the JSON names.
		/// </summary>
		const string _xml_element_AlignLabelToLineDirection = "AlignLabelToLineDirection";
		const string _xml_element_AllowAsymmetricOverrun = "AllowAsymmetricOverrun";
		const string _xml_element_AllowStraddleStacking = "AllowStraddleStacking";
		const string _xml_element_AlternateLabelExpressionInfo = "AlternateLabelExpressionInfo";
		const string _xml_element_AvoidOverlappingLabeledPolygonsAsIfHoles = "AvoidOverlappingLabeledPolygonsAsIfHoles";
		const string _xml_element_AvoidPolygonHoles = "AvoidPolygonHoles";
		const string _xml_element_BackgroundLabel = "BackgroundLabel";
		const string _xml_element_BoundaryLabelingAllowHoles = "BoundaryLabelingAllowHoles";
		const string _xml_element_BoundaryLabelingAllowSingleSided = "BoundaryLabelingAllowSingleSided";
		const string _xml_element_BoundaryLabelingSingleSidedOnLine = "BoundaryLabelingSingleSidedOnLine";
		const string _xml_element_CanAbbreviateLabel = "CanAbbreviateLabel";
		const string _xml_element_CanFlipStackedStreetLabel = "CanFlipStackedStreetLabel";
		const string _xml_element_CanKeyNumberLabel = "CanKeyNumberLabel";
		const string _xml_element_CanOverrunFeature = "CanOverrunFeature";
		const string _xml_element_CanPlaceLabelOnTopOfFeature = "CanPlaceLabelOnTopOfFeature";
		const string _xml_element_CanPlaceLabelOutsidePolygon = "CanPlaceLabelOutsidePolygon";
		const string _xml_element_CanReduceFontSize = "CanReduceFontSize";
		const string _xml_element_CanReduceLeading = "CanReduceLeading";
		const string _xml_element_CanRemoveOverlappingLabel = "CanRemoveOverlappingLabel";
		const string _xml_element_CanShiftPointLabel = "CanShiftPointLabel";
		const string _xml_element_CanStackLabel = "CanStackLabel";
		const string _xml_element_CanTruncateLabel = "CanTruncateLabel";
		const string _xml_element_CanUseAlternateLabelExpression = "CanUseAlternateLabelExpression";
		const string _xml_element_CenterLabelAnchorType = "CenterLabelAnchorType";
		const string _xml_element_ConnectionType = "ConnectionType";
		const string _xml_element_ConstrainOffset = "ConstrainOffset";
		const string _xml_element_ContourAlignmentType = "ContourAlignmentType";
		const string _xml_element_ContourLadderType = "ContourLadderType";
		const string _xml_element_ContourMaximumAngle = "ContourMaximumAngle";
		const string _xml_element_DictionaryName = "DictionaryName";
		const string _xml_element_EnableConnection = "EnableConnection";
		const string _xml_element_EnablePointPlacementPriorities = "EnablePointPlacementPriorities";
		const string _xml_element_EnablePolygonFixedPosition = "EnablePolygonFixedPosition";
		const string _xml_element_EnableSecondaryOffset = "EnableSecondaryOffset";
		const string _xml_element_FeatureWeight = "FeatureWeight";
		const string _xml_element_FontHeightReductionLimit = "FontHeightReductionLimit";
		const string _xml_element_FontHeightReductionStep = "FontHeightReductionStep";
		const string _xml_element_FontWidthReductionLimit = "FontWidthReductionLimit";
		const string _xml_element_FontWidthReductionStep = "FontWidthReductionStep";
		const string _xml_element_GraticuleAlignment = "GraticuleAlignment";
		const string _xml_element_GraticuleAlignmentType = "GraticuleAlignmentType";
		const string _xml_element_IsLabelBufferHardConstraint = "IsLabelBufferHardConstraint";
		const string _xml_element_IsMinimumSizeBasedOnArea = "IsMinimumSizeBasedOnArea";
		const string _xml_element_IsOffsetFromFeatureGeometry = "IsOffsetFromFeatureGeometry";
		const string _xml_element_KeyNumberGroupName = "KeyNumberGroupName";
		const string _xml_element_LabelBuffer = "LabelBuffer";
		const string _xml_element_LabelLargestPolygon = "LabelLargestPolygon";
		const string _xml_element_LabelPriority = "LabelPriority";
		const string _xml_element_LabelStackingProperties = "LabelStackingProperties";
		const string _xml_element_LineFeatureType = "LineFeatureType";
		const string _xml_element_LinePlacementMethod = "LinePlacementMethod";
		const string _xml_element_MaximumCharacterSpacing = "MaximumCharacterSpacing";
		const string _xml_element_MaximumLabelOverrun = "MaximumLabelOverrun";
		const string _xml_element_MaximumLabelOverrunUnit = "MaximumLabelOverrunUnit";
		const string _xml_element_MaximumWordSpacing = "MaximumWordSpacing";
		const string _xml_element_MeasureFromClippedFeatureGeometry = "MeasureFromClippedFeatureGeometry";
		const string _xml_element_MinimumEndOfStreetClearance = "MinimumEndOfStreetClearance";
		const string _xml_element_MinimumFeatureSizeUnit = "MinimumFeatureSizeUnit";
		const string _xml_element_MinimumRepetitionInterval = "MinimumRepetitionInterval";
		const string _xml_element_MinimumSizeForLabeling = "MinimumSizeForLabeling";
		const string _xml_element_MultiPartOption = "MultiPartOption";
		const string _xml_element_NeverRemoveLabel = "NeverRemoveLabel";
		const string _xml_element_OffsetAlongLineProperties = "OffsetAlongLineProperties";
		const string _xml_element_PointExternalZonePriorities = "PointExternalZonePriorities";
		const string _xml_element_PointPlacementMethod = "PointPlacementMethod";
		const string _xml_element_PolygonAnchorPointType = "PolygonAnchorPointType";
		const string _xml_element_PolygonBoundaryWeight = "PolygonBoundaryWeight";
		const string _xml_element_PolygonExternalZones = "PolygonExternalZones";
		const string _xml_element_PolygonFeatureType = "PolygonFeatureType";
		const string _xml_element_PolygonInternalZones = "PolygonInternalZones";
		const string _xml_element_PolygonPlacementMethod = "PolygonPlacementMethod";
		const string _xml_element_PreferHorizontalPlacement = "PreferHorizontalPlacement";
		const string _xml_element_PreferLabelNearJunction = "PreferLabelNearJunction";
		const string _xml_element_PreferLabelNearJunctionClearance = "PreferLabelNearJunctionClearance";
		const string _xml_element_PreferLabelNearMapBorder = "PreferLabelNearMapBorder";
		const string _xml_element_PreferLabelNearMapBorderClearance = "PreferLabelNearMapBorderClearance";
		const string _xml_element_PreferredEndOfStreetClearance = "PreferredEndOfStreetClearance";
		const string _xml_element_PrimaryOffset = "PrimaryOffset";
		const string _xml_element_PrimaryOffsetUnit = "PrimaryOffsetUnit";
		const string _xml_element_RemoveAmbiguousLabels = "RemoveAmbiguousLabels";
		const string _xml_element_RemoveExtraLineBreaks = "RemoveExtraLineBreaks";
		const string _xml_element_RemoveExtraWhiteSpace = "RemoveExtraWhiteSpace";
		const string _xml_element_RepeatLabel = "RepeatLabel";
		const string _xml_element_RepetitionIntervalUnit = "RepetitionIntervalUnit";
		const string _xml_element_RotationProperties = "RotationProperties";
		const string _xml_element_SecondaryOffset = "SecondaryOffset";
		const string _xml_element_SecondaryOffsetMaximum = "SecondaryOffsetMaximum";
		const string _xml_element_SecondaryOffsetMinimum = "SecondaryOffsetMinimum";
		const string _xml_element_SecondaryOffsetUnit = "SecondaryOffsetUnit";
		const string _xml_element_SpreadCharacters = "SpreadCharacters";
		const string _xml_element_SpreadWords = "SpreadWords";
		const string _xml_element_StrategyPriorities = "StrategyPriorities";
		const string _xml_element_ThinDuplicateLabels = "ThinDuplicateLabels";
		const string _xml_element_ThinningDistance = "ThinningDistance";
		const string _xml_element_ThinningDistanceUnit = "ThinningDistanceUnit";
		const string _xml_element_TruncationMarkerCharacter = "TruncationMarkerCharacter";
		const string _xml_element_TruncationMinimumLength = "TruncationMinimumLength";
		const string _xml_element_TruncationPreferredCharacters = "TruncationPreferredCharacters";
		const string _xml_element_UseExactSymbolOutline = "UseExactSymbolOutline";
		/// <summary>
		/// These last constants follow the same non-alphabetical order as the readers and writers.
		/// </summary>
		const string _xml_element_TruncationExcludedCharacters = "TruncationExcludedCharacters";
		const string _xml_element_PolygonAnchorPointPerimeterInset = "PolygonAnchorPointPerimeterInset";
		const string _xml_element_PolygonAnchorPointPerimeterInsetUnit = "PolygonAnchorPointPerimeterInsetUnit";

		/// <summary>
		/// JSON property names, the camel-case form of the XML names. Serialize and the JSON
		/// Deserialize use them as keys.
		/// </summary>
		const string _json_property_alignLabelToLineDirection = "alignLabelToLineDirection";
		const string _json_property_allowAsymmetricOverrun = "allowAsymmetricOverrun";
		const string _json_property_allowStraddleStacking = "allowStraddleStacking";
		const string _json_property_alternateLabelExpressionInfo = "alternateLabelExpressionInfo";
		const string _json_property_avoidOverlappingLabeledPolygonsAsIfHoles = "avoidOverlappingLabeledPolygonsAsIfHoles";
		const string _json_property_avoidPolygonHoles = "avoidPolygonHoles";
		const string _json_property_backgroundLabel = "backgroundLabel";
		const string _json_property_boundaryLabelingAllowHoles = "boundaryLabelingAllowHoles";
		const string _json_property_boundaryLabelingAllowSingleSided = "boundaryLabelingAllowSingleSided";
		const string _json_property_boundaryLabelingSingleSidedOnLine = "boundaryLabelingSingleSidedOnLine";
		const string _json_property_canAbbreviateLabel = "canAbbreviateLabel";
		const string _json_property_canFlipStackedStreetLabel = "canFlipStackedStreetLabel";
		const string _json_property_canKeyNumberLabel = "canKeyNumberLabel";
		const string _json_property_canOverrunFeature = "canOverrunFeature";
		const string _json_property_canPlaceLabelOnTopOfFeature = "canPlaceLabelOnTopOfFeature";
		const string _json_property_canPlaceLabelOutsidePolygon = "canPlaceLabelOutsidePolygon";
		const string _json_property_canReduceFontSize = "canReduceFontSize";
		const string _json_property_canReduceLeading = "canReduceLeading";
		const string _json_property_canRemoveOverlappingLabel = "canRemoveOverlappingLabel";
		const string _json_property_canShiftPointLabel = "canShiftPointLabel";
		const string _json_property_canStackLabel = "canStackLabel";
		const string _json_property_canTruncateLabel = "canTruncateLabel";
		const string _json_property_canUseAlternateLabelExpression = "canUseAlternateLabelExpression";
		const string _json_property_centerLabelAnchorType = "centerLabelAnchorType";
		const string _json_property_connectionType = "connectionType";
		const string _json_property_constrainOffset = "constrainOffset";
		const string _json_property_contourAlignmentType = "contourAlignmentType";
		const string _json_property_contourLadderType = "contourLadderType";
		const string _json_property_contourMaximumAngle = "contourMaximumAngle";
		const string _json_property_dictionaryName = "dictionaryName";
		const string _json_property_enableConnection = "enableConnection";
		const string _json_property_enablePointPlacementPriorities = "enablePointPlacementPriorities";
		const string _json_property_enablePolygonFixedPosition = "enablePolygonFixedPosition";
		const string _json_property_enableSecondaryOffset = "enableSecondaryOffset";
		const string _json_property_featureWeight = "featureWeight";
		const string _json_property_fontHeightReductionLimit = "fontHeightReductionLimit";
		const string _json_property_fontHeightReductionStep = "fontHeightReductionStep";
		const string _json_property_fontWidthReductionLimit = "fontWidthReductionLimit";
		const string _json_property_fontWidthReductionStep = "fontWidthReductionStep";
		const string _json_property_graticuleAlignment = "graticuleAlignment";
		const string _json_property_graticuleAlignmentType = "graticuleAlignmentType";
		const string _json_property_isLabelBufferHardConstraint = "isLabelBufferHardConstraint";
		const string _json_property_isMinimumSizeBasedOnArea = "isMinimumSizeBasedOnArea";
		const string _json_property_isOffsetFromFeatureGeometry = "isOffsetFromFeatureGeometry";
		const string _json_property_keyNumberGroupName = "keyNumberGroupName";
		const string _json_property_labelBuffer = "labelBuffer";
		const string _json_property_labelLargestPolygon = "labelLargestPolygon";
		const string _json_property_labelPriority = "labelPriority";
		const string _json_property_labelStackingProperties = "labelStackingProperties";
		const string _json_property_lineFeatureType = "lineFeatureType";
		const string _json_property_linePlacementMethod = "linePlacementMethod";
		const string _json_property_maximumCharacterSpacing = "maximumCharacterSpacing";
		const string _json_property_maximumLabelOverrun = "maximumLabelOverrun";
		const string _json_property_maximumLabelOverrunUnit = "maximumLabelOverrunUnit";
		const string _json_property_maximumWordSpacing = "maximumWordSpacing";
		const string _json_property_measureFromClippedFeatureGeometry = "measureFromClippedFeatureGeometry";
		const string _json_property_minimumEndOfStreetClearance = "minimumEndOfStreetClearance";
		const string _json_property_minimumFeatureSizeUnit = "minimumFeatureSizeUnit";
		const string _json_property_minimumRepetitionInterval = "minimumRepetitionInterval";
		const string _json_property_minimumSizeForLabeling = "minimumSizeForLabeling";
		const string _json_property_multiPartOption = "multiPartOption";
		const string _json_property_neverRemoveLabel = "neverRemoveLabel";
		const string _json_property_offsetAlongLineProperties = "offsetAlongLineProperties";
		const string _json_property_pointExternalZonePriorities = "pointExternalZonePriorities";
		const string _json_property_pointPlacementMethod = "pointPlacementMethod";
		const string _json_property_polygonAnchorPointType = "polygonAnchorPointType";
		const string _json_property_polygonBoundaryWeight = "polygonBoundaryWeight";
		const string _json_property_polygonExternalZones = "polygonExternalZones";
		const string _json_property_polygonFeatureType = "polygonFeatureType";
		const string _json_property_polygonInternalZones = "polygonInternalZones";
		const string _json_property_polygonPlacementMethod = "polygonPlacementMethod";
		const string _json_property_preferHorizontalPlacement = "preferHorizontalPlacement";
		const string _json_property_preferLabelNearJunction = "preferLabelNearJunction";
		const string _json_property_preferLabelNearJunctionClearance = "preferLabelNearJunctionClearance";
		const string _json_property_preferLabelNearMapBorder = "preferLabelNearMapBorder";
		const string _json_property_preferLabelNearMapBorderClearance = "preferLabelNearMapBorderClearance";
		const string _json_property_preferredEndOfStreetClearance = "preferredEndOfStreetClearance";
		const string _json_property_primaryOffset = "primaryOffset";
		const string _json_property_primaryOffsetUnit = "primaryOffsetUnit";
		const string _json_property_removeAmbiguousLabels = "removeAmbiguousLabels";
		const string _json_property_removeExtraLineBreaks = "removeExtraLineBreaks";
		const string _json_property_removeExtraWhiteSpace = "removeExtraWhiteSpace";
		const string _json_property_repeatLabel = "repeatLabel";
		const string _json_property_repetitionIntervalUnit = "repetitionIntervalUnit";
		const string _json_property_rotationProperties = "rotationProperties";
		const string _json_property_secondaryOffset = "secondaryOffset";
		const string _json_property_secondaryOffsetMaximum = "secondaryOffsetMaximum";
		const string _json_property_secondaryOffsetMinimum = "secondaryOffsetMinimum";
		const string _json_property_secondaryOffsetUnit = "secondaryOffsetUnit";
		const string _json_property_spreadCharacters = "spreadCharacters";
		const string _json_property_spreadWords = "spreadWords";
		const string _json_property_strategyPriorities = "strategyPriorities";
		const string _json_property_thinDuplicateLabels = "thinDuplicateLabels";
		const string _json_property_thinningDistance = "thinningDistance";
		const string _json_property_thinningDistanceUnit = "thinningDistanceUnit";
		const string _json_property_truncationMarkerCharacter = "truncationMarkerCharacter";
		const string _json_property_truncationMinimumLength = "truncationMinimumLength";
		const string _json_property_truncationPreferredCharacters = "truncationPreferredCharacters";
		const string _json_property_useExactSymbolOutline = "useExactSymbolOutline";
		const string _json_property_truncationExcludedCharacters = "truncationExcludedCharacters";
		const string _json_property_polygonAnchorPointPerimeterInset = "polygonAnchorPointPerimeterInset";
		const string _json_property_polygonAnchorPointPerimeterInsetUnit = "polygonAnchorPointPerimeterInsetUnit";

		/// <summary>
		/// The explicit false equals the value a bool field gets anyway. The JSON writer's default
		/// argument for it is also false.
		/// </summary>
		bool _alignLabelToLineDirection = false;
		bool _allowAsymmetricOverrun;
		bool _allowStraddleStacking;
		/// <summary>
		/// Nested objects start null. No code here creates them, so they stay null until a setter
		/// or one of the readers assigns one.
		/// </summary>
		CIMExpressionInfo _alternateLabelExpressionInfo;
		bool _avoidOverlappingLabeledPolygonsAsIfHoles;
		/// <summary>
		/// Starts true. Serialize uses the same true as the default for avoidPolygonHoles.
		/// </summary>
		bool _avoidPolygonHoles = true;
		bool _backgroundLabel;
		bool _boundaryLabelingAllowHoles;
		bool _boundaryLabelingAllowSingleSided;
		bool _boundaryLabelingSingleSidedOnLine;
		bool _canAbbreviateLabel;
		bool _canFlipStackedStreetLabel;
		bool _canKeyNumberLabel;
		/// <summary>
		/// CanOverrunFeature starts true, one of eight flags that do.
		/// </summary>
		bool _canOverrunFeature = true;
		bool _canPlaceLabelOnTopOfFeature;
		bool _canPlaceLabelOutsidePolygon = true;
		bool _canReduceFontSize;
		bool _canReduceLeading;
		bool _canRemoveOverlappingLabel = true;
		bool _canShiftPointLabel;
		bool _canStackLabel = true;
		bool _canTruncateLabel;
		bool _canUseAlternateLabelExpression;
		/// <summary>
		/// An enum field with no initializer starts at the value whose underlying integer is 0. A
		/// binary record with 0 in this slot gives the same value.
		/// </summary>
		MaplexCenterLabelAnchorType _centerLabelAnchorType;
		/// <summary>
		/// Starts as Unambiguous rather than the zero value, and the XML and JSON readers keep that
		/// value when the member is absent.
		/// </summary>
		MaplexConnectionType _connectionType = MaplexConnectionType.Unambiguous;
		MaplexConstrainOffset _constrainOffset;
		MaplexContourAlignmentType _contourAlignmentType = MaplexContourAlignmentType.Page;
		MaplexContourLadderType _contourLadderType = MaplexContourLadderType.Straight;
		/// <summary>
		/// Starts at 90, the same number Serialize passes as the JSON default.
		/// </summary>
		int _contourMaximumAngle = 90;
        /// <summary>
        /// Starts null. The JSON writer sends it through the string overload.
        /// </summary>
        string _dictionaryName = null;
		bool _enableConnection = true;
		bool _enablePointPlacementPriorities;
		bool _enablePolygonFixedPosition;
		bool _enableSecondaryOffset;
		/// <summary>
		/// Starts at 100. Serialize passes 100 as its JSON default.
		/// </summary>
		int _featureWeight = 100;
		/// <summary>
		/// The font reduction fields start at 4.0, 0.5, 90.0 and 5.0, and Serialize repeats these
		/// numbers as defaults.
		/// </summary>
		double _fontHeightReductionLimit = 4.0;
		double _fontHeightReductionStep = 0.5;
		double _fontWidthReductionLimit = 90.0;
		double _fontWidthReductionStep = 5.0;
		bool _graticuleAlignment;
		MaplexGraticuleAlignmentType _graticuleAlignmentType;
		bool _isLabelBufferHardConstraint;
		bool _isMinimumSizeBasedOnArea;
		bool _isOffsetFromFeatureGeometry;
        string _keyNumberGroupName = null;
		/// <summary>
		/// Starts at 15, the same number as its JSON default.
		/// </summary>
		int _labelBuffer = 15;
		bool _labelLargestPolygon = true;
		/// <summary>
		/// Starts at -1. Serialize uses -1 as its default too.
		/// </summary>
		int _labelPriority = -1;
		CIMMaplexLabelStackingProperties _labelStackingProperties;
		MaplexLineFeatureType _lineFeatureType;
		/// <summary>
		/// Starts as OffsetCurvedFromLine instead of the enum's zero value.
		/// </summary>
		MaplexLinePlacementMethod _linePlacementMethod = MaplexLinePlacementMethod.OffsetCurvedFromLine;
		double _maximumCharacterSpacing;
		/// <summary>
		/// Starts at 36.0, with its unit starting as Point.
		/// </summary>
		double _maximumLabelOverrun = 36.0;
		MaplexUnit _maximumLabelOverrunUnit = MaplexUnit.Point;
		double _maximumWordSpacing;
		bool _measureFromClippedFeatureGeometry;
		double _minimumEndOfStreetClearance;
		MaplexUnit _minimumFeatureSizeUnit;
		double _minimumRepetitionInterval;
		double _minimumSizeForLabeling;
		/// <summary>
		/// Starts as OneLabelPerPart.
		/// </summary>
		MaplexMultiPartOption _multiPartOption = MaplexMultiPartOption.OneLabelPerPart;
		bool _neverRemoveLabel;
		CIMMaplexOffsetAlongLineProperties _offsetAlongLineProperties;
		CIMMaplexExternalZonePriorities _pointExternalZonePriorities;
		MaplexPointPlacementMethod _pointPlacementMethod;
		MaplexAnchorPointType _polygonAnchorPointType;
		/// <summary>
		/// Starts at 200, matching its JSON default.
		/// </summary>
		int _polygonBoundaryWeight = 200;
		CIMMaplexExternalZonePriorities _polygonExternalZones;
		MaplexPolygonFeatureType _polygonFeatureType;
		CIMMaplexInternalZonePriorities _polygonInternalZones;
		/// <summary>
		/// Starts as CurvedInPolygon.
		/// </summary>
		MaplexPolygonPlacementMethod _polygonPlacementMethod = MaplexPolygonPlacementMethod.CurvedInPolygon;
		bool _preferHorizontalPlacement;
		bool _preferLabelNearJunction;
		double _preferLabelNearJunctionClearance;
		bool _preferLabelNearMapBorder;
		double _preferLabelNearMapBorderClearance;
		double _preferredEndOfStreetClearance;
		/// <summary>
		/// Starts at 1.0, with PrimaryOffsetUnit starting as Point.
		/// </summary>
		double _primaryOffset = 1.0;
		MaplexUnit _primaryOffsetUnit = MaplexUnit.Point;
		MaplexRemoveAmbiguousLabelsType _removeAmbiguousLabels;
		bool _removeExtraLineBreaks;
		/// <summary>
		/// Starts true, unlike RemoveExtraLineBreaks above it.
		/// </summary>
		bool _removeExtraWhiteSpace = true;
		bool _repeatLabel;
		MaplexUnit _repetitionIntervalUnit;
		CIMMaplexRotationProperties _rotationProperties;
		/// <summary>
		/// Starts at 100.0, with SecondaryOffsetUnit starting as Percentage. The minimum and
		/// maximum start at 0.
		/// </summary>
		double _secondaryOffset = 100.0;
		double _secondaryOffsetMaximum;
		double _secondaryOffsetMinimum;
		MaplexUnit _secondaryOffsetUnit = MaplexUnit.Percentage;
		bool _spreadCharacters;
		bool _spreadWords;
		CIMMaplexStrategyPriorities _strategyPriorities;
		bool _thinDuplicateLabels;
		double _thinningDistance;
		MaplexUnit _thinningDistanceUnit;
		/// <summary>
		/// The truncation marker starts as ".", and the preferred characters that follow start as
		/// "aeiou".
		/// </summary>
		string _truncationMarkerCharacter = ".";
		int _truncationMinimumLength = 1;
		string _truncationPreferredCharacters = "aeiou";
		bool _useExactSymbolOutline;
		/// <summary>
		/// Has no initializer, so it starts null, unlike the other two truncation strings.
		/// </summary>
		string _truncationExcludedCharacters;
		double _polygonAnchorPointPerimeterInset;
		/// <summary>
		/// Starts as Point. Its inset value, just above, starts at 0.
		/// </summary>
		MaplexUnit _polygonAnchorPointPerimeterInsetUnit = MaplexUnit.Point;



		#endregion

		#region Public Properties

		/// <summary>
		/// Every property has this shape. The setter stores the value without comparing it to the
		/// old one and then raises a change notification named by the XML element constant, so
		/// assigning the same value twice raises two notifications.
		/// </summary>
		public bool AlignLabelToLineDirection { get => _alignLabelToLineDirection; set { _alignLabelToLineDirection = value; RaisePropertyChanged(_xml_element_AlignLabelToLineDirection); } }

		public bool AllowAsymmetricOverrun { get => _allowAsymmetricOverrun; set { _allowAsymmetricOverrun = value; RaisePropertyChanged(_xml_element_AllowAsymmetricOverrun); } }

		public bool AllowStraddleStacking { get => _allowStraddleStacking; set { _allowStraddleStacking = value; RaisePropertyChanged(_xml_element_AllowStraddleStacking); } }

		/// <summary>
		/// The setter keeps the caller's reference. Later changes made through that reference show
		/// up in what this object serializes.
		/// </summary>
		public CIMExpressionInfo AlternateLabelExpressionInfo { get => _alternateLabelExpressionInfo; set { _alternateLabelExpressionInfo = value; RaisePropertyChanged(_xml_element_AlternateLabelExpressionInfo); } }

		public bool AvoidOverlappingLabeledPolygonsAsIfHoles { get => _avoidOverlappingLabeledPolygonsAsIfHoles; set { _avoidOverlappingLabeledPolygonsAsIfHoles = value; RaisePropertyChanged(_xml_element_AvoidOverlappingLabeledPolygonsAsIfHoles); } }

		public bool AvoidPolygonHoles { get => _avoidPolygonHoles; set { _avoidPolygonHoles = value; RaisePropertyChanged(_xml_element_AvoidPolygonHoles); } }

		public bool BackgroundLabel { get => _backgroundLabel; set { _backgroundLabel = value; RaisePropertyChanged(_xml_element_BackgroundLabel); } }

		public bool BoundaryLabelingAllowHoles { get => _boundaryLabelingAllowHoles; set { _boundaryLabelingAllowHoles = value; RaisePropertyChanged(_xml_element_BoundaryLabelingAllowHoles); } }

		public bool BoundaryLabelingAllowSingleSided { get => _boundaryLabelingAllowSingleSided; set { _boundaryLabelingAllowSingleSided = value; RaisePropertyChanged(_xml_element_BoundaryLabelingAllowSingleSided); } }

		public bool BoundaryLabelingSingleSidedOnLine { get => _boundaryLabelingSingleSidedOnLine; set { _boundaryLabelingSingleSidedOnLine = value; RaisePropertyChanged(_xml_element_BoundaryLabelingSingleSidedOnLine); } }

		public bool CanAbbreviateLabel { get => _canAbbreviateLabel; set { _canAbbreviateLabel = value; RaisePropertyChanged(_xml_element_CanAbbreviateLabel); } }

		public bool CanFlipStackedStreetLabel { get => _canFlipStackedStreetLabel; set { _canFlipStackedStreetLabel = value; RaisePropertyChanged(_xml_element_CanFlipStackedStreetLabel); } }

		public bool CanKeyNumberLabel { get => _canKeyNumberLabel; set { _canKeyNumberLabel = value; RaisePropertyChanged(_xml_element_CanKeyNumberLabel); } }

		public bool CanOverrunFeature { get => _canOverrunFeature; set { _canOverrunFeature = value; RaisePropertyChanged(_xml_element_CanOverrunFeature); } }

		public bool CanPlaceLabelOnTopOfFeature { get => _canPlaceLabelOnTopOfFeature; set { _canPlaceLabelOnTopOfFeature = value; RaisePropertyChanged(_xml_element_CanPlaceLabelOnTopOfFeature); } }

		public bool CanPlaceLabelOutsidePolygon { get => _canPlaceLabelOutsidePolygon; set { _canPlaceLabelOutsidePolygon = value; RaisePropertyChanged(_xml_element_CanPlaceLabelOutsidePolygon); } }

		public bool CanReduceFontSize { get => _canReduceFontSize; set { _canReduceFontSize = value; RaisePropertyChanged(_xml_element_CanReduceFontSize); } }

		public bool CanReduceLeading { get => _canReduceLeading; set { _canReduceLeading = value; RaisePropertyChanged(_xml_element_CanReduceLeading); } }

		public bool CanRemoveOverlappingLabel { get => _canRemoveOverlappingLabel; set { _canRemoveOverlappingLabel = value; RaisePropertyChanged(_xml_element_CanRemoveOverlappingLabel); } }

		public bool CanShiftPointLabel { get => _canShiftPointLabel; set { _canShiftPointLabel = value; RaisePropertyChanged(_xml_element_CanShiftPointLabel); } }

		public bool CanStackLabel { get => _canStackLabel; set { _canStackLabel = value; RaisePropertyChanged(_xml_element_CanStackLabel); } }

		public bool CanTruncateLabel { get => _canTruncateLabel; set { _canTruncateLabel = value; RaisePropertyChanged(_xml_element_CanTruncateLabel); } }

		public bool CanUseAlternateLabelExpression { get => _canUseAlternateLabelExpression; set { _canUseAlternateLabelExpression = value; RaisePropertyChanged(_xml_element_CanUseAlternateLabelExpression); } }

		/// <summary>
		/// Enum setters accept any value of the type, including integers cast to it that have no
		/// named member. Serialize writes such a value to JSON as its number.
		/// </summary>
		public MaplexCenterLabelAnchorType CenterLabelAnchorType { get => _centerLabelAnchorType; set { _centerLabelAnchorType = value; RaisePropertyChanged(_xml_element_CenterLabelAnchorType); } }

		public MaplexConnectionType ConnectionType { get => _connectionType; set { _connectionType = value; RaisePropertyChanged(_xml_element_ConnectionType); } }

		public MaplexConstrainOffset ConstrainOffset { get => _constrainOffset; set { _constrainOffset = value; RaisePropertyChanged(_xml_element_ConstrainOffset); } }

		public MaplexContourAlignmentType ContourAlignmentType { get => _contourAlignmentType; set { _contourAlignmentType = value; RaisePropertyChanged(_xml_element_ContourAlignmentType); } }

		public MaplexContourLadderType ContourLadderType { get => _contourLadderType; set { _contourLadderType = value; RaisePropertyChanged(_xml_element_ContourLadderType); } }

		public int ContourMaximumAngle { get => _contourMaximumAngle; set { _contourMaximumAngle = value; RaisePropertyChanged(_xml_element_ContourMaximumAngle); } }

		/// <summary>
		/// Null is accepted and is also the starting value. The binary Serialize still writes a
		/// string at this position.
		/// </summary>
		public string DictionaryName { get => _dictionaryName; set { _dictionaryName = value; RaisePropertyChanged(_xml_element_DictionaryName); } }

		public bool EnableConnection { get => _enableConnection; set { _enableConnection = value; RaisePropertyChanged(_xml_element_EnableConnection); } }

		public bool EnablePointPlacementPriorities { get => _enablePointPlacementPriorities; set { _enablePointPlacementPriorities = value; RaisePropertyChanged(_xml_element_EnablePointPlacementPriorities); } }

		public bool EnablePolygonFixedPosition { get => _enablePolygonFixedPosition; set { _enablePolygonFixedPosition = value; RaisePropertyChanged(_xml_element_EnablePolygonFixedPosition); } }

		public bool EnableSecondaryOffset { get => _enableSecondaryOffset; set { _enableSecondaryOffset = value; RaisePropertyChanged(_xml_element_EnableSecondaryOffset); } }

		public int FeatureWeight { get => _featureWeight; set { _featureWeight = value; RaisePropertyChanged(_xml_element_FeatureWeight); } }

		public double FontHeightReductionLimit { get => _fontHeightReductionLimit; set { _fontHeightReductionLimit = value; RaisePropertyChanged(_xml_element_FontHeightReductionLimit); } }

		public double FontHeightReductionStep { get => _fontHeightReductionStep; set { _fontHeightReductionStep = value; RaisePropertyChanged(_xml_element_FontHeightReductionStep); } }

		public double FontWidthReductionLimit { get => _fontWidthReductionLimit; set { _fontWidthReductionLimit = value; RaisePropertyChanged(_xml_element_FontWidthReductionLimit); } }

		public double FontWidthReductionStep { get => _fontWidthReductionStep; set { _fontWidthReductionStep = value; RaisePropertyChanged(_xml_element_FontWidthReductionStep); } }

		public bool GraticuleAlignment { get => _graticuleAlignment; set { _graticuleAlignment = value; RaisePropertyChanged(_xml_element_GraticuleAlignment); } }

		public MaplexGraticuleAlignmentType GraticuleAlignmentType { get => _graticuleAlignmentType; set { _graticuleAlignmentType = value; RaisePropertyChanged(_xml_element_GraticuleAlignmentType); } }

		public bool IsLabelBufferHardConstraint { get => _isLabelBufferHardConstraint; set { _isLabelBufferHardConstraint = value; RaisePropertyChanged(_xml_element_IsLabelBufferHardConstraint); } }

		public bool IsMinimumSizeBasedOnArea { get => _isMinimumSizeBasedOnArea; set { _isMinimumSizeBasedOnArea = value; RaisePropertyChanged(_xml_element_IsMinimumSizeBasedOnArea); } }

		public bool IsOffsetFromFeatureGeometry { get => _isOffsetFromFeatureGeometry; set { _isOffsetFromFeatureGeometry = value; RaisePropertyChanged(_xml_element_IsOffsetFromFeatureGeometry); } }

		public string KeyNumberGroupName { get => _keyNumberGroupName; set { _keyNumberGroupName = value; RaisePropertyChanged(_xml_element_KeyNumberGroupName); } }

		/// <summary>
		/// An int, starting at 15. The JSON writer uses 15 as its default.
		/// </summary>
		public int LabelBuffer { get => _labelBuffer; set { _labelBuffer = value; RaisePropertyChanged(_xml_element_LabelBuffer); } }

		public bool LabelLargestPolygon { get => _labelLargestPolygon; set { _labelLargestPolygon = value; RaisePropertyChanged(_xml_element_LabelLargestPolygon); } }

		/// <summary>
		/// Starts at -1, which is also its JSON default.
		/// </summary>
		public int LabelPriority { get => _labelPriority; set { _labelPriority = value; RaisePropertyChanged(_xml_element_LabelPriority); } }

		public CIMMaplexLabelStackingProperties LabelStackingProperties { get => _labelStackingProperties; set { _labelStackingProperties = value; RaisePropertyChanged(_xml_element_LabelStackingProperties); } }

		public MaplexLineFeatureType LineFeatureType { get => _lineFeatureType; set { _lineFeatureType = value; RaisePropertyChanged(_xml_element_LineFeatureType); } }

		public MaplexLinePlacementMethod LinePlacementMethod { get => _linePlacementMethod; set { _linePlacementMethod = value; RaisePropertyChanged(_xml_element_LinePlacementMethod); } }

		public double MaximumCharacterSpacing { get => _maximumCharacterSpacing; set { _maximumCharacterSpacing = value; RaisePropertyChanged(_xml_element_MaximumCharacterSpacing); } }

		public double MaximumLabelOverrun { get => _maximumLabelOverrun; set { _maximumLabelOverrun = value; RaisePropertyChanged(_xml_element_MaximumLabelOverrun); } }

		public MaplexUnit MaximumLabelOverrunUnit { get => _maximumLabelOverrunUnit; set { _maximumLabelOverrunUnit = value; RaisePropertyChanged(_xml_element_MaximumLabelOverrunUnit); } }

		public double MaximumWordSpacing { get => _maximumWordSpacing; set { _maximumWordSpacing = value; RaisePropertyChanged(_xml_element_MaximumWordSpacing); } }

		public bool MeasureFromClippedFeatureGeometry { get => _measureFromClippedFeatureGeometry; set { _measureFromClippedFeatureGeometry = value; RaisePropertyChanged(_xml_element_MeasureFromClippedFeatureGeometry); } }

		public double MinimumEndOfStreetClearance { get => _minimumEndOfStreetClearance; set { _minimumEndOfStreetClearance = value; RaisePropertyChanged(_xml_element_MinimumEndOfStreetClearance); } }

		public MaplexUnit MinimumFeatureSizeUnit { get => _minimumFeatureSizeUnit; set { _minimumFeatureSizeUnit = value; RaisePropertyChanged(_xml_element_MinimumFeatureSizeUnit); } }

		public double MinimumRepetitionInterval { get => _minimumRepetitionInterval; set { _minimumRepetitionInterval = value; RaisePropertyChanged(_xml_element_MinimumRepetitionInterval); } }

		public double MinimumSizeForLabeling { get => _minimumSizeForLabeling; set { _minimumSizeForLabeling = value; RaisePropertyChanged(_xml_element_MinimumSizeForLabeling); } }

		public MaplexMultiPartOption MultiPartOption { get => _multiPartOption; set { _multiPartOption = value; RaisePropertyChanged(_xml_element_MultiPartOption); } }

		public bool NeverRemoveLabel { get => _neverRemoveLabel; set { _neverRemoveLabel = value; RaisePropertyChanged(_xml_element_NeverRemoveLabel); } }

		public CIMMaplexOffsetAlongLineProperties OffsetAlongLineProperties { get => _offsetAlongLineProperties; set { _offsetAlongLineProperties = value; RaisePropertyChanged(_xml_element_OffsetAlongLineProperties); } }

		/// <summary>
		/// Shares its class with PolygonExternalZones, but this property reads and writes only its
		/// own field.
		/// </summary>
		public CIMMaplexExternalZonePriorities PointExternalZonePriorities { get => _pointExternalZonePriorities; set { _pointExternalZonePriorities = value; RaisePropertyChanged(_xml_element_PointExternalZonePriorities); } }

		public MaplexPointPlacementMethod PointPlacementMethod { get => _pointPlacementMethod; set { _pointPlacementMethod = value; RaisePropertyChanged(_xml_element_PointPlacementMethod); } }

		public MaplexAnchorPointType PolygonAnchorPointType { get => _polygonAnchorPointType; set { _polygonAnchorPointType = value; RaisePropertyChanged(_xml_element_PolygonAnchorPointType); } }

		public int PolygonBoundaryWeight { get => _polygonBoundaryWeight; set { _polygonBoundaryWeight = value; RaisePropertyChanged(_xml_element_PolygonBoundaryWeight); } }

		public CIMMaplexExternalZonePriorities PolygonExternalZones { get => _polygonExternalZones; set { _polygonExternalZones = value; RaisePropertyChanged(_xml_element_PolygonExternalZones); } }

		public MaplexPolygonFeatureType PolygonFeatureType { get => _polygonFeatureType; set { _polygonFeatureType = value; RaisePropertyChanged(_xml_element_PolygonFeatureType); } }

		public CIMMaplexInternalZonePriorities PolygonInternalZones { get => _polygonInternalZones; set { _polygonInternalZones = value; RaisePropertyChanged(_xml_element_PolygonInternalZones); } }

		public MaplexPolygonPlacementMethod PolygonPlacementMethod { get => _polygonPlacementMethod; set { _polygonPlacementMethod = value; RaisePropertyChanged(_xml_element_PolygonPlacementMethod); } }

		public bool PreferHorizontalPlacement { get => _preferHorizontalPlacement; set { _preferHorizontalPlacement = value; RaisePropertyChanged(_xml_element_PreferHorizontalPlacement); } }

		public bool PreferLabelNearJunction { get => _preferLabelNearJunction; set { _preferLabelNearJunction = value; RaisePropertyChanged(_xml_element_PreferLabelNearJunction); } }

		public double PreferLabelNearJunctionClearance { get => _preferLabelNearJunctionClearance; set { _preferLabelNearJunctionClearance = value; RaisePropertyChanged(_xml_element_PreferLabelNearJunctionClearance); } }

		public bool PreferLabelNearMapBorder { get => _preferLabelNearMapBorder; set { _preferLabelNearMapBorder = value; RaisePropertyChanged(_xml_element_PreferLabelNearMapBorder); } }

		public double PreferLabelNearMapBorderClearance { get => _preferLabelNearMapBorderClearance; set { _preferLabelNearMapBorderClearance = value; RaisePropertyChanged(_xml_element_PreferLabelNearMapBorderClearance); } }

		public double PreferredEndOfStreetClearance { get => _preferredEndOfStreetClearance; set { _preferredEndOfStreetClearance = value; RaisePropertyChanged(_xml_element_PreferredEndOfStreetClearance); } }

		public double PrimaryOffset { get => _primaryOffset; set { _primaryOffset = value; RaisePropertyChanged(_xml_element_PrimaryOffset); } }

		public MaplexUnit PrimaryOffsetUnit { get => _primaryOffsetUnit; set { _primaryOffsetUnit = value; RaisePropertyChanged(_xml_element_PrimaryOffsetUnit); } }

		public MaplexRemoveAmbiguousLabelsType RemoveAmbiguousLabels { get => _removeAmbiguousLabels; set { _removeAmbiguousLabels = value; RaisePropertyChanged(_xml_element_RemoveAmbiguousLabels); } }

		public bool RemoveExtraLineBreaks { get => _removeExtraLineBreaks; set { _removeExtraLineBreaks = value; RaisePropertyChanged(_xml_element_RemoveExtraLineBreaks); } }

		public bool RemoveExtraWhiteSpace { get => _removeExtraWhiteSpace; set { _removeExtraWhiteSpace = value; RaisePropertyChanged(_xml_element_RemoveExtraWhiteSpace); } }

		public bool RepeatLabel { get => _repeatLabel; set { _repeatLabel = value; RaisePropertyChanged(_xml_element_RepeatLabel); } }

		public MaplexUnit RepetitionIntervalUnit { get => _repetitionIntervalUnit; set { _repetitionIntervalUnit = value; RaisePropertyChanged(_xml_element_RepetitionIntervalUnit); } }

		public CIMMaplexRotationProperties RotationProperties { get => _rotationProperties; set { _rotationProperties = value; RaisePropertyChanged(_xml_element_RotationProperties); } }

		/// <summary>
		/// A double starting at 100.0. Its unit is the separate SecondaryOffsetUnit property.
		/// </summary>
		public double SecondaryOffset { get => _secondaryOffset; set { _secondaryOffset = value; RaisePropertyChanged(_xml_element_SecondaryOffset); } }

		public double SecondaryOffsetMaximum { get => _secondaryOffsetMaximum; set { _secondaryOffsetMaximum = value; RaisePropertyChanged(_xml_element_SecondaryOffsetMaximum); } }

		public double SecondaryOffsetMinimum { get => _secondaryOffsetMinimum; set { _secondaryOffsetMinimum = value; RaisePropertyChanged(_xml_element_SecondaryOffsetMinimum); } }

		public MaplexUnit SecondaryOffsetUnit { get => _secondaryOffsetUnit; set { _secondaryOffsetUnit = value; RaisePropertyChanged(_xml_element_SecondaryOffsetUnit); } }

		public bool SpreadCharacters { get => _spreadCharacters; set { _spreadCharacters = value; RaisePropertyChanged(_xml_element_SpreadCharacters); } }

		public bool SpreadWords { get => _spreadWords; set { _spreadWords = value; RaisePropertyChanged(_xml_element_SpreadWords); } }

		public CIMMaplexStrategyPriorities StrategyPriorities { get => _strategyPriorities; set { _strategyPriorities = value; RaisePropertyChanged(_xml_element_StrategyPriorities); } }

		public bool ThinDuplicateLabels { get => _thinDuplicateLabels; set { _thinDuplicateLabels = value; RaisePropertyChanged(_xml_element_ThinDuplicateLabels); } }

		public double ThinningDistance { get => _thinningDistance; set { _thinningDistance = value; RaisePropertyChanged(_xml_element_ThinningDistance); } }

		public MaplexUnit ThinningDistanceUnit { get => _thinningDistanceUnit; set { _thinningDistanceUnit = value; RaisePropertyChanged(_xml_element_ThinningDistanceUnit); } }

		/// <summary>
		/// Starts as "". The setter stores any string, null included.
		/// </summary>
		public string TruncationMarkerCharacter { get => _truncationMarkerCharacter; set { _truncationMarkerCharacter = value; RaisePropertyChanged(_xml_element_TruncationMarkerCharacter); } }

		public int TruncationMinimumLength { get => _truncationMinimumLength; set { _truncationMinimumLength = value; RaisePropertyChanged(_xml_element_TruncationMinimumLength); } }

		public string TruncationPreferredCharacters { get => _truncationPreferredCharacters; set { _truncationPreferredCharacters = value; RaisePropertyChanged(_xml_element_TruncationPreferredCharacters); } }

		public bool UseExactSymbolOutline { get => _useExactSymbolOutline; set { _useExactSymbolOutline = value; RaisePropertyChanged(_xml_element_UseExactSymbolOutline); } }

		/// <summary>
		/// Starts null, and the setter stores the value as given.
		/// </summary>
		public string TruncationExcludedCharacters { get => _truncationExcludedCharacters; set { _truncationExcludedCharacters = value; RaisePropertyChanged(_xml_element_TruncationExcludedCharacters); } }

		public double PolygonAnchorPointPerimeterInset { get => _polygonAnchorPointPerimeterInset; set { _polygonAnchorPointPerimeterInset = value; RaisePropertyChanged(_xml_element_PolygonAnchorPointPerimeterInset); } }

		/// <summary>
		/// The notification name is the XML constant PolygonAnchorPointPerimeterInsetUnit, as with
		/// every other property.
		/// </summary>
		public MaplexUnit PolygonAnchorPointPerimeterInsetUnit { get => _polygonAnchorPointPerimeterInsetUnit; set { _polygonAnchorPointPerimeterInsetUnit = value; RaisePropertyChanged(_xml_element_PolygonAnchorPointPerimeterInsetUnit); } }

		#endregion
	}
} // namespace ArcGIS.Core.CIM
