/*
 * Picks the error message resource string and numeric code for a Data Reviewer rule from that
 * rule's check parameters. The constructor captures the rule's CheckParameters and the geometry
 * type of its primary layer. Each Get method reads one or two parameters by name, switches on
 * their values and returns a (message, number) pair, falling back to a general message for the
 * check when no case matches. The ReviewerRuleCategory enum is declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	static partial class ReviewerRulesUtilities
	{
		private sealed partial class RuleErrorMessageProvider
		{
			/// <summary>
			/// Check parameters keyed by lowercase names such as "evaluationgoal".
			/// </summary>
			private readonly IReadOnlyDictionary<string, string> checkParameters;
			/// <summary>
			/// Only GetValencyErrorMessage reads it.
			/// </summary>
			private readonly GeometryType primaryGeomType;

			/// <summary>The messages of a rule whose primary layer has the geometry type given.</summary>
			internal RuleErrorMessageProvider(RunDataCheckRule rule, GeometryType primaryGeometryType)
			{
				checkParameters = rule.CheckParameters;
				primaryGeomType = primaryGeometryType;
			}

			/// <summary>
			/// Two levels: first the evaluation geometry (whole polyline, parts or segments), then
			/// the comparison operator. Example: PARTS with EVALUATE_OPERATOR_GT gives
			/// (EPL_PartsOverMax_ErrMsg, 171). GetValueOrDefault returns null for a missing
			/// parameter, which matches no case.
			/// </summary>
			internal (string, int) GetEvaluatePolylineErrorMessage()
			{
				string evaluationGeometry = checkParameters.GetValueOrDefault("polylineevaluationgeometry");
				string evaluationGoal = checkParameters.GetValueOrDefault("evaluationgoal");

				switch (evaluationGeometry)
				{
					case POLYLINE:
						switch (evaluationGoal)
						{
							case EVALUATE_OPERATOR_EQ: return (ReviewerRulesRes.EPL_LineEqual_ErrMsg, 168);
							case EVALUATE_OPERATOR_NEQ: return (ReviewerRulesRes.EPL_LineNotEqual_ErrMsg, 169);
							case EVALUATE_OPERATOR_LT: return (ReviewerRulesRes.EPL_LineUnderMin_ErrMsg, 167);
							case EVALUATE_OPERATOR_LTE: return (ReviewerRulesRes.EPL_LineUnderEqMin_ErrMsg, 387);
							case EVALUATE_OPERATOR_GT: return (ReviewerRulesRes.EPL_LineOverMax_ErrMsg, 166);
							case EVALUATE_OPERATOR_GTE: return (ReviewerRulesRes.EPL_LineOverEqMax_ErrMsg, 384);
							case EVALUATE_OPERATOR_BI: return (ReviewerRulesRes.EPL_LinenRange_ErrMsg, 170);
							case EVALUATE_OPERATOR_BE: return (ReviewerRulesRes.EPL_LineInRangeEq_ErrMsg, 390);
							case EVALUATE_OPERATOR_NBI: return (ReviewerRulesRes.EPL_LineOutRangeEq_ErrMsg, 365);
							case EVALUATE_OPERATOR_NBE: return (ReviewerRulesRes.EPL_LineOutRange_ErrMsg, 393);
						}
						// An unmatched goal breaks out to the general message below instead of
						// returning.
						break;
					case PARTS:
						switch (evaluationGoal)
						{
							case EVALUATE_OPERATOR_EQ: return (ReviewerRulesRes.EPL_PartsEqual_ErrMsg, 173);
							case EVALUATE_OPERATOR_NEQ: return (ReviewerRulesRes.EPL_PartsNotEqual_ErrMsg, 174);
							case EVALUATE_OPERATOR_LT: return (ReviewerRulesRes.EPL_PartsUnderMin_ErrMsg, 172);
							case EVALUATE_OPERATOR_LTE: return (ReviewerRulesRes.EPL_PartsUnderEqMin_ErrMsg, 388);
							case EVALUATE_OPERATOR_GT: return (ReviewerRulesRes.EPL_PartsOverMax_ErrMsg, 171);
							case EVALUATE_OPERATOR_GTE: return (ReviewerRulesRes.EPL_PartsOverEqMax_ErrMsg, 385);
							case EVALUATE_OPERATOR_BI: return (ReviewerRulesRes.EPL_PartsInRange_ErrMsg, 175);
							case EVALUATE_OPERATOR_BE: return (ReviewerRulesRes.EPL_PartsInRangeEq_ErrMsg, 391);
							case EVALUATE_OPERATOR_NBI: return (ReviewerRulesRes.EPL_PartsOutRangeEq_ErrMsg, 366);
							case EVALUATE_OPERATOR_NBE: return (ReviewerRulesRes.EPL_PartsOutRange_ErrMsg, 394);
						}
						break;
					case SEGMENTS:
						switch (evaluationGoal)
						{
							case EVALUATE_OPERATOR_EQ: return (ReviewerRulesRes.EPL_SegmentsEqual_ErrMsg, 178);
							case EVALUATE_OPERATOR_NEQ: return (ReviewerRulesRes.EPL_SegmentsNotEqual_ErrMsg, 179);
							case EVALUATE_OPERATOR_LT: return (ReviewerRulesRes.EPL_SegmentsUnderMin_ErrMsg, 177);
							case EVALUATE_OPERATOR_LTE: return (ReviewerRulesRes.EPL_SegmentsUnderEqMin_ErrMsg, 389);
							case EVALUATE_OPERATOR_GT: return (ReviewerRulesRes.EPL_SegmentsOverMax_ErrMsg, 176);
							case EVALUATE_OPERATOR_GTE: return (ReviewerRulesRes.EPL_SegmentsOverEqMax_ErrMsg, 386);
							case EVALUATE_OPERATOR_BI: return (ReviewerRulesRes.EPL_SegmentsInRange_ErrMsg, 180);
							case EVALUATE_OPERATOR_BE: return (ReviewerRulesRes.EPL_SegmentsInRangeEq_ErrMsg, 392);
							case EVALUATE_OPERATOR_NBI: return (ReviewerRulesRes.EPL_SegmentsOutRangeEq_ErrMsg, 367);
							case EVALUATE_OPERATOR_NBE: return (ReviewerRulesRes.EPL_SegmentsOutRange_ErrMsg, 395);
						}
						break;
				}

				// Reached for an unknown or missing geometry or goal; its number equals that of
				// the POLYLINE equal case.
				return (ReviewerRulesRes.EvaluatePolylineLength_ErrMsg, 168);
			}

			internal (string, int) GetEvaluateZValuesErrorMessage()
			{
				// Reads with the indexer rather than GetValueOrDefault, so the default branch
				// covers only a goal that is present but unknown, not an absent key.
				switch (checkParameters["evaluationgoal"])
				{
					case EVALUATE_OPERATOR_LT: return (ReviewerRulesRes.EvaluateZValuesCheckLT_ErrMsg, 237);
					case EVALUATE_OPERATOR_LTE: return (ReviewerRulesRes.EvaluateZValuesCheckLTE_ErrMsg, 238);
					case EVALUATE_OPERATOR_GT: return (ReviewerRulesRes.EvaluateZValuesCheckGT_ErrMsg, 239);
					case EVALUATE_OPERATOR_GTE: return (ReviewerRulesRes.EvaluateZValuesCheckGTE_ErrMsg, 240);
					case EVALUATE_OPERATOR_EQ: return (ReviewerRulesRes.EvaluateZValuesRuleEqual_ErrMsg, 241);
					case EVALUATE_OPERATOR_NEQ: return (ReviewerRulesRes.EvaluateZValuesCheckNotEqual_ErrMsg, 242);
					case EVALUATE_OPERATOR_BI: return (ReviewerRulesRes.EvaluateZValuesCheckInBetweenIncludeBounds_ErrMsg, 243);
					case EVALUATE_OPERATOR_BE: return (ReviewerRulesRes.EvaluateZValuesCheckInBetweenExcludeBounds_ErrMsg, 244);
					case EVALUATE_OPERATOR_NBI: return (ReviewerRulesRes.EvaluateZValuesCheckNotBetweenIncludeBounds_ErrMsg, 245);
					case EVALUATE_OPERATOR_NBE: return (ReviewerRulesRes.EvaluateZValuesCheckNotBetweenExcludeBounds_ErrMsg, 246);
					// The general Z message reuses 237, the number of the less-than case.
					default: return (ReviewerRulesRes.EvaluateZValues_ErrMsg, 237);
				}
			}

			internal (string, int) GetEvaluateIntersectionCountErrorMessage()
			{
				string evaluationGoal = checkParameters.GetValueOrDefault("evaluationgoal");
				// Looks the goal up among the default evaluate parameters with invariant-culture
				// comparison. If no entry matches, matchingParameter is null, the switch sees
				// null, and the default case is taken.
				var matchingParameter = DefaultEvaluateCheckParameters.FirstOrDefault(
					x => StringComparer.InvariantCulture.Equals(x.Key, (object)evaluationGoal));

				// Switches on the matched entry's key, not on the raw parameter string.
				switch (matchingParameter?.Key as string)
				{
					case EVALUATE_OPERATOR_EQ: return (ReviewerRulesRes.EIC_EQ_ErrMsg, 271);
					case EVALUATE_OPERATOR_NEQ: return (ReviewerRulesRes.EIC_NEQ_ErrMsg, 272);
					case EVALUATE_OPERATOR_LT: return (ReviewerRulesRes.EIC_LT_ErrMsg, 267);
					case EVALUATE_OPERATOR_LTE: return (ReviewerRulesRes.EIC_LTE_ErrMsg, 268);
					case EVALUATE_OPERATOR_GT: return (ReviewerRulesRes.EIC_GT_ErrMsg, 269);
					case EVALUATE_OPERATOR_GTE: return (ReviewerRulesRes.EIC_GTE_ErrMsg, 270);
					case EVALUATE_OPERATOR_BI: return (ReviewerRulesRes.EIC_BI_ErrMsg, 273);
					case EVALUATE_OPERATOR_BE: return (ReviewerRulesRes.EIC_BE_ErrMsg, 274);
					case EVALUATE_OPERATOR_NBI: return (ReviewerRulesRes.EIC_NBI_ErrMsg, 275);
					case EVALUATE_OPERATOR_NBE: return (ReviewerRulesRes.EIC_NBE_ErrMsg, 276);
					default: return (ReviewerRulesRes.EvaluateIntersectionCount_ErrMsg, 267);
				}
			}

			/// <summary>
			/// Three outcomes. A polyline primary layer always gives the line-line message (761),
			/// whatever the parameters. Otherwise "onlymissingpoints" chooses between the
			/// missing-point message (762) and the point-line message (760).
			/// </summary>
			internal (string, int) GetValencyErrorMessage()
			{
				if (primaryGeomType == GeometryType.Polyline)
				{
					return (ReviewerRulesRes.ValencyLineLineRuleErrorMessage, 761);
				}

				// A missing or unparsable value counts as false. Example: "True" parses
				// case-insensitively and gives 762, while "yes" fails to parse and gives 760.
				bool onlyMissingPoints = bool.TryParse(checkParameters.GetValueOrDefault("onlymissingpoints"), out var parsed) && parsed;
				if (onlyMissingPoints)
				{
					return (ReviewerRulesRes.ValencyMissingPointRuleErrorMessage, 762);
				}

				return (ReviewerRulesRes.ValencyPointLineRuleErrorMessage, 760);
			}
		}

		/// <summary>
		/// Undefined comes first, so it has value 0 and is what default(ReviewerRuleCategory)
		/// yields.
		/// </summary>
		internal enum ReviewerRuleCategory
		{
			Undefined,
			Attribute,
			FeatureIntegrity,
			SpatialRelationship,
			Polygon,
			Polyline,
			ZValue,
			Event,
			Advanced
		}
	}
}
