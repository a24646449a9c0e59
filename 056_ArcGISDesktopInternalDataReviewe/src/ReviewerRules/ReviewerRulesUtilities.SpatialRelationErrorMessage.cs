/*
 * Turns the settings of a spatial-relation check and the geometry types of its two feature sets
 * into one localized error message and a numeric error code. GetQueryMessageAndCode reads a
 * relation name, a tolerance and an invert flag from the parameter dictionary. It then walks a
 * three-level switch on primary geometry type, secondary geometry type and relation to pick a
 * ReviewerRulesRes string and a literal code. Combinations the switches do not list fall back to
 * FeatureOnFeature_ErrMsg with code 14. The chosen text then gets an optional attribute-comparison
 * clause and is capped at 2000 characters before the pair is returned.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal static partial class ReviewerRulesUtilities
	{
		/// <summary>
		/// Works as a pure lookup: it reads only checkParameters, changes no state and returns the
		/// message and code as a tuple. The keys "spatialrelation", "tolerance" and
		/// "invertRelation" may be missing, but "attributecomparison" must be present. Only Point,
		/// Multipoint, Polyline and Polygon are handled on either side. For example, a Polygon
		/// primary, a Point secondary, spatialrelation "contains", no tolerance and invertRelation
		/// "false" reach the Polygon, Point, Contains branch and return
		/// FeatureOnFeaturePolyContainPt_ErrMsg with 72.
		/// </summary>
		static (string, int) GetQueryMessageAndCode(Dictionary<string, string> checkParameters, GeometryType primaryGeomType, GeometryType secondaryGeomtype)
		{
			// Stays esriSpatialRelUndefined for any text not matched below. No inner switch has an
			// Undefined case, so that value always ends in a default branch and yields code 14.
			esriSpatialRelEnum spatialRelationEnum;
			// errMsg and errCode start unassigned, so the compiler demands that every path through
			// the nested switches sets both. A new case or branch that assigns only one of them,
			// or neither, fails to compile rather than returning a stale value.
			string errMsg;
			int errCode;

			// GetValueOrDefault yields null for a missing key, and a null switch value matches no
			// case label, so a check without this parameter is treated as Undefined.
			string spatialRelText = checkParameters.GetValueOrDefault("spatialrelation");
			// String cases compare ordinally, are case-sensitive and do no trimming, so "Contains"
			// or "within " with a trailing space take the default branch just as an unknown name
			// would.
			switch (spatialRelText)
			{
				case "contains":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelContains;
					break;
				case "crosses":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelCrosses;
					break;
				case "intersects":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelIntersects;
					break;
				case "overlaps":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelOverlaps;
					break;
				case "touches":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelTouches;
					break;
				case "within":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelWithin;
					break;
				// "relation" selects esriSpatialRelRelation. Every one of the sixteen geometry
				// pairs below lists it and, when no tolerance is set, returns a Relates message
				// specific to that pair.
				case "relation":
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelRelation;
					break;
				// Reached for null, misspelled or wrongly cased names. The result is then
				// FeatureOnFeature_ErrMsg with 14 for every geometry pair.
				default:
					spatialRelationEnum = esriSpatialRelEnum.esriSpatialRelUndefined;
					break;
			}

			// xyTolExists is true only when the text parses as a double greater than zero. A
			// missing key (null), unparsable text, "0", a negative value or "NaN" all leave it
			// false. Parsing follows the current culture, so the same decimal text can give a
			// different value on machines with different number formats.
			bool xyTolExists = false;
			// Only the sign of xyTol matters; the number itself is not used anywhere else in the
			// method. Any positive tolerance, whether 0.001 or 100, therefore selects the same
			// messages.
			if (double.TryParse(checkParameters.GetValueOrDefault("tolerance"), out double xyTol))
				xyTolExists = (xyTol > 0);

			//Get the value for the InvertSpatialRelationship parameter.  The parameter is not available in all Tasks.
			//If the parameter is not available, just make it false.
			if (!Boolean.TryParse(checkParameters.GetValueOrDefault("invertRelation"), out bool invertRelationValue))
				invertRelationValue = false;

			//Get the err message based on the geometries and tolerance and invert spatial relationship values
			switch (primaryGeomType)
			{
				// A Point primary lists Intersects, Within and Relation against all four secondary
				// types, Contains only against Point, and Touches only against Polyline and
				// Polygon. Any other relation for a Point primary ends in code 14.
				case GeometryType.Point:
					// The secondary type picks the second level. Each of its cases holds its own
					// relation switch, and types other than the four listed go to the default at
					// the end of this block.
					switch (secondaryGeomtype)
					{
						// Point against Point lists Intersects, Contains, Within and Relation.
						case GeometryType.Point:
							switch (spatialRelationEnum)
							{
								// Intersects is the one relation where a positive tolerance
								// chooses a dedicated message instead of the generic one. Without
								// tolerance the invert flag picks 288 or 363; with tolerance it
								// picks 304 or 17. For example, tolerance "0.5" with
								// invertRelation missing gives
								// FeatureOnFeaturePtEvlpIntersectPt_ErrMsg and 17.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									// Each else pairs with the nearest if that has none. The first
									// else belongs to the invert test inside the no-tolerance
									// branch, the second to this outer tolerance test, and the
									// last to the invert test inside the tolerance branch, giving
									// exactly four outcomes.
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotIntersectPt_ErrMsg, 288);
										else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtIntersectPt_ErrMsg, 363);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpNotIntersectPt_ErrMsg, 304);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpIntersectPt_ErrMsg, 17);
									// Each inner case ends in break because C# does not let
									// control fall from one case label into the next. Removing one
									// is a compile error, not a silent merge of branches.
									break;
								// For every relation other than Intersects, a positive tolerance
								// returns FeatureOnFeature_ErrMsg with 14 and the invert flag is
								// ignored. Only without tolerance does invert choose between the
								// negated and plain messages, here 353 or 66.
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotContainPt_ErrMsg, 353);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtContainPt_ErrMsg, 66);
									break;
								// Within follows the same shape: a tolerance gives 14. Otherwise
								// invertRelation "true" gives 342, and anything else, including a
								// missing key, gives 55.
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotWithinPt_ErrMsg, 342);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtWithinPt_ErrMsg, 55);
									break;
								// With a positive tolerance Relation also gives the generic pair;
								// without one the result is FeatureOnFeaturePtRelatesPt_ErrMsg
								// with 76.
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesPt_ErrMsg, 76);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesPt_ErrMsg, 76);
									break;
								// Touches, Crosses, Overlaps and Undefined have no Point-to-Point
								// message, so they arrive here and return the generic pair.
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							// This break leaves the relation switch for this pair. The break after
							// the secondary block then leaves the primary switch, so control
							// reaches the attribute step with both outputs set.
							break;
						// Point against Multipoint lists only Intersects, Within and Relation, so
						// "contains" or "touches" for this pair returns 14.
						case GeometryType.Multipoint:
							switch (spatialRelationEnum)
							{
								// Trace: tolerance "2" and invertRelation "True" make xyTolExists
								// true and invertRelationValue true, because Boolean.TryParse
								// ignores case. The result is
								// FeatureOnFeaturePtEvlpNotIntersectMultiPt_ErrMsg with 305.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotIntersectMultiPt_ErrMsg, 289);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtIntersectMultiPt_ErrMsg, 1);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpNotIntersectMultiPt_ErrMsg, 305);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpIntersectMultiPt_ErrMsg, 18);
									break;
								// Without tolerance, Within gives 343 when inverted and 56
								// otherwise; with tolerance it gives 14.
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotWithinMultiPt_ErrMsg, 343);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtWithinMultiPt_ErrMsg, 56);
									break;
								// Relation for this pair returns
								// FeatureOnFeaturePtRelatesMultiPt_ErrMsg with 77 when no
								// tolerance is set.
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesMultiPt_ErrMsg, 77);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesMultiPt_ErrMsg, 77);
									break;
								// Contains, Touches, Crosses, Overlaps and Undefined reach here
								// for Point against Multipoint.
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Point against Polyline has Touches where Point against Point has
						// Contains, so Intersects, Touches, Within and Relation are listed.
						case GeometryType.Polyline:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotIntersectLine_ErrMsg, 290);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtIntersectLine_ErrMsg, 2);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpNotIntersectLine_ErrMsg, 306);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpIntersectLine_ErrMsg, 19);
									break;
								// Without tolerance, invertRelation "false" gives
								// FeatureOnFeaturePtTouchLine_ErrMsg with 33, and "true" gives the
								// negated message with 320. Any positive tolerance gives 14.
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotTouchLine_ErrMsg, 320);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtTouchLine_ErrMsg, 33);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotWithinLine_ErrMsg, 344);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtWithinLine_ErrMsg, 57);
									break;
								// Relation here yields 78 when no tolerance is set and 14
								// otherwise.
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesLine_ErrMsg, 78);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesLine_ErrMsg, 78);
									break;
								// Contains, Crosses, Overlaps and Undefined fall here for Point
								// against Polyline.
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Point against Polygon has the same four relations as Point against
						// Polyline. Intersects gives 291, 3, 307 or 20, and Touches gives 321 or
						// 34.
						case GeometryType.Polygon:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotIntersectPoly_ErrMsg, 291);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtIntersectPoly_ErrMsg, 3);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpNotIntersectPoly_ErrMsg, 307);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtEvlpIntersectPoly_ErrMsg, 20);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotTouchPoly_ErrMsg, 321);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtTouchPoly_ErrMsg, 34);
									break;
								// Within here gives 345 when inverted and 58 otherwise, provided
								// no tolerance is set.
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtNotWithinPoly_ErrMsg, 345);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtWithinPoly_ErrMsg, 58);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesPoly_ErrMsg, 79);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePtRelatesPoly_ErrMsg, 79);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// A secondary type outside Point, Multipoint, Polyline and Polygon skips
						// the relation switch entirely. It gives 14 whatever relation, tolerance
						// or invert flag was set.
						default:
							(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
							break;
					}
					break;

				// A Multipoint primary lists Intersects, Within and Relation against every
				// secondary type, Contains against Point and Multipoint, Overlaps only against
				// Multipoint, and Touches and Crosses against Polyline and Polygon.
				case GeometryType.Multipoint:
					switch (secondaryGeomtype)
					{
						case GeometryType.Point:
							switch (spatialRelationEnum)
							{
								// Same four-way Intersects choice as for a Point primary: 292 or 4
								// without tolerance and 308 or 21 with it, the first of each pair
								// when inverted.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotIntersectPt_ErrMsg, 292);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtIntersectPt_ErrMsg, 4);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpNotIntersectPt_ErrMsg, 308);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpIntersectPt_ErrMsg, 21);
									break;
								// Contains of a Point by a Multipoint gives 354 inverted or 67
								// plain without tolerance.
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotContainPt_ErrMsg, 354);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtContainPt_ErrMsg, 67);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotWithinPt_ErrMsg, 346);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtWithinPt_ErrMsg, 59);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesPt_ErrMsg, 80);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesPt_ErrMsg, 80);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Multipoint against Multipoint is the only Multipoint pair with Overlaps.
						// It lists five relations: Intersects, Overlaps, Contains, Within and
						// Relation.
						case GeometryType.Multipoint:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotIntersectMultiPt_ErrMsg, 293);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtIntersectMultiPt_ErrMsg, 5);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt_ErrMsg, 309);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpIntersectMultiPt_ErrMsg, 22);
									break;
								// Example: spatialrelation "overlaps", tolerance missing and
								// invertRelation "yes". "yes" does not parse as a Boolean, so
								// invert stays false and the result is
								// FeatureOnFeatureMultiPtOverlapMultiPt_ErrMsg with 45.
								case esriSpatialRelEnum.esriSpatialRelOverlaps:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotOverlapMultiPt_ErrMsg, 332);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtOverlapMultiPt_ErrMsg, 45);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotContainMultiPt_ErrMsg, 355);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtContainMultiPt_ErrMsg, 68);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotWithinMultiPt_ErrMsg, 347);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtWithinMultiPt_ErrMsg, 60);
									break;
								// Relation for two Multipoint sets gives 81 without tolerance.
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesMultiPt_ErrMsg, 81);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesMultiPt_ErrMsg, 81);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Multipoint against Polyline lists Touches and Crosses but not Contains,
						// giving five relations in all.
						case GeometryType.Polyline:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotIntersectLine_ErrMsg, 294);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtIntersectLine_ErrMsg, 6);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpNotIntersectLine_ErrMsg, 310);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpIntersectLine_ErrMsg, 23);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotTouchLine_ErrMsg, 322);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtTouchLine_ErrMsg, 35);
									break;
								// Crosses with no tolerance gives 335 when inverted or 48 plain.
								// Tolerance "0.01" gives 14 either way.
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotCrossLine_ErrMsg, 335);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtCrossLine_ErrMsg, 48);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotWithinLine_ErrMsg, 348);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtWithinLine_ErrMsg, 61);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesLine_ErrMsg, 82);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesLine_ErrMsg, 82);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Multipoint against Polygon lists the same five relations as Multipoint
						// against Polyline, with Intersects codes 295, 7, 311 and 24.
						case GeometryType.Polygon:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotIntersectPoly_ErrMsg, 295);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtIntersectPoly_ErrMsg, 7);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpNotIntersectPoly_ErrMsg, 311);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtEvlpIntersectPoly_ErrMsg, 24);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotTouchPoly_ErrMsg, 323);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtTouchPoly_ErrMsg, 36);
									break;
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotCrossPoly_ErrMsg, 336);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtCrossPoly_ErrMsg, 49);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtNotWithinPoly_ErrMsg, 349);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtWithinPoly_ErrMsg, 62);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesPoly_ErrMsg, 83);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureMultiPtRelatesPoly_ErrMsg, 83);
									break;
								// Contains, Overlaps and Undefined reach here for Multipoint
								// against Polygon.
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Any other secondary type for a Multipoint primary gives the generic
						// pair.
						default:
							(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
							break;
					}
					break;

				// A Polyline primary lists Intersects, Touches and Relation against every
				// secondary type. It lists Contains against Point, Multipoint and Polyline,
				// Crosses against Multipoint, Polyline and Polygon, Within against Polyline and
				// Polygon, and Overlaps only against Polyline.
				case GeometryType.Polyline:
					switch (secondaryGeomtype)
					{
						// Polyline against Point has no Within case, so "within" for this pair
						// returns 14.
						case GeometryType.Point:
							switch (spatialRelationEnum)
							{
								// Intersects gives 296 or 8 without tolerance and 312 or 25 with
								// it, the first of each pair when inverted.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotIntersectPt_ErrMsg, 296);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineIntersectPt_ErrMsg, 8);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpNotIntersectPt_ErrMsg, 312);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpIntersectPt_ErrMsg, 25);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotTouchPt_ErrMsg, 324);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineTouchPt_ErrMsg, 37);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotContainPt_ErrMsg, 356);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineContainPt_ErrMsg, 69);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesPt_ErrMsg, 84);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesPt_ErrMsg, 84);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polyline against Multipoint lists Intersects, Touches, Crosses, Contains
						// and Relation.
						case GeometryType.Multipoint:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotIntersectMultiPt_ErrMsg, 297);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineIntersectMultiPt_ErrMsg, 9);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpNotIntersectMultiPt_ErrMsg, 313);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpIntersectMultiPt_ErrMsg, 26);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotTouchMultiPt_ErrMsg, 325);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineTouchMultiPt_ErrMsg, 38);
									break;
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotCrossMultiPt_ErrMsg, 337);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineCrossMultiPt_ErrMsg, 50);
									break;
								// Contains here gives 357 inverted or 70 plain without tolerance.
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotContainMultiPt_ErrMsg, 357);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineContainMultiPt_ErrMsg, 70);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesMultiPt_ErrMsg, 85);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesMultiPt_ErrMsg, 85);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polyline against Polyline is the only pair that lists all seven named
						// relations; only Undefined reaches its default.
						case GeometryType.Polyline:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotIntersectLine_ErrMsg, 298);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineIntersectLine_ErrMsg, 10);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpNotIntersectLine_ErrMsg, 314);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpIntersectLine_ErrMsg, 27);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotTouchLine_ErrMsg, 326);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineTouchLine_ErrMsg, 39);
									break;
								// Overlaps for two line sets gives 333 inverted or 46 plain
								// without tolerance.
								case esriSpatialRelEnum.esriSpatialRelOverlaps:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotOverlapLine_ErrMsg, 333);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineOverlapLine_ErrMsg, 46);
									break;
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotCrossLine_ErrMsg, 338);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineCrossLine_ErrMsg, 51);
									break;
								// Trace: "within", tolerance "-3" and invertRelation "true".
								// Because -3 is not above zero, xyTolExists is false; invert is
								// true, so the result is FeatureOnFeatureLineNotWithinLine_ErrMsg
								// with 350.
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotWithinLine_ErrMsg, 350);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineWithinLine_ErrMsg, 63);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotContainLine_ErrMsg, 358);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineContainLine_ErrMsg, 71);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesLine_ErrMsg, 86);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesLine_ErrMsg, 86);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polyline against Polygon has no Contains or Overlaps case, so those
						// relations give 14.
						case GeometryType.Polygon:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotIntersectPoly_ErrMsg, 299);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineIntersectPoly_ErrMsg, 11);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpNotIntersectPoly_ErrMsg, 315);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineEvlpIntersectPoly_ErrMsg, 28);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotTouchPoly_ErrMsg, 327);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineTouchPoly_ErrMsg, 40);
									break;
								// Trace: "crosses", tolerance "0" and invertRelation "True" give
								// FeatureOnFeatureLineNotCrossPoly_ErrMsg with 339. The same check
								// with tolerance "1.5" gives FeatureOnFeature_ErrMsg with 14.
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotCrossPoly_ErrMsg, 339);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineCrossPoly_ErrMsg, 52);
									break;
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineNotWithinPoly_ErrMsg, 351);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineWithinpoly_ErrMsg, 64);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesPoly_ErrMsg, 87);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeatureLineRelatesPoly_ErrMsg, 87);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						default:
							(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
							break;
					}
					break;
				// A Polygon primary lists Intersects, Touches, Contains and Relation against every
				// secondary type, Crosses against Multipoint and Polyline, and Within and Overlaps
				// only against Polygon.
				case GeometryType.Polygon:
					switch (secondaryGeomtype)
					{
						case GeometryType.Point:
							switch (spatialRelationEnum)
							{
								// Intersects gives 300 or 12 without tolerance and 316 or 29 with
								// it.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotIntersectPt_ErrMsg, 300);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyIntersectPt_ErrMsg, 12);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpNotIntersectPt_ErrMsg, 316);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpIntersectPt_ErrMsg, 29);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotTouchPt_ErrMsg, 328);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyTouchPt_ErrMsg, 41);
									break;
								// Contains of a Point by a Polygon gives 359 inverted or 72 plain
								// without tolerance.
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotContainPt_ErrMsg, 359);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyContainPt_ErrMsg, 72);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesPt_ErrMsg, 88);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesPt_ErrMsg, 88);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polygon against Multipoint lists Intersects, Touches, Crosses, Contains
						// and Relation.
						case GeometryType.Multipoint:
							switch (spatialRelationEnum)
							{
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotIntersectMultiPt_ErrMsg, 301);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyIntersectMultiPt_ErrMsg, 13);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpNotIntersectMultiPt_ErrMsg, 317);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpIntersectMultiPt_ErrMsg, 30);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotTouchMultiPt_ErrMsg, 329);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyTouchMultiPt_ErrMsg, 42);
									break;
								// Crosses here gives 340 inverted or 53 plain without tolerance.
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotCrossMultiPt_ErrMsg, 340);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyCrossMultiPt_ErrMsg, 53);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotContainMultiPt_ErrMsg, 360);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyContainMultiPt_ErrMsg, 73);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesMultiPt_ErrMsg, 89);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesMultiPt_ErrMsg, 89);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polygon against Polyline has no Within or Overlaps case.
						case GeometryType.Polyline:
							switch (spatialRelationEnum)
							{
								// Intersects gives 302 or 15 without tolerance and 318 or 31 with
								// it.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotIntersectLine_ErrMsg, 302);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyIntersectLine_ErrMsg, 15);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpNotIntersectLine_ErrMsg, 318);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpIntersectLine_ErrMsg, 31);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotTouchLine_ErrMsg, 330);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyTouchLine_ErrMsg, 43);
									break;
								case esriSpatialRelEnum.esriSpatialRelCrosses:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotCrossLine_ErrMsg, 341);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyCrossLine_ErrMsg, 54);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotContainLine_ErrMsg, 361);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyContainLine_ErrMsg, 74);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesLine_ErrMsg, 90);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesLine_ErrMsg, 90);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;
						// Polygon against Polygon lists six relations; only Crosses is absent.
						case GeometryType.Polygon:
							switch (spatialRelationEnum)
							{
								// Example: "intersects", tolerance "5" and invertRelation "false"
								// take the tolerance branch without inversion, giving
								// FeatureOnFeaturePolyEvlpIntersectPoly_ErrMsg with 32.
								case esriSpatialRelEnum.esriSpatialRelIntersects:
									if (!xyTolExists)
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotIntersectPoly_ErrMsg, 303);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyIntersectPoly_ErrMsg, 16);
									else
										if (invertRelationValue)
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpNotIntersectPoly_ErrMsg, 319);
									else
											(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyEvlpIntersectPoly_ErrMsg, 32);
									break;
								case esriSpatialRelEnum.esriSpatialRelTouches:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotTouchPoly_ErrMsg, 331);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyTouchPoly_ErrMsg, 44);
									break;
								case esriSpatialRelEnum.esriSpatialRelOverlaps:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotOverlapPoly_ErrMsg, 334);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyOverlapPoly_ErrMsg, 47);
									break;
								// Within for two polygon sets gives 352 inverted or 65 plain
								// without tolerance.
								case esriSpatialRelEnum.esriSpatialRelWithin:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotWithinPoly_ErrMsg, 352);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyWithinPoly_ErrMsg, 65);
									break;
								case esriSpatialRelEnum.esriSpatialRelContains:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyNotContainPoly_ErrMsg, 362);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyContainPoly_ErrMsg, 75);
									break;
								case esriSpatialRelEnum.esriSpatialRelRelation:
									if (xyTolExists)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									else
										if (invertRelationValue)
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesPoly_ErrMsg, 91);
									else
										(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeaturePolyRelatesPoly_ErrMsg, 91);
									break;
								default:
									(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
									break;
							}
							break;

						// Any other secondary type for a Polygon primary gives the generic pair.
						default:
							(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
							break;
					}

					break;
				// A primary type outside the four handled ones returns 14 without the secondary
				// type or relation being examined.
				default:
					(errMsg, errCode) = (ReviewerRulesRes.FeatureOnFeature_ErrMsg, 14);
					break;
			}

			// This lookup uses the indexer rather than GetValueOrDefault, so the dictionary must
			// contain the "attributecomparison" key or a KeyNotFoundException is thrown. The key
			// may map to null or an empty string, in which case nothing is added.
			string attributeComparisonStr = checkParameters["attributecomparison"];
			// When text is present, it is inserted into the
			// FeatureOnFeatureAttributeComparison_ErrMsg format string and appended after one
			// space, for the generic and the specific messages alike. Braces inside the inserted
			// text are not read as format items because it is passed as an argument.
			if (attributeComparisonStr != null && attributeComparisonStr.Length > 0)
				errMsg = errMsg + " " + String.Format(ReviewerRulesRes.FeatureOnFeatureAttributeComparison_ErrMsg, attributeComparisonStr);

			//truncate the message in the case the error message and attribute comparison string are too long
			if (errMsg.Length > 2000)
				errMsg = string.Concat(errMsg.AsSpan(0, 1997), "...");

			// Before this return, errMsg has been capped: a message longer than 2000 characters
			// keeps its first 1997 and gains "...", so 2150 characters become exactly 2000. The
			// cap applies after the attribute clause is appended, so the end of that clause is cut
			// first. errCode is not changed after the switches.
			return (errMsg, errCode);
		}
	}
}
