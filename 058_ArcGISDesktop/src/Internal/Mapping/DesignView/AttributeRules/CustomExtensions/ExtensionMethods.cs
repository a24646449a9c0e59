/*
 * Static extension helpers for the attribute rules design view. They check by reflection whether a
 * property name belongs to a view model's immediate base type, map reviewer rule categories and
 * attribute rule types to localized display strings, choose which reviewer checks a table supports
 * for a given rule type, and collect a table's system field names. GetSupportedChecks relies on
 * the private IsEditorTrackingField to ignore editor tracking text fields when offering the
 * regular expression check. GetSystemFields appends into a list the caller supplies, so calling it
 * twice with the same list adds every name again.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions
{
	internal static class ExtensionMethods
	{
		#region AttributeRuleViewModel
		/// <summary>
		/// Returns true when the name matches, ignoring case, a public property of the runtime type
		/// that the immediate base type also declares as a public instance property. A null or
		/// empty name returns false. A property declared only on the subclass returns false, and
		/// types further up the hierarchy are not searched.
		/// </summary>
		public static bool IsBaseProperty(this AttributeRuleViewModel obj, string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName))
				return false;

			var type = obj.GetType();
			var baseType = type.BaseType;

			// Properties are matched to the base type by name alone, so a subclass property that
			// hides a base property with the same name still counts as a base property.
			var properties = type.GetProperties().Where(input => baseType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Any(i => i.Name == input.Name)).ToList();
			// Both names are lowered with the current culture before comparing, so "NAME" and
			// "name" match.
			if (null != properties.Where(prop => prop.Name.ToLower() == propertyName.ToLower()).FirstOrDefault())
				return true;
			return false;
		}
		#endregion

		#region GetDescriptionString
		/// <summary>
		/// Any category not listed here, including values added to the enum later, falls to the
		/// default category string.
		/// </summary>
		public static string GetDescriptionString(this ReviewerRuleCategory reviewerRuleCategory)
		{
			switch (reviewerRuleCategory)
			{
				case ReviewerRuleCategory.Attributes:
					return ReviewerViewRes.RuleCategoryAttributes;
				case ReviewerRuleCategory.FeatureIntegrity:
					return ReviewerViewRes.RuleCategoryFeatureIntegrity;
				case ReviewerRuleCategory.Metadata:
					return ReviewerViewRes.RuleCategoryMetadata;
				case ReviewerRuleCategory.SpatialRelationships:
					return ReviewerViewRes.RuleCategorySpatialRelationship;
				case ReviewerRuleCategory.Polygon:
					return ReviewerViewRes.RuleCategoryPolygon;
				case ReviewerRuleCategory.Polyline:
					return ReviewerViewRes.RuleCategoryPolyline;
				case ReviewerRuleCategory.ZValue:
					return ReviewerViewRes.RuleCategoryZValue;
				case ReviewerRuleCategory.Event:
					return ReviewerViewRes.RuleCategoryEvent;
				default:
					return ReviewerViewRes.RuleCategoryDefault;
			}
		}
		#endregion


		#region GetRuleTypeString
		/// <summary>
		/// Unknown and any unlisted rule type both map to the same Unknown string.
		/// </summary>
		public static string GetRuleTypeString(this AttributeRuleType attributeRuleType)
		{
			switch (attributeRuleType)
			{
				case AttributeRuleType.Constraint:
					return DesignViewRes.Constraint;
				case AttributeRuleType.Validation:
					return DesignViewRes.Validation;
				case AttributeRuleType.Calculation:
					return DesignViewRes.Calculation;
				case AttributeRuleType.Session:
					return DesignViewRes.Session;
				case AttributeRuleType.Unknown:
					return DesignViewRes.Unknown;
				default:
					return DesignViewRes.Unknown;
			}


		}
		#endregion

		#region GetSupportedChecks
		/// <summary>
		/// Builds the list in a fixed order from the table's geometry, Z, M, vertical coordinate
		/// system, subtype, domain, route and field facts. Only Constraint and Validation add
		/// entries. Calculation, Session and any other rule type return an empty list, as does
		/// Validation when showAOValidationRules is false.
		/// </summary>
		public static List<ReviewerRuleType> GetSupportedChecks(this TableProperties tableProperties, AttributeRuleType attributeRuleType, bool showAOValidationRules)
		{
			List<ReviewerRuleType> reviewerRuleTypes = new List<ReviewerRuleType>();
			var geometryType = tableProperties.GeometryType;
			var hasZ = tableProperties.HasZ;
			var hasM = tableProperties.HasM;
			var hasVcs = tableProperties.HasVcs;
			var hasSubtype = tableProperties.HasSubtype;
			var hasDomain = tableProperties.HasDomain;
			// The table counts as a route when its route ID field name is non-empty.
			var hasRoute = !string.IsNullOrEmpty(tableProperties.RouteInfo.RouteIDFieldName);
			// True only when at least one string field is not an editor tracking field. A null
			// field collection gives false, which hides the regular expression check.
			bool hasTextField = tableProperties.Fields?.Any(x => x.FieldType == esriFieldType.esriFieldTypeString && !tableProperties.IsEditorTrackingField(x.Name)) ?? false;
			
			switch (attributeRuleType)
			{
				case AttributeRuleType.Constraint:
					// Only point, polyline and polygon tables get the feature-on-feature
					// constraint. Any other geometry type leaves the Constraint list empty.
					switch (geometryType)
					{
						case GeometryType.Point:
						case GeometryType.Polyline:
						case GeometryType.Polygon:
							reviewerRuleTypes.Add(ReviewerRuleType.FeatureOnFeatureRule);
							break;
					}

					if (geometryType == GeometryType.Polyline || geometryType == GeometryType.Polygon)
					{
						reviewerRuleTypes.Add(ReviewerRuleType.CutbacksRule);
						reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePartCountRule);
						reviewerRuleTypes.Add(ReviewerRuleType.EvaluateVertexCountRule);

						// The table counts as projected when its spatial reference is a projected
						// system or has WKID 3857 or 4326. This gates the duplicate vertex, length
						// and perimeter/area constraints. For example, a 4326 polyline without Z
						// or M gets eight checks in this order: feature-on-feature, cutbacks, part
						// count, vertex count, duplicate vertex, closes on self, unnecessary
						// nodes, polyline length.
						var isPCS = tableProperties.IsPCS || tableProperties.Wkid == 3857 || tableProperties.Wkid == 4326;
						if (isPCS)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.DuplicateVertexRule);
						}

						if (geometryType == GeometryType.Polyline)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.PolylineOrPathClosesOnSelfRule);
							reviewerRuleTypes.Add(ReviewerRuleType.UnnecessaryNodesRule);

							if (isPCS)
							{
								reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePolylineLengthRule);
							}
							//Check for Z and M
							if (hasZ || hasM)
							{
								reviewerRuleTypes.Add(ReviewerRuleType.MonotonicityRule);
							}
						}
						else if (geometryType == GeometryType.Polygon)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.UnnecessaryPolygonBoundariesRule);
							if (isPCS)
							{
								reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePolygonPerimeterAreaRule);
							}
						}
					}
					break;

				case AttributeRuleType.Validation:
					// Unlike Constraint, the Validation branch adds duplicate vertex, length and
					// perimeter/area checks without the projected-system condition.
					if (showAOValidationRules)
					{
						reviewerRuleTypes.Add(ReviewerRuleType.QueryAttributesRule);
						reviewerRuleTypes.Add(ReviewerRuleType.TableToTableRule);
						reviewerRuleTypes.Add(ReviewerRuleType.UniqueIDRule);
						if (hasTextField)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.RegulartExepressionRule);
						}
						if (hasSubtype)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.SubtypeRule);
						}
						if (hasDomain)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.DomainRule);
						}
						if (geometryType == GeometryType.Point || geometryType == GeometryType.Polyline)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.ValencyRule);
							// Event checks require a non-empty from-route ID field. The overlap
							// check is then added only for polylines.
							if (!string.IsNullOrEmpty(tableProperties.EventInfo.FromRouteIDFieldName))
							{
								reviewerRuleTypes.Add(ReviewerRuleType.FindOrphanEventsRule);
								reviewerRuleTypes.Add(ReviewerRuleType.FindInvalidEventMeasuresRule);
								if (geometryType == GeometryType.Polyline)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.FindEventOverlapsRule);
								}
							}
						}
						if (tableProperties.IsParticipatingInRelationshipClass)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.RelationshipRule);
						}

						switch (geometryType)
						{
							case GeometryType.Point:
							case GeometryType.Polyline:
							case GeometryType.Polygon:
								// The Z-value check needs both Z values and a vertical coordinate
								// system. The other three checks in this case are added for every
								// point, polyline and polygon table.
								if (hasZ && hasVcs)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.EvaluateZValuesRule);
								}
								reviewerRuleTypes.Add(ReviewerRuleType.FeatureOnFeatureRule);
								reviewerRuleTypes.Add(ReviewerRuleType.DuplicateFeatureRule);
								reviewerRuleTypes.Add(ReviewerRuleType.InvalidGeometryRule);
								break;
						}
						if (geometryType == GeometryType.Polyline || geometryType == GeometryType.Polygon)
						{
							reviewerRuleTypes.Add(ReviewerRuleType.CutbacksRule);
							reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePartCountRule);
							reviewerRuleTypes.Add(ReviewerRuleType.EvaluateVertexCountRule);
							reviewerRuleTypes.Add(ReviewerRuleType.DuplicateVertexRule);
							reviewerRuleTypes.Add(ReviewerRuleType.NonLinearSegmentRule);
							if (hasZ && hasVcs)
							{
								reviewerRuleTypes.Add(ReviewerRuleType.AdjacentVertexElevationChangeRule);
							}

							if (geometryType == GeometryType.Polyline)
							{
								//Polyline specific checks
								reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePolylineLengthRule);
								reviewerRuleTypes.Add(ReviewerRuleType.PolylineOrPathClosesOnSelfRule);
								reviewerRuleTypes.Add(ReviewerRuleType.UnnecessaryNodesRule);
								reviewerRuleTypes.Add(ReviewerRuleType.FindOrphansRule);
								reviewerRuleTypes.Add(ReviewerRuleType.EvaluateIntersectionCountRule);
								reviewerRuleTypes.Add(ReviewerRuleType.FindDanglesRule);

								//Check for Z and M
								if (hasZ || hasM)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.MonotonicityRule);
								}

								// Event-on-event needs a route and M values, and is not offered
								// for file or mobile geodatabases. Event gaps needs only a route
								// and M.
								if (hasRoute && hasM && !tableProperties.IsFileGDB && !tableProperties.IsMobileGDB)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.EventOnEventRule);
								}
								//Check for Route
								if (hasM && hasRoute)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.FindEventGapsRule);
								}
								if (hasZ && hasVcs)
								{
									reviewerRuleTypes.Add(ReviewerRuleType.DifferentZIntersectionRule);
								}
							}
							else if (geometryType == GeometryType.Polygon)
							{
								//Polygon specific checks
								reviewerRuleTypes.Add(ReviewerRuleType.EvaluatePolygonPerimeterAreaRule);
								reviewerRuleTypes.Add(ReviewerRuleType.UnnecessaryPolygonBoundariesRule);
								reviewerRuleTypes.Add(ReviewerRuleType.PolygonOverlapIsSliver);
								reviewerRuleTypes.Add(ReviewerRuleType.UnclosedPolygonRule);
								reviewerRuleTypes.Add(ReviewerRuleType.PolygonSliverRule);
								reviewerRuleTypes.Add(ReviewerRuleType.PolygonGapIsSliverRule);
								reviewerRuleTypes.Add(ReviewerRuleType.FindPolygonWithHolesRule);
							}
						}
					}
					break;
			}
			return reviewerRuleTypes;
		}

		/// <summary>
		/// Returns false whenever editor tracking is disabled. Otherwise it compares the name,
		/// ignoring case, against the editor, edit date, creator and create date field names.
		/// </summary>
		private static bool IsEditorTrackingField(this TableProperties tableProperties, string fieldName)
		{
			var etInfo = tableProperties.EditorTrackingInfo;
			return etInfo.IsEditTrackingEnabled && (
				string.Compare(etInfo.EditorFieldName, fieldName, true) == 0 ||
				string.Compare(etInfo.EditDateFieldName, fieldName, true) == 0 ||
				string.Compare(etInfo.CreatorFieldName, fieldName, true) == 0 ||
				string.Compare(etInfo.CreateDateFieldName, fieldName, true) == 0
			);
		}
		#endregion

		#region GetSystemFields
		/// <summary>
		/// Builds a list of all system fields in the class.
		/// system fields = editor tracking fields, OID, Global ID, etc.
		/// </summary>
		public static void GetSystemFields(this DETable table, List<string> systemFields)
		{
			// With editor tracking on, all four tracking names are appended without checking them
			// for empty values or for duplicates already in the list.
			if (table.EditorTrackingEnabled)
			{
				systemFields.Add(table.EditorFieldName);
				systemFields.Add(table.CreatorFieldName);
				systemFields.Add(table.EditedAtFieldName);
				systemFields.Add(table.CreatedAtFieldName);
			}
			if (table.HasGlobalID)
			{
				systemFields.Add(table.GlobalIDFieldName);
			}
			if (table.HasOID)
			{
				systemFields.Add(table.OIDFieldName);
			}
			// Feature classes also contribute their shape field name. Area and length field names
			// are added only when they are non-empty.
			var fcTable = table as DEFeatureClass;
			if (fcTable != null)
			{
				systemFields.Add(fcTable.ShapeFieldName);
				if (!string.IsNullOrEmpty(fcTable.AreaFieldName))
				{
					systemFields.Add(fcTable.AreaFieldName);
				}
				if (!string.IsNullOrEmpty(fcTable.LengthFieldName))
				{
					systemFields.Add(fcTable.LengthFieldName);
				}
			}
		}
		#endregion GetSystemFields

	}
}
