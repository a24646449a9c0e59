/*
 * Holds the editing state for a feature-on-feature attribute rule and implements IDataErrorInfo so
 * bound fields can report validation messages. A static-shaped lookup table maps each combination
 * of primary geometry type, secondary geometry type, spatial relation, a fourth integer slot and
 * an invert flag to an error number and a localized message. The constructor marks the rule as new
 * and gives it a default name and flags. It then writes two entries into
 * CheckParameters.Parameters, addressing their names by position in the key array. It also wires
 * three RelayCommands whose asynchronous work runs only when each command fires, not during
 * construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Reviewer.Common;
using esriSpatialRelEnum = ArcGIS.Core.CIM.esriSpatialRelEnum;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal partial class FeatureOnFeatureRuleViewModel : BaseReviewerAttributeRuleViewModel, IDataErrorInfo
  {
    #region Member Variables
    /// <summary>
    /// Parameter names used as keys into CheckParameters.Parameters. The constructor reaches
    /// entries only by position: index 12 is "ReviewerRuleType" and index 9 is
    /// "primaryissecondary". Inserting, removing or reordering any element shifts those positions,
    /// so the constructor would then write 3 and "false" under different keys. The names mix casing
    /// ("InputFilters", "ReviewerRuleType" beside all-lowercase ones), so they must be kept exactly
    /// as written wherever they are matched as keys. With a default string comparer that match is
    /// case-sensitive, and "invertRelation" and "invertrelation" would be two different keys.
    /// </summary>
    private string[] _checkParameterKeys = new[] { "InputFilters", "featurestocompare", "comparefilters", "attributecomparison", "spatialrelation", "customrelation", "tolerance", "unit", "invertRelation", "primaryissecondary", "evaluatez", "ztolerance", "ReviewerRuleType" };
    /// <summary>
    /// Starts as string.Empty rather than null, so code that reads it before any assignment gets an
    /// empty string instead of a null reference.
    /// </summary>
    private string _secondaryQueryExpressionText = string.Empty;
    /// <summary>
    /// Like the query text above, initialised to string.Empty so it is never null before first
    /// assignment.
    /// </summary>
    private string _secondaryDataConnectionXML = string.Empty;
    /// <summary>
    /// Lookup from (primary geometry, secondary geometry, spatial relation, integer slot, invert
    /// flag) to (error number, message resource). Tuple&lt;&gt; compares by value, so a freshly
    /// built key with equal components finds its row. Examples: (Polyline, Polygon, Touches, -1,
    /// false) yields (40, FeatureOnFeatureLineTouchPoly), and with true it yields 327. Rows with 0
    /// in the fourth slot use the Evlp messages and appear only with Intersects. Relation rows map
    /// true and false to the same number and text. Absent combinations, such as Point touches
    /// Point, make the indexer throw KeyNotFoundException, while TryGetValue returns false. Because
    /// the initializer calls Add, a repeated key throws when the instance is constructed.
    /// </summary>
    private Dictionary<Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>, Tuple<int, string>> _errorInfo = new Dictionary<Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>, Tuple<int, string>>
    {
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(363, ReviewerViewRes.FeatureOnFeaturePtIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(1, ReviewerViewRes.FeatureOnFeaturePtIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(2, ReviewerViewRes.FeatureOnFeaturePtIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(3, ReviewerViewRes.FeatureOnFeaturePtIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(4, ReviewerViewRes.FeatureOnFeatureMultiPtIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(5, ReviewerViewRes.FeatureOnFeatureMultiPtIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(6, ReviewerViewRes.FeatureOnFeatureMultiPtIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(7, ReviewerViewRes.FeatureOnFeatureMultiPtIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(8, ReviewerViewRes.FeatureOnFeatureLineIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(9, ReviewerViewRes.FeatureOnFeatureLineIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(10, ReviewerViewRes.FeatureOnFeatureLineIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(11, ReviewerViewRes.FeatureOnFeatureLineIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(12, ReviewerViewRes.FeatureOnFeaturePolyIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(13, ReviewerViewRes.FeatureOnFeaturePolyIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(15, ReviewerViewRes.FeatureOnFeaturePolyIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, false), new Tuple<int, string>(16, ReviewerViewRes.FeatureOnFeaturePolyIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(17, ReviewerViewRes.FeatureOnFeaturePtEvlpIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(18, ReviewerViewRes.FeatureOnFeaturePtEvlpIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(19, ReviewerViewRes.FeatureOnFeaturePtEvlpIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(20, ReviewerViewRes.FeatureOnFeaturePtEvlpIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(21, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(22, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(23, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(24, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(25, ReviewerViewRes.FeatureOnFeatureLineEvlpIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(26, ReviewerViewRes.FeatureOnFeatureLineEvlpIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(27, ReviewerViewRes.FeatureOnFeatureLineEvlpIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(28, ReviewerViewRes.FeatureOnFeatureLineEvlpIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(29, ReviewerViewRes.FeatureOnFeaturePolyEvlpIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(30, ReviewerViewRes.FeatureOnFeaturePolyEvlpIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(31, ReviewerViewRes.FeatureOnFeaturePolyEvlpIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, false), new Tuple<int, string>(32, ReviewerViewRes.FeatureOnFeaturePolyEvlpIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(33, ReviewerViewRes.FeatureOnFeaturePtTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(34, ReviewerViewRes.FeatureOnFeaturePtTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(35, ReviewerViewRes.FeatureOnFeatureMultiPtTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(36, ReviewerViewRes.FeatureOnFeatureMultiPtTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(37, ReviewerViewRes.FeatureOnFeatureLineTouchPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(38, ReviewerViewRes.FeatureOnFeatureLineTouchMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(39, ReviewerViewRes.FeatureOnFeatureLineTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(40, ReviewerViewRes.FeatureOnFeatureLineTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(41, ReviewerViewRes.FeatureOnFeaturePolyTouchPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(42, ReviewerViewRes.FeatureOnFeaturePolyTouchMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(43, ReviewerViewRes.FeatureOnFeaturePolyTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, false), new Tuple<int, string>(44, ReviewerViewRes.FeatureOnFeaturePolyTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, false), new Tuple<int, string>(45, ReviewerViewRes.FeatureOnFeatureMultiPtOverlapMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, false), new Tuple<int, string>(46, ReviewerViewRes.FeatureOnFeatureLineOverlapLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, false), new Tuple<int, string>(47, ReviewerViewRes.FeatureOnFeaturePolyOverlapPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(48, ReviewerViewRes.FeatureOnFeatureMultiPtCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(49, ReviewerViewRes.FeatureOnFeatureMultiPtCrossPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(50, ReviewerViewRes.FeatureOnFeatureLineCrossMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(51, ReviewerViewRes.FeatureOnFeatureLineCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(52, ReviewerViewRes.FeatureOnFeatureLineCrossPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(53, ReviewerViewRes.FeatureOnFeaturePolyCrossMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, false), new Tuple<int, string>(54, ReviewerViewRes.FeatureOnFeaturePolyCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(55, ReviewerViewRes.FeatureOnFeaturePtWithinPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(56, ReviewerViewRes.FeatureOnFeaturePtWithinMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(57, ReviewerViewRes.FeatureOnFeaturePtWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(58, ReviewerViewRes.FeatureOnFeaturePtWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(59, ReviewerViewRes.FeatureOnFeatureMultiPtWithinPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(60, ReviewerViewRes.FeatureOnFeatureMultiPtWithinMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(61, ReviewerViewRes.FeatureOnFeatureMultiPtWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(62, ReviewerViewRes.FeatureOnFeatureMultiPtWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(63, ReviewerViewRes.FeatureOnFeatureLineWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(64, ReviewerViewRes.FeatureOnFeatureLineWithinpoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, false), new Tuple<int, string>(65, ReviewerViewRes.FeatureOnFeaturePolyWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(66, ReviewerViewRes.FeatureOnFeaturePtContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(67, ReviewerViewRes.FeatureOnFeatureMultiPtContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(68, ReviewerViewRes.FeatureOnFeatureMultiPtContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(69, ReviewerViewRes.FeatureOnFeatureLineContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(70, ReviewerViewRes.FeatureOnFeatureLineContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(71, ReviewerViewRes.FeatureOnFeatureLineContainLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(72, ReviewerViewRes.FeatureOnFeaturePolyContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(73, ReviewerViewRes.FeatureOnFeaturePolyContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(74, ReviewerViewRes.FeatureOnFeaturePolyContainLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelContains, -1, false), new Tuple<int, string>(75, ReviewerViewRes.FeatureOnFeaturePolyContainPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(288, ReviewerViewRes.FeatureOnFeaturePtNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(289, ReviewerViewRes.FeatureOnFeaturePtNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(290, ReviewerViewRes.FeatureOnFeaturePtNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(291, ReviewerViewRes.FeatureOnFeaturePtNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(292, ReviewerViewRes.FeatureOnFeatureMultiPtNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(293, ReviewerViewRes.FeatureOnFeatureMultiPtNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(294, ReviewerViewRes.FeatureOnFeatureMultiPtNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(295, ReviewerViewRes.FeatureOnFeatureMultiPtNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(296, ReviewerViewRes.FeatureOnFeatureLineNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(297, ReviewerViewRes.FeatureOnFeatureLineNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(298, ReviewerViewRes.FeatureOnFeatureLineNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(299, ReviewerViewRes.FeatureOnFeatureLineNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(300, ReviewerViewRes.FeatureOnFeaturePolyNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(301, ReviewerViewRes.FeatureOnFeaturePolyNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(302, ReviewerViewRes.FeatureOnFeaturePolyNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, -1, true), new Tuple<int, string>(303, ReviewerViewRes.FeatureOnFeaturePolyNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(304, ReviewerViewRes.FeatureOnFeaturePtEvlpNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(305, ReviewerViewRes.FeatureOnFeaturePtEvlpNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(306, ReviewerViewRes.FeatureOnFeaturePtEvlpNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(307, ReviewerViewRes.FeatureOnFeaturePtEvlpNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(308, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(309, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(310, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(311, ReviewerViewRes.FeatureOnFeatureMultiPtEvlpNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(312, ReviewerViewRes.FeatureOnFeatureLineEvlpNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(313, ReviewerViewRes.FeatureOnFeatureLineEvlpNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(314, ReviewerViewRes.FeatureOnFeatureLineEvlpNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(315, ReviewerViewRes.FeatureOnFeatureLineEvlpNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(316, ReviewerViewRes.FeatureOnFeaturePolyEvlpNotIntersectPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(317, ReviewerViewRes.FeatureOnFeaturePolyEvlpNotIntersectMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(318, ReviewerViewRes.FeatureOnFeaturePolyEvlpNotIntersectLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelIntersects, 0, true), new Tuple<int, string>(319, ReviewerViewRes.FeatureOnFeaturePolyEvlpNotIntersectPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(320, ReviewerViewRes.FeatureOnFeaturePtNotTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(321, ReviewerViewRes.FeatureOnFeaturePtNotTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(322, ReviewerViewRes.FeatureOnFeatureMultiPtNotTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(323, ReviewerViewRes.FeatureOnFeatureMultiPtNotTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(324, ReviewerViewRes.FeatureOnFeatureLineNotTouchPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(325, ReviewerViewRes.FeatureOnFeatureLineNotTouchMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(326, ReviewerViewRes.FeatureOnFeatureLineNotTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(327, ReviewerViewRes.FeatureOnFeatureLineNotTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(328, ReviewerViewRes.FeatureOnFeaturePolyNotTouchPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(329, ReviewerViewRes.FeatureOnFeaturePolyNotTouchMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(330, ReviewerViewRes.FeatureOnFeaturePolyNotTouchLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelTouches, -1, true), new Tuple<int, string>(331, ReviewerViewRes.FeatureOnFeaturePolyNotTouchPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, true), new Tuple<int, string>(332, ReviewerViewRes.FeatureOnFeatureMultiPtNotOverlapMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, true), new Tuple<int, string>(333, ReviewerViewRes.FeatureOnFeatureLineNotOverlapLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelOverlaps, -1, true), new Tuple<int, string>(334, ReviewerViewRes.FeatureOnFeaturePolyNotOverlapPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(335, ReviewerViewRes.FeatureOnFeatureMultiPtNotCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(336, ReviewerViewRes.FeatureOnFeatureMultiPtNotCrossPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(337, ReviewerViewRes.FeatureOnFeatureLineNotCrossMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(338, ReviewerViewRes.FeatureOnFeatureLineNotCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(339, ReviewerViewRes.FeatureOnFeatureLineNotCrossPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(340, ReviewerViewRes.FeatureOnFeaturePolyNotCrossMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelCrosses, -1, true), new Tuple<int, string>(341, ReviewerViewRes.FeatureOnFeaturePolyNotCrossLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(342, ReviewerViewRes.FeatureOnFeaturePtNotWithinPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(343, ReviewerViewRes.FeatureOnFeaturePtNotWithinMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(344, ReviewerViewRes.FeatureOnFeaturePtNotWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(345, ReviewerViewRes.FeatureOnFeaturePtNotWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(346, ReviewerViewRes.FeatureOnFeatureMultiPtNotWithinPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(347, ReviewerViewRes.FeatureOnFeatureMultiPtNotWithinMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(348, ReviewerViewRes.FeatureOnFeatureMultiPtNotWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(349, ReviewerViewRes.FeatureOnFeatureMultiPtNotWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(350, ReviewerViewRes.FeatureOnFeatureLineNotWithinLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(351, ReviewerViewRes.FeatureOnFeatureLineNotWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelWithin, -1, true), new Tuple<int, string>(352, ReviewerViewRes.FeatureOnFeaturePolyNotWithinPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(353, ReviewerViewRes.FeatureOnFeaturePtNotContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(354, ReviewerViewRes.FeatureOnFeatureMultiPtNotContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(355, ReviewerViewRes.FeatureOnFeatureMultiPtNotContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(356, ReviewerViewRes.FeatureOnFeatureLineNotContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(357, ReviewerViewRes.FeatureOnFeatureLineNotContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(358, ReviewerViewRes.FeatureOnFeatureLineNotContainLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(359, ReviewerViewRes.FeatureOnFeaturePolyNotContainPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(360, ReviewerViewRes.FeatureOnFeaturePolyNotContainMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(361, ReviewerViewRes.FeatureOnFeaturePolyNotContainLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelContains, -1, true), new Tuple<int, string>(362, ReviewerViewRes.FeatureOnFeaturePolyNotContainPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(76, ReviewerViewRes.FeatureOnFeaturePtRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(77, ReviewerViewRes.FeatureOnFeaturePtRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(78, ReviewerViewRes.FeatureOnFeaturePtRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(79, ReviewerViewRes.FeatureOnFeaturePtRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(80, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(81, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(82, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(83, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(84, ReviewerViewRes.FeatureOnFeatureLineRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(85, ReviewerViewRes.FeatureOnFeatureLineRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(86, ReviewerViewRes.FeatureOnFeatureLineRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(87, ReviewerViewRes.FeatureOnFeatureLineRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(88, ReviewerViewRes.FeatureOnFeaturePolyRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(89, ReviewerViewRes.FeatureOnFeaturePolyRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(90, ReviewerViewRes.FeatureOnFeaturePolyRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, false), new Tuple<int, string>(91, ReviewerViewRes.FeatureOnFeaturePolyRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(76, ReviewerViewRes.FeatureOnFeaturePtRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(77, ReviewerViewRes.FeatureOnFeaturePtRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(78, ReviewerViewRes.FeatureOnFeaturePtRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Point, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(79, ReviewerViewRes.FeatureOnFeaturePtRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(80, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(81, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(82, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Multipoint, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(83, ReviewerViewRes.FeatureOnFeatureMultiPtRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(84, ReviewerViewRes.FeatureOnFeatureLineRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(85, ReviewerViewRes.FeatureOnFeatureLineRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(86, ReviewerViewRes.FeatureOnFeatureLineRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polyline, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(87, ReviewerViewRes.FeatureOnFeatureLineRelatesPoly)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Point, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(88, ReviewerViewRes.FeatureOnFeaturePolyRelatesPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Multipoint, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(89, ReviewerViewRes.FeatureOnFeaturePolyRelatesMultiPt)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polyline, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(90, ReviewerViewRes.FeatureOnFeaturePolyRelatesLine)},
      {new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(GeometryType.Polygon, GeometryType.Polygon, esriSpatialRelEnum.esriSpatialRelRelation, -1, true), new Tuple<int, string>(91, ReviewerViewRes.FeatureOnFeaturePolyRelatesPoly)}
    };
    /// <summary>
    /// Starts empty and is filled elsewhere; until then, any enumeration of it yields nothing.
    /// </summary>
    private List<Unit> _toleranceUnits = new List<Unit>();
    /// <summary>
    /// String-to-string map that starts empty. With the default comparer its keys are matched
    /// ordinally and case-sensitively, and Add throws on a repeated key whereas the indexer
    /// overwrites.
    /// </summary>
    private Dictionary<string, string> _dataConnections = new Dictionary<string, string>();
    /// <summary>
    /// Defaults to true, so until something sets it false, every check of this flag takes the
    /// supported path.
    /// </summary>
    private bool _supportedGCS = true;
    #endregion
    #region Constructor
    /// <summary>
    /// Both arguments go straight to the base constructor before any line here runs, so base state
    /// is in place when the assignments and parameter writes below execute.
    /// </summary>
    public FeatureOnFeatureRuleViewModel(WorkspaceViewModel parentWorkspace, string key) : base(parentWorkspace, key)
    {
      // Marks the rule as new. The rest of the constructor fills defaults for a rule that has not
      // been saved.
      EditState = DesignViewEditState.New;
      // Subscribed before Name, Exclude, Batch and the other properties are assigned. Any change
      // notification those assignments raise therefore already reaches OnPropertyChanged. If this
      // line were moved below them, those early notifications would be missed.
      PropertyChanged += OnPropertyChanged;
      // Default display name taken from the localized resource, so it follows the UI language
      // instead of a fixed literal.
      Name = ReviewerViewRes.NewFeatureOnFeatureRule;
      // Runs after Name is set but before the ReviewerRuleType and primaryissecondary parameters
      // are written below. Whatever it reads from CheckParameters at this point does not yet
      // include those two values.
      SetErrorDescriptionAndNumber();
      // Exclude and Batch both start false for a freshly created rule.
      Exclude = false;
      // Set alongside Exclude so both flags have an explicit starting value rather than relying on
      // whatever the base left.
      Batch = false;
      // Category starts at -1 for a new rule.
      AttributeRuleCategory = -1;
      // Upserts the entry named by _checkParameterKeys[12] ("ReviewerRuleType") with the integer
      // 3. Checking ContainsKey first means an existing entry is overwritten through the indexer
      // rather than passed to Add, which on a dictionary throws for a duplicate key. The value is
      // stored as a boxed int, unlike the string "false" stored under index 9 below, so readers
      // must expect different value types per key.
      if (CheckParameters.Parameters.ContainsKey(_checkParameterKeys[12]))
        CheckParameters.Parameters[_checkParameterKeys[12]] = 3;
      else
        CheckParameters.Parameters.Add(_checkParameterKeys[12], 3);

      // Creates the command that loads the feature classes to compare against. The canExecute
      // delegate always returns true, so the command is never disabled by this view model. The two
      // trailing true arguments are passed as given.
      _listDatasetsCmd = new RelayCommand(async () =>
      {
        // The population step is awaited inside the command body, so it runs only when the command
        // executes and never blocks the constructor.
        await PopulateFeatureClassesToCompare();
      }, () => true, true, true);
      // Forwards the event argument the command receives straight into SelectionChanged and awaits
      // it. Like the other commands, canExecute is always true.
      _selectionChangedCmd = new RelayCommand(async eventArgs => await SelectionChanged(eventArgs), () => true, true, true);
      // Runs after the commands exist and before primaryissecondary is written. Any value this
      // call places under that key is replaced by "false" in the following lines.
      SetPrimaryFeatureClassProperties();
      // Upserts _checkParameterKeys[9] ("primaryissecondary") with the string "false" rather than
      // a bool. It uses the same ContainsKey-then-indexer-or-Add pattern as above, so it works
      // whether or not the key is already present. Because this is the last parameter write,
      // "false" is the value that stands when construction ends.
      if(CheckParameters.Parameters.ContainsKey(_checkParameterKeys[9]))
        CheckParameters.Parameters[_checkParameterKeys[9]] = "false";
      else
        CheckParameters.Parameters.Add(_checkParameterKeys[9], "false");
      // A constructor cannot await, so InitializeAsync is not run here. It is deferred to this
      // command and executes only when the command is invoked; state it sets up is absent until
      // then.
      _paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => true, true, true);
    }

    #endregion
  }
}
