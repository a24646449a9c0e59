/*
 * Turns a Reviewer check's string parameters into the pair of a ReviewerRulesRes string and an
 * integer index that names the error the check reports. Each method reads a few fixed keys from
 * the read-only dictionary, where a missing key reads as null, and picks the pair through nested
 * switches over the parsed or raw values. The evaluate methods compare the goal with the
 * EVALUATE_OPERATOR_* constants, which are held elsewhere in the partial class. For part and
 * vertex counts, the goal is first resolved against DefaultEvaluateCheckParameters. Unmatched
 * input falls back to a generic pair, except in the vertex count method, which throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using MonotonicityDirection = ArcGIS.Core.Internal.CIM.ReviewerMonotonicityDirection;
using MonotonicityEvaluationType = ArcGIS.Core.Internal.CIM.ReviewerMonotonicityEvaluationType;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Utility operations commonly used in core Reviewer checks.
	/// </summary>
	internal static partial class ReviewerRulesUtilities
	{
		/// <summary>
		/// Picks the monotonicity error from four keys: the evaluation type (M or Z), the
		/// direction, and the two flags nonmonotonicaserror and levelvaluesaserror. M results use
		/// indices 807 to 815 and Z results use 800 to 806, and both branches are laid out the same
		/// way.
		/// </summary>
		private static (string Key, int Index) GetMonotonicityCheckErrorParameters(IReadOnlyDictionary<string, string> checkParameters) {
			// Returned for any combination the switch below does not name, such as an unknown
			// evaluation type. Its index 800 is the same as the Z non-monotonic result, so only
			// the message string tells the two apart.
			var errorMessageAndIndex = (ReviewerRulesRes.NonMonotonicFeatureError, 800);

			// A missing key yields null, which Enum.TryParse rejects without throwing, and any
			// unparsed text leaves the enum's zero value. The generic overload used here matches
			// member names case-sensitively and also accepts numeric text.
			if (!Enum.TryParse(checkParameters.GetValueOrDefault("monotonicityevaluationtype"), out MonotonicityEvaluationType evaluationType))
			{
				evaluationType = default;
			}

			if (!Enum.TryParse(checkParameters.GetValueOrDefault("monotonicitydirection"), out MonotonicityDirection monotonicityDirection))
			{
				monotonicityDirection = default;
			}

			// bool.TryParse accepts only true or false, ignoring case and surrounding white space;
			// anything else, including a missing key, leaves the flag off.
			if (!bool.TryParse(checkParameters.GetValueOrDefault("nonmonotonicaserror"), out bool nonMonotonicAsError))
			{
				nonMonotonicAsError = false;
			}

			if (!bool.TryParse(checkParameters.GetValueOrDefault("levelvaluesaserror"), out bool levelValuesAsError))
			{
				levelValuesAsError = false;
			}

			// Only with direction Any does levelValuesAsError matter. When nonmonotonic values are
			// errors, Any gives the plain nonmonotonic result, or the combined one if level values
			// are also errors. When nonmonotonic values are not errors, Any without level values
			// reaches the fallback. Example: type M, nonmonotonicaserror true, direction Any and
			// levelvaluesaserror false give MonotonicityRuleErrMNonMonotonic with 807; the same
			// input with type Z gives 800.
			return evaluationType switch
			{
				MonotonicityEvaluationType.M => nonMonotonicAsError switch
				{
					true => monotonicityDirection switch
					{
						MonotonicityDirection.Any => levelValuesAsError
							? (ReviewerRulesRes.MonotonicityRuleErrMNonMonotonicAndEqual, 813)
							: (ReviewerRulesRes.MonotonicityRuleErrMNonMonotonic, 807),
						MonotonicityDirection.Increasing => (ReviewerRulesRes.MonotonicityRuleErrMNonMonotonicAndIncreasing, 814),
						MonotonicityDirection.Decreasing => (ReviewerRulesRes.MonotonicityRuleErrMNonMonotonicAndDecreasing, 815),
						_ => errorMessageAndIndex
					},
					false => monotonicityDirection switch
					{
						MonotonicityDirection.Any when levelValuesAsError => (ReviewerRulesRes.MonotonicityRuleErrMEqual, 810),
						MonotonicityDirection.Increasing => (ReviewerRulesRes.MonotonicityRuleErrMIncreasing, 811),
						MonotonicityDirection.Decreasing => (ReviewerRulesRes.MonotonicityRuleErrMDecreasing, 812),
						_ => errorMessageAndIndex
					}
				},
				MonotonicityEvaluationType.Z => nonMonotonicAsError switch
				{
					true => monotonicityDirection switch
					{
						MonotonicityDirection.Any => levelValuesAsError
							? (ReviewerRulesRes.MonotonicityRuleErrZNonMonotonicAndEqual, 804)
							: (ReviewerRulesRes.MonotonicityRuleErrZNonMonotonic, 800),
						MonotonicityDirection.Increasing => (ReviewerRulesRes.MonotonicityRuleErrZNonMonotonicAndIncreasing, 805),
						MonotonicityDirection.Decreasing => (ReviewerRulesRes.MonotonicityRuleErrZNonMonotonicAndDecreasing, 806),
						_ => errorMessageAndIndex
					},
					false => monotonicityDirection switch
					{
						MonotonicityDirection.Any when levelValuesAsError => (ReviewerRulesRes.MonotonicityRuleErrZEqual, 801),
						MonotonicityDirection.Increasing => (ReviewerRulesRes.MonotonicityRuleErrZIncreasing, 802),
						MonotonicityDirection.Decreasing => (ReviewerRulesRes.MonotonicityRuleErrZDecreasing, 803),
						_ => errorMessageAndIndex
					}
				},
				_ => errorMessageAndIndex
			};
		}

		/// <summary>
		/// Resolves evaluationgoal to the key of the first DefaultEvaluateCheckParameters entry
		/// equal to it under StringComparer.InvariantCulture, which compares case-sensitively, and
		/// then switches on that key. The comparison operators take 221 to 226, the range operators
		/// take 256 and 257, and the negated range operators take 373 and 374. Any key that is not
		/// one of the ten operators gets the generic EvaluatePartCount_ErrMsg, whose index 221
		/// repeats the less-than result.
		/// </summary>
		private static (string Key, int Index) GetEvaluatePartCountErrorParameters(IReadOnlyDictionary<string, string> checkParameters) =>
			(DefaultEvaluateCheckParameters.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.Key, checkParameters.GetValueOrDefault("evaluationgoal"))).Key as string) switch
			{
				EVALUATE_OPERATOR_EQ => (ReviewerRulesRes.PartCountEqual, 225),
				EVALUATE_OPERATOR_NEQ => (ReviewerRulesRes.PartCountNotEqual, 226),
				EVALUATE_OPERATOR_LT => (ReviewerRulesRes.PartCountUnderMin, 221),
				EVALUATE_OPERATOR_LTE => (ReviewerRulesRes.PartCountUnderEqMin, 222),
				EVALUATE_OPERATOR_GT => (ReviewerRulesRes.PartCountOverMax, 223),
				EVALUATE_OPERATOR_GTE => (ReviewerRulesRes.PartCountOverEqMax, 224),
				EVALUATE_OPERATOR_BI => (ReviewerRulesRes.PartCountInRangeEq, 256),
				EVALUATE_OPERATOR_BE => (ReviewerRulesRes.PartCountInRange, 257),
				EVALUATE_OPERATOR_NBI => (ReviewerRulesRes.PartCountOutRangeEq, 373),
				EVALUATE_OPERATOR_NBE => (ReviewerRulesRes.PartCountOutRange, 374),
				_ => (ReviewerRulesRes.EvaluatePartCount_ErrMsg, 221)
			};

		/// <summary>
		/// Chooses the error for the polygon perimeter and area check from three raw string keys.
		/// These are what is measured (evaluatearea or evaluateperimeter), what it is measured on
		/// (POLYGON, PARTS, or for perimeter also SEGMENTS) and the goal operator. Unlike the count
		/// methods, this one compares the goal directly with the operator constants, with no lookup
		/// in DefaultEvaluateCheckParameters.
		/// </summary>
		private static (string Key, int Index) GetEvaluatePolygonPerimeterAreaErrorParameters(IReadOnlyDictionary<string, string> checkParameters)
		{
			// Missing keys give null, and a null string in a switch matches no case, so it reaches
			// the generic result instead of throwing.
			var evaluationType = checkParameters.GetValueOrDefault("polygonevaluationtype");

			var reviewerBasisFeature = checkParameters.GetValueOrDefault("polygonevaluationgeometry");

			var evaluationGoal = checkParameters.GetValueOrDefault("evaluationgoal");

			switch (evaluationType)
			{
				case "evaluatearea":
					switch (reviewerBasisFeature)
					{
						case POLYGON:
							// Each basis takes a block of ten indices laid out the same way. Less
							// than is the base, followed in turn by less-or-equal, greater,
							// greater-or-equal, the two in-range operators and the two
							// out-of-range operators; not-equal sits at base plus 8 and equal at
							// base plus 9. Here the base is 92, so EVALUATE_OPERATOR_GT gives 94
							// and EVALUATE_OPERATOR_EQ gives 101.
							switch (evaluationGoal)
							{
								case EVALUATE_OPERATOR_EQ:
									return (ReviewerRulesRes.EPPA_PolygonAreaEqual_ErrMsg, 101);

								case EVALUATE_OPERATOR_NEQ:
									return (ReviewerRulesRes.EPPA_PolygonAreaNotEqual_ErrMsg, 100);

								case EVALUATE_OPERATOR_LT:
									return (ReviewerRulesRes.EPPA_PolygonAreaUnderMin_ErrMsg, 92);

								case EVALUATE_OPERATOR_LTE:
									return (ReviewerRulesRes.EPPA_PolygonAreaUnderEqMin_ErrMsg, 93);

								case EVALUATE_OPERATOR_GT:
									return (ReviewerRulesRes.EPPA_PolygonAreaOverMax_ErrMsg, 94);

								case EVALUATE_OPERATOR_GTE:
									return (ReviewerRulesRes.EPPA_PolygonAreaOverEqMax_ErrMsg, 95);

								case EVALUATE_OPERATOR_BI:
									return (ReviewerRulesRes.EPPA_PolygonAreaInRangeEq_ErrMsg, 96);

								case EVALUATE_OPERATOR_BE:
									return (ReviewerRulesRes.EPPA_PolygonAreaInRange_ErrMsg, 97);

								case EVALUATE_OPERATOR_NBI:
									return (ReviewerRulesRes.EPPA_PolygonAreaOutRangeEq_ErrMsg, 98);

								case EVALUATE_OPERATOR_NBE:
									return (ReviewerRulesRes.EPPA_PolygonAreaOutRange_ErrMsg, 99);
							}
							// An unmatched goal leaves the nested switches and ends at the generic
							// result after them.
							break;

						case PARTS:
							// Parts area uses the block based at 112, so less than gives 112 and
							// equal gives 121.
							switch (evaluationGoal)
							{
								case EVALUATE_OPERATOR_EQ:
									return (ReviewerRulesRes.EPPA_PartsAreaEqual_ErrMsg, 121);

								case EVALUATE_OPERATOR_NEQ:
									return (ReviewerRulesRes.EPPA_PartsAreaNotEqual_ErrMsg, 120);

								case EVALUATE_OPERATOR_LT:
									return (ReviewerRulesRes.EPPA_PartsAreaUnderMin_ErrMsg, 112);

								case EVALUATE_OPERATOR_LTE:
									return (ReviewerRulesRes.EPPA_PartsAreaUnderEqMin_ErrMsg, 113);

								case EVALUATE_OPERATOR_GT:
									return (ReviewerRulesRes.EPPA_PartsAreaOverMax_ErrMsg, 114);

								case EVALUATE_OPERATOR_GTE:
									return (ReviewerRulesRes.EPPA_PartsAreaOverEqMax_ErrMsg, 115);

								case EVALUATE_OPERATOR_BI:
									return (ReviewerRulesRes.EPPA_PartsAreaInRangeEq_ErrMsg, 116);

								case EVALUATE_OPERATOR_BE:
									return (ReviewerRulesRes.EPPA_PartsAreaInRange_ErrMsg, 117);

								case EVALUATE_OPERATOR_NBI:
									return (ReviewerRulesRes.EPPA_PartsAreaOutRangeEq_ErrMsg, 118);

								case EVALUATE_OPERATOR_NBE:
									return (ReviewerRulesRes.EPPA_PartsAreaOutRange_ErrMsg, 119);
							}
							break;

						default:
							break;
					}
					break;

				// Perimeter follows the same layout, with polygon at 122, segments at 132 and
				// parts at 142.
				case "evaluateperimeter":
					switch (reviewerBasisFeature)
					{
						case POLYGON:
							switch (evaluationGoal)
							{
								case EVALUATE_OPERATOR_EQ:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterEqual_ErrMsg, 131);

								case EVALUATE_OPERATOR_NEQ:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterNotEqual_ErrMsg, 130);

								case EVALUATE_OPERATOR_LT:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterUnderMin_ErrMsg, 122);

								case EVALUATE_OPERATOR_LTE:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterUnderEqMin_ErrMsg, 123);

								case EVALUATE_OPERATOR_GT:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterOverMax_ErrMsg, 124);

								case EVALUATE_OPERATOR_GTE:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterOverEqMax_ErrMsg, 125);

								case EVALUATE_OPERATOR_BI:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterInRangeEq_ErrMsg, 126);

								case EVALUATE_OPERATOR_BE:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterInRange_ErrMsg, 127);

								case EVALUATE_OPERATOR_NBI:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterOutRangeEq_ErrMsg, 128);

								case EVALUATE_OPERATOR_NBE:
									return (ReviewerRulesRes.EPPA_PolygonPerimeterOutRange_ErrMsg, 129);
							}
							break;

						case PARTS:
							switch (evaluationGoal)
							{
								case EVALUATE_OPERATOR_EQ:
									return (ReviewerRulesRes.EPPA_PartsPerimeterEqual_ErrMsg, 151);

								case EVALUATE_OPERATOR_NEQ:
									return (ReviewerRulesRes.EPPA_PartsPerimeterNotEqual_ErrMsg, 150);

								case EVALUATE_OPERATOR_LT:
									return (ReviewerRulesRes.EPPA_PartsPerimeterUnderMin_ErrMsg, 142);

								case EVALUATE_OPERATOR_LTE:
									return (ReviewerRulesRes.EPPA_PartsPerimeterUnderEqMin_ErrMsg, 143);

								case EVALUATE_OPERATOR_GT:
									return (ReviewerRulesRes.EPPA_PartsPerimeterOverMax_ErrMsg, 144);

								case EVALUATE_OPERATOR_GTE:
									return (ReviewerRulesRes.EPPA_PartsPerimeterOverEqMax_ErrMsg, 145);

								case EVALUATE_OPERATOR_BI:
									return (ReviewerRulesRes.EPPA_PartsPerimeterInRangeEq_ErrMsg, 146);

								case EVALUATE_OPERATOR_BE:
									return (ReviewerRulesRes.EPPA_PartsPerimeterInRange_ErrMsg, 147);

								case EVALUATE_OPERATOR_NBI:
									return (ReviewerRulesRes.EPPA_PartsPerimeterOutRangeEq_ErrMsg, 148);

								case EVALUATE_OPERATOR_NBE:
									return (ReviewerRulesRes.EPPA_PartsPerimeterOutRange_ErrMsg, 149);
							}
							break;

						// Segments take codes 132 to 141, between polygon and parts perimeter. A
						// segments basis under "evaluatearea" is not handled and falls through to
						// the generic result.
						case SEGMENTS:
							switch (evaluationGoal)
							{
								case EVALUATE_OPERATOR_EQ:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterEqual_ErrMsg, 141);

								case EVALUATE_OPERATOR_NEQ:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterNotEqual_ErrMsg, 140);

								case EVALUATE_OPERATOR_LT:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterUnderMin_ErrMsg, 132);

								case EVALUATE_OPERATOR_LTE:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterUnderEqMin_ErrMsg, 133);

								case EVALUATE_OPERATOR_GT:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterOverMax_ErrMsg, 134);

								case EVALUATE_OPERATOR_GTE:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterOverEqMax_ErrMsg, 135);

								case EVALUATE_OPERATOR_BI:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterInRangeEq_ErrMsg, 136);

								case EVALUATE_OPERATOR_BE:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterInRange_ErrMsg, 137);

								case EVALUATE_OPERATOR_NBI:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterOutRangeEq_ErrMsg, 138);

								case EVALUATE_OPERATOR_NBE:
									return (ReviewerRulesRes.EPPA_SegmentsPerimeterOutRange_ErrMsg, 139);
							}
							break;

						default:
							break;
					}
					break;

				default:
					break;
			}
			// Reached by every unmatched type, basis or goal. Its index 92 repeats the
			// polygon-area less-than result, so the message string tells the two apart.
			return (ReviewerRulesRes.EvaluatePolygonPerimeterArea_ErrMsg, 92);
		}
		/// <summary>
		/// Uses the same lookup and layout as the part count method, with vertex indices 215 to
		/// 220, 252, 253, 369 and 370. A goal that resolves to no operator throws
		/// ArgumentOutOfRangeException naming checkParameters instead of returning a generic
		/// message, so callers must pass a recognized evaluationgoal.
		/// </summary>
		private static (string Key, int Index) GetEvaluateVertexCountErrorParameters(IReadOnlyDictionary<string, string> checkParameters) =>
			(DefaultEvaluateCheckParameters.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.Key, checkParameters.GetValueOrDefault("evaluationgoal"))).Key as string) switch
			{
				EVALUATE_OPERATOR_EQ => (ReviewerRulesRes.VertexCountEqual, 219),
				EVALUATE_OPERATOR_NEQ => (ReviewerRulesRes.VertexCountNotEqual, 220),
				EVALUATE_OPERATOR_LT => (ReviewerRulesRes.VertexCountUnderMin, 215),
				EVALUATE_OPERATOR_LTE => (ReviewerRulesRes.VertexCountUnderEqMin, 216),
				EVALUATE_OPERATOR_GT => (ReviewerRulesRes.VertexCountOverMax, 217),
				EVALUATE_OPERATOR_GTE => (ReviewerRulesRes.VertexCountOverEqMax, 218),
				EVALUATE_OPERATOR_BI => (ReviewerRulesRes.VertexCountInRangeEq, 252),
				EVALUATE_OPERATOR_BE => (ReviewerRulesRes.VertexCountInRange, 253),
				EVALUATE_OPERATOR_NBI => (ReviewerRulesRes.VertexCountOutRangeEq, 369),
				EVALUATE_OPERATOR_NBE => (ReviewerRulesRes.VertexCountOutRange, 370),
				_ => throw new ArgumentOutOfRangeException(nameof(checkParameters))
			};
	}
}
