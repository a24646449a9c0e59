/*
 * Offers the marker placement choices in a symbol editor and converts a placement from one type to
 * another. UpdatePlacementTypesForSymbol works out the geometry that a symbol layer's effect chain
 * produces. It then fills a bound collection with shared PlacementType entries taken from
 * _placementTypes. When an entry is chosen, BuildNewPlacement creates the new CIM placement and
 * carries over matching settings and the PrimitiveName from the old one. CollectPlacementOverrides
 * and KeepOnly gather and prune the primitive overrides keyed on that PrimitiveName, and their
 * per-type property name lists must match. MarkerPlacementTemplateSelector picks the editor
 * template for a placement, and DashTemplateToStringConverter turns a placement template array
 * into space-separated text and back.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Pairs a display name with a CIM placement type. The instances used by the methods below all
	/// come from _placementTypes, so the entries added to a collection are the same objects on
	/// every call.
	/// </summary>
	public class PlacementType
	{
		public string name { get; set; }
		public Type type { get; set; }

		/// <summary>
		/// Returning name means a list that shows the item without a template displays the resource
		/// text.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Fills placementTypes with the choices that fit the geometry reaching layer after the
		/// effects GeometricEffectHelper.GetEffects returns for it, not the symbol's own geometry
		/// type.
		/// </summary>
		public static void UpdatePlacementTypesForSymbol(ObservableCollection<PlacementType> placementTypes, CIMMultiLayerSymbol symbol, CIMSymbolLayer layer)
		{
			mitaDorType inputType = GeometricEffectHelper.GeometryTypeFromSymbol(symbol);
			List<CIMGeometricEffect> effects = GeometricEffectHelper.GetEffects(symbol, layer);
			// The placements are matched against the output type of the effect chain, computed
			// from the symbol's input type.
			mitaDorType outputGeomType = GeometricEffectHelper.EffectChainOutputType(effects, inputType);

			UpdatePlacementTypesForGeometry(placementTypes, outputGeomType);
		}

		/// <summary>
		/// Updates the list of available placement types.
		/// If the geometry type is point, none are available.
		/// If the geometry type is polyline, only marker line placements are available.
		/// If the geometry type is polygon, only marker polygon placements are available.
		/// </summary>
		private static void UpdatePlacementTypesForGeometry(ObservableCollection<PlacementType> placementTypes, mitaDorType inputType)
		{
			// Clearing first means any geometry type other than mitaDorPolyline or mitaDorPolygon
			// leaves the collection empty. Every type indexed below is a key of _placementTypes,
			// and indexing a type missing from the dictionary throws KeyNotFoundException.
			placementTypes.Clear();

			// Polylines get eight entries, including AtExtremities and AtMeasuredUnits, which the
			// polygon list leaves out.
			if (inputType == mitaDorType.mitaDorPolyline)
			{
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineSameSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineRandomSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineVariableSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAtExtremities)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementOnLine)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementOnVertices)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAtRatioPositions)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAtMeasuredUnits)]);
			}
			else if (inputType == mitaDorType.mitaDorPolygon)
			{
				// Polygons get the same along-line, on-line, vertex and ratio choices as
				// polylines, followed by the three polygon placements, nine entries in all.
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineSameSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineRandomSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAlongLineVariableSize)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementOnLine)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementOnVertices)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAtRatioPositions)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementPolygonCenter)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementInsidePolygon)]);
				placementTypes.Add(_placementTypes[typeof(CIMMarkerPlacementAroundPolygon)]);
			}
		}

		/// <summary>
		/// Builds a new placement of the given type. It attempts to retain common properties from the old placement.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="oldPlacement"></param>
		/// <returns></returns>
		public static CIMMarkerPlacement BuildNewPlacement(Type type, CIMMarkerPlacement oldPlacement)
		{
			// common placement properties
			bool placePerPart = false;

			// common stroke placement properties
			bool angleToLine = true;
			// These defaults stand when oldPlacement is null or does not have the property in
			// question.
			bool keepUpright = false;
			double offset = 0;

			// common along line properties
			PlacementEndings endings = PlacementEndings.NoConstraint;
			// customEndingOffset is read back only into same-size and random-size placements.
			double customEndingOffset = 0;
			double offsetAlongLine = 0;
			// A one-value template of 12 is the fallback when the old placement has no template to
			// carry over.
			double[] placementTemplate = new double[] { 12 };

			// set common properties
			if (oldPlacement != null)
			{
				// Each variable holds the result of an as-cast below and is non-null only when
				// oldPlacement is of that type.
				CIMMarkerStrokePlacement oldStrokePlacement;
				CIMMarkerPlacementAlongLineSameSize oldSameSize;
				CIMMarkerPlacementAlongLineRandomSize oldRandomSize;
				CIMMarkerPlacementAlongLineVariableSize oldVariableSize;
				CIMMarkerPlacementAtExtremities oldExtremities;
				CIMMarkerPlacementOnLine oldOnLine;

				// Ignored for 
				//   - CIMMarkerPlacementPolygonCenter
				//   - CIMMarkerPlacementInsidePolygon
				//   - CIMMarkerPlacementAroundPolygon

				placePerPart = oldPlacement.PlacePerPart;
				// Stroke properties are copied in their own if, not in the chain below. An
				// along-line, extremity or on-line placement therefore contributes both these
				// values and its subtype settings.
				if ((oldStrokePlacement = oldPlacement as CIMMarkerStrokePlacement) != null)
				{

					angleToLine = oldStrokePlacement.AngleToLine;
					keepUpright = oldStrokePlacement.KeepUpright;
					offset = oldStrokePlacement.Offset;
				}
				// At most one branch of this chain runs. A placement matching none of them keeps
				// the defaults for endings, offsets and template.
				if ((oldSameSize = oldPlacement as CIMMarkerPlacementAlongLineSameSize) != null)
				{
					endings = oldSameSize.Endings;
					customEndingOffset = oldSameSize.CustomEndingOffset;
					offsetAlongLine = oldSameSize.OffsetAlongLine;
					placementTemplate = oldSameSize.PlacementTemplate;
				}
				else if ((oldRandomSize = oldPlacement as CIMMarkerPlacementAlongLineRandomSize) != null)
				{
					endings = oldRandomSize.Endings;
					customEndingOffset = oldRandomSize.CustomEndingOffset;
					offsetAlongLine = oldRandomSize.OffsetAlongLine;
					placementTemplate = oldRandomSize.PlacementTemplate;
				}
				else if ((oldVariableSize = oldPlacement as CIMMarkerPlacementAlongLineVariableSize) != null)
				{
					// Variable-size placements carry only SimplePlacementEndings, so Marker maps
					// to WithMarkers and every other value maps to WithFullGap. They have no
					// custom ending offset or offset along line to carry.
					endings = oldVariableSize.Endings == SimplePlacementEndings.Marker ? PlacementEndings.WithMarkers : PlacementEndings.WithFullGap;
					placementTemplate = oldVariableSize.PlacementTemplate;
				}
				else if ((oldExtremities = oldPlacement as CIMMarkerPlacementAtExtremities) != null)
				{
					offsetAlongLine = oldExtremities.OffsetAlongLine;
				}
				else if ((oldOnLine = oldPlacement as CIMMarkerPlacementOnLine) != null)
				{
					// StartPointOffset is carried as offsetAlongLine. Switching from on-line with
					// a start offset of 5 to at-extremities gives OffsetAlongLine 5, and switching
					// back gives StartPointOffset 5.
					offsetAlongLine = oldOnLine.StartPointOffset;
				}
			}

			// init new
			CIMMarkerPlacement newPlacement;
			// Types are compared exactly. A null or unlisted type matches no branch, and the
			// method returns null.
			if (type == typeof(CIMMarkerPlacementAlongLineSameSize))
			{
				// PlacePerPart is set to true here whatever the old placement held, while most
				// other branches carry placePerPart over.
				newPlacement = new CIMMarkerPlacementAlongLineSameSize()
				{
					PlacePerPart = true,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					CustomEndingOffset = customEndingOffset,
					Endings = endings,
					OffsetAlongLine = offsetAlongLine,
					PlacementTemplate = placementTemplate
				};
			}
			else if (type == typeof(CIMMarkerPlacementAlongLineRandomSize))
			{
				// Takes the same carried settings as the same-size branch, plus medium
				// randomization and a fixed seed of 13 instead of a drawn one.
				newPlacement = new CIMMarkerPlacementAlongLineRandomSize()
				{
					PlacePerPart = true,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					CustomEndingOffset = customEndingOffset,
					Endings = endings,
					OffsetAlongLine = offsetAlongLine,
					PlacementTemplate = placementTemplate,
					Randomization = PlacementRandomlyAlongLineRandomization.Medium,
					Seed = 13,
				};
			}
			else if (type == typeof(CIMMarkerPlacementAlongLineVariableSize))
			{
				// Maps the endings back down to the simple enum: WithMarkers becomes Marker and
				// anything else becomes Unconstrained. A variable-size placement with Marker
				// endings becomes WithMarkers above and Marker again here. A same-size placement
				// with WithFullGap ends up Unconstrained. ControlPointPlacement gets the same
				// value.
				var simpleEndings = endings == PlacementEndings.WithMarkers ? SimplePlacementEndings.Marker : SimplePlacementEndings.Unconstrained;
				newPlacement = new CIMMarkerPlacementAlongLineVariableSize()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					Endings = simpleEndings,
					ControlPointPlacement = simpleEndings,
					PlacementTemplate = placementTemplate,
					MaxRandomOffset = 0,
					MinZoom = 0.5,
					MaxZoom = 1.5,
					NumberOfSizes = 4,
					VariationMethod = SizeVariationMethod.IncreasingThenDecreasing,
					Seed = 13,
				};
			}
			else if (type == typeof(CIMMarkerPlacementAtExtremities))
			{
				// Starts with markers at both ends, shifted along the line by the carried offset.
				newPlacement = new CIMMarkerPlacementAtExtremities()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					ExtremityPlacement = ExtremityPlacement.Both,
					OffsetAlongLine = offsetAlongLine,
				};
			}
			else if (type == typeof(CIMMarkerPlacementOnLine))
			{
				// Placed relative to the line middle, with the carried offset along the line used
				// as the start point offset.
				newPlacement = new CIMMarkerPlacementOnLine()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					RelativeTo = PlacementOnLineRelativeTo.LineMiddle,
					StartPointOffset = offsetAlongLine,
				};
			}
			else if (type == typeof(CIMMarkerPlacementOnVertices))
			{
				// Only regular vertices are enabled; control points and end points are off.
				newPlacement = new CIMMarkerPlacementOnVertices()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					PlaceOnControlPoints = false,
					PlaceOnEndPoints = false,
					PlaceOnRegularVertices = true,
				};
			}
			else if (type == typeof(CIMMarkerPlacementAtRatioPositions))
			{
				// Starts with three markers, at ratios 0.25, 0.5 and 0.75 of the line.
				newPlacement = new CIMMarkerPlacementAtRatioPositions()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					BeginPosition = 0,
					EndPosition = 0,
					FlipFirst = false,
					PositionArray = new double[] { 0.25, 0.5, 0.75 },
				};
			}
			else if (type == typeof(CIMMarkerPlacementAtMeasuredUnits))
			{
				// Starts with an interval of 100, no skipped markers and nothing at the
				// extremities. Only the shared stroke settings are carried over.
				newPlacement = new CIMMarkerPlacementAtMeasuredUnits()
				{
					PlacePerPart = placePerPart,
					AngleToLine = angleToLine,
					KeepUpright = keepUpright,
					Offset = offset,
					Interval = 100,
					SkipMarkerRate = 0,
					PlaceAtExtremities = false,
				};
			}
			else if (type == typeof(CIMMarkerPlacementPolygonCenter))
			{
				// Only placePerPart carries over into this placement; its offsets start at zero.
				newPlacement = new CIMMarkerPlacementPolygonCenter()
				{
					PlacePerPart = placePerPart,
					ClipAtBoundary = false,
					OffsetX = 0,
					OffsetY = 0,
					Method = PlacementPolygonCenterMethod.OnPolygon
				};
			}
			else if (type == typeof(CIMMarkerPlacementInsidePolygon))
			{
				// PlacePerPart is always false here. The seed is drawn fresh with
				// Random().Next(1000000), an int from 0 to 999999, so two builds of this type
				// normally differ.
				newPlacement = new CIMMarkerPlacementInsidePolygon()
				{
					PlacePerPart = false,
					Clipping = PlacementClip.ClipAtBoundary,
					GridAngle = 0,
					GridType = PlacementGridType.Fixed,
					OffsetX = 0,
					OffsetY = 0,
					Seed = new Random().Next(1000000),
					ShiftOddRows = false,
					Randomness = 100,
					StepX = 12,
					StepY = 12,
				};
			}
			else if (type == typeof(CIMMarkerPlacementAroundPolygon))
			{
				// Offset is fixed at 0 here; the carried stroke offset is not used.
				newPlacement = new CIMMarkerPlacementAroundPolygon()
				{
					PlacePerPart = placePerPart,
					Position = PlacementAroundPolygonPosition.Top,
					Offset = 0,
				};
			}
			else
			{
				// Without a matching type nothing is built, and the PrimitiveName copy below is
				// skipped.
				newPlacement = null;
			}

			// set any geometric effects names
			if (newPlacement != null && oldPlacement != null)
			{
				// Copying PrimitiveName keeps the new placement under the same name.
				// CollectPlacementOverrides and KeepOnly match overrides by that name and do
				// nothing when it is null or empty.
				newPlacement.PrimitiveName = oldPlacement.PrimitiveName;
			}
			return newPlacement;
		}

		/// <summary>
		/// Collect primitive overrides for a placement given SymbolOverrideHelper
		/// </summary>
		/// <param name="placement"></param>
		/// <param name="symbolOverrideHelper"></param>
		/// <returns>List of CIMPrimitiveOverrides (or null if no overrides)</returns>
		public static List<CIMPrimitiveOverride> CollectPlacementOverrides(CIMMarkerPlacement placement, SymbolOverrideHelper symbolOverrideHelper)
		{
			// Returns null when there is nothing to look up. This differs from the empty list
			// returned when a name exists but none of its properties are overridden.
			if (placement == null || string.IsNullOrEmpty(placement.PrimitiveName))
			{
				return null;
			}
			else if (placement is CIMMarkerPlacementAlongLineSameSize)
			{
				// Each branch lists the overridable property names for its type, and these lists
				// must stay equal to those in KeepOnly or collected overrides are dropped there.
				// The subtype tests come before the CIMMarkerStrokePlacement branch because an
				// is-test on a base type also matches derived types.
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineSameSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineSameSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineSameSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineSameSize.Offset),
					nameof(CIMMarkerPlacementAlongLineSameSize.Endings),
					nameof(CIMMarkerPlacementAlongLineSameSize.CustomEndingOffset),
					nameof(CIMMarkerPlacementAlongLineSameSize.OffsetAlongLine),
					nameof(CIMMarkerPlacementAlongLineSameSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAlongLineRandomSize)
			{
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineRandomSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineRandomSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineRandomSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineRandomSize.Offset),
					nameof(CIMMarkerPlacementAlongLineRandomSize.Endings),
					nameof(CIMMarkerPlacementAlongLineRandomSize.CustomEndingOffset),
					nameof(CIMMarkerPlacementAlongLineRandomSize.OffsetAlongLine),
					nameof(CIMMarkerPlacementAlongLineRandomSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAlongLineVariableSize)
			{
				// The variable-size list has ControlPointPlacement but no CustomEndingOffset or
				// OffsetAlongLine, matching the properties BuildNewPlacement gives it.
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineVariableSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineVariableSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineVariableSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineVariableSize.Offset),
					nameof(CIMMarkerPlacementAlongLineVariableSize.ControlPointPlacement),
					nameof(CIMMarkerPlacementAlongLineVariableSize.Endings),
					nameof(CIMMarkerPlacementAlongLineVariableSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAtExtremities)
			{
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacementAtExtremities.PlacePerPart),
					nameof(CIMMarkerPlacementAtExtremities.AngleToLine),
					nameof(CIMMarkerPlacementAtExtremities.KeepUpright),
					nameof(CIMMarkerPlacementAtExtremities.Offset),
					nameof(CIMMarkerPlacementAtExtremities.OffsetAlongLine)
				});
			}
			else if (placement is CIMMarkerPlacementOnLine)
			{
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacementOnLine.PlacePerPart),
					nameof(CIMMarkerPlacementOnLine.AngleToLine),
					nameof(CIMMarkerPlacementOnLine.KeepUpright),
					nameof(CIMMarkerPlacementOnLine.Offset),
					nameof(CIMMarkerPlacementOnLine.StartPointOffset)
				});
			}
			else if (placement is CIMMarkerStrokePlacement)
			{
				// Stroke placements without their own branch are checked only for the four shared
				// stroke properties.
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerStrokePlacement.PlacePerPart),
					nameof(CIMMarkerStrokePlacement.AngleToLine),
					nameof(CIMMarkerStrokePlacement.KeepUpright),
					nameof(CIMMarkerStrokePlacement.Offset)
				});
			}
			else
			{
				// Any other placement is checked for PlacePerPart alone.
				return CollectPrimitiveOverrides(symbolOverrideHelper, placement.PrimitiveName, new string[]
				{
					nameof(CIMMarkerPlacement.PlacePerPart),
				});
			}
		}

		// helper functions
		private static List<CIMPrimitiveOverride> CollectPrimitiveOverrides(SymbolOverrideHelper symbolOverrideHelper, string primitiveName, string[] propertyNames)
		{
			// Always returns a new list, which may be empty. Its order follows propertyNames, and
			// a property with no override adds nothing.
			List<CIMPrimitiveOverride> overrides = new List<CIMPrimitiveOverride>();
			foreach(var propertyName in propertyNames)
			{
				// The lookup is keyed on the pair of primitive name and property name.
				CIMPrimitiveOverride primOverride = symbolOverrideHelper.FindPrimitiveOverride(primitiveName, propertyName);
				if (primOverride != null)
				{
					overrides.Add(primOverride);
				}
			}
			return overrides;
		}

		/// <summary>
		/// Sets the primitive overrides for the given placement on the symbol and removes 
		/// overrides for the placement not found in this list.
		/// </summary>
		/// <param name="placement"></param>
		/// <param name="symbolOverrideHelper"></param>
		/// <param name="symbolRef"></param>
		/// <param name="primitiveOverrides"></param>
		public static void KeepOnly(CIMMarkerPlacement placement, SymbolOverrideHelper symbolOverrideHelper, CIMSymbolReference symbolRef, List<CIMPrimitiveOverride> primitiveOverrides)
		{
			// With no name there are no overrides to address, so symbolRef is left as it is.
			if (placement == null || string.IsNullOrEmpty(placement.PrimitiveName))
			{
				return;
			}

			// The branches below mirror CollectPlacementOverrides and must list the same property
			// names per type.
			List<CIMPrimitiveOverride> effectOverrides = null;
			if (placement is CIMMarkerPlacementAlongLineSameSize)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineSameSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineSameSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineSameSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineSameSize.Offset),
					nameof(CIMMarkerPlacementAlongLineSameSize.Endings),
					nameof(CIMMarkerPlacementAlongLineSameSize.CustomEndingOffset),
					nameof(CIMMarkerPlacementAlongLineSameSize.OffsetAlongLine),
					nameof(CIMMarkerPlacementAlongLineSameSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAlongLineRandomSize)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineRandomSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineRandomSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineRandomSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineRandomSize.Offset),
					nameof(CIMMarkerPlacementAlongLineRandomSize.Endings),
					nameof(CIMMarkerPlacementAlongLineRandomSize.CustomEndingOffset),
					nameof(CIMMarkerPlacementAlongLineRandomSize.OffsetAlongLine),
					nameof(CIMMarkerPlacementAlongLineRandomSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAlongLineVariableSize)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacementAlongLineVariableSize.PlacePerPart),
					nameof(CIMMarkerPlacementAlongLineVariableSize.AngleToLine),
					nameof(CIMMarkerPlacementAlongLineVariableSize.KeepUpright),
					nameof(CIMMarkerPlacementAlongLineVariableSize.Offset),
					nameof(CIMMarkerPlacementAlongLineVariableSize.ControlPointPlacement),
					nameof(CIMMarkerPlacementAlongLineVariableSize.Endings),
					nameof(CIMMarkerPlacementAlongLineVariableSize.PlacementTemplate)
				});
			}
			else if (placement is CIMMarkerPlacementAtExtremities)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacementAtExtremities.PlacePerPart),
					nameof(CIMMarkerPlacementAtExtremities.AngleToLine),
					nameof(CIMMarkerPlacementAtExtremities.KeepUpright),
					nameof(CIMMarkerPlacementAtExtremities.Offset),
					nameof(CIMMarkerPlacementAtExtremities.OffsetAlongLine)
				});
			}
			else if (placement is CIMMarkerPlacementOnLine)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacementOnLine.PlacePerPart),
					nameof(CIMMarkerPlacementOnLine.AngleToLine),
					nameof(CIMMarkerPlacementOnLine.KeepUpright),
					nameof(CIMMarkerPlacementOnLine.Offset),
					nameof(CIMMarkerPlacementOnLine.StartPointOffset)
				});
			}
			else if (placement is CIMMarkerStrokePlacement)
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerStrokePlacement.PlacePerPart),
					nameof(CIMMarkerStrokePlacement.AngleToLine),
					nameof(CIMMarkerStrokePlacement.KeepUpright),
					nameof(CIMMarkerStrokePlacement.Offset)
				});
			}
			else
			{
				effectOverrides = FilterPrimitiveOverrides(primitiveOverrides, new string[]
				{
					nameof(CIMMarkerPlacement.PlacePerPart),
				});
			}

			// Passes the filtered list, or null when primitiveOverrides was null, under the
			// placement's name. For an on-line placement with overrides for Offset and Endings,
			// only Offset is passed, since Endings is not in its list.
			PrimitiveOverrideUtil.KeepOnly(symbolRef, placement.PrimitiveName, effectOverrides);
		}

		// helper function
		private static List<CIMPrimitiveOverride> FilterPrimitiveOverrides(List<CIMPrimitiveOverride> primitiveOverrides, string[] propertyNames)
		{
			// A null input yields null rather than an empty list, and KeepOnly passes that null
			// on.
			if (primitiveOverrides == null)
			{
				return null;
			}
			var newOverrides = new List<CIMPrimitiveOverride>();
			foreach (var primOverride in primitiveOverrides)
			{
				// Array.IndexOf compares strings by value, so a property name must match exactly,
				// including case.
				if (Array.IndexOf(propertyNames, primOverride.PropertyName) != -1)
				{
					newOverrides.Add(primOverride);
				}
			}
			return newOverrides;
		}

		/// <summary>
		/// This returns true is the placement is supported the given geometry type.
		/// </summary>
		/// <param name="placement"></param>
		/// <param name="inputType"></param>
		/// <returns></returns>
		public static bool SupportsInputGeometry(CIMMarkerPlacement placement, mitaDorType inputType)
		{
			// Fill placements are checked first and are accepted only for polygon input.
			if (placement is CIMMarkerFillPlacement)
			{
				return GeometricEffectHelper.IsPolygon(inputType);
			}

			// Stroke placements need polycurve input. A placement that is neither fill nor stroke,
			// or a null placement, gives false.
			return placement is CIMMarkerStrokePlacement && GeometricEffectHelper.IsPolycurve(inputType);
		}

		// singleton instance of PlacementType for each type
		private static Dictionary<Type, PlacementType> _placementTypes = new Dictionary<Type, PlacementType>()
		{
			{
				typeof(CIMMarkerPlacementAlongLineSameSize),
				new PlacementType() { name = SymbolRes.Placement_AlongLine, type = typeof(CIMMarkerPlacementAlongLineSameSize) }
			},
			{
				typeof(CIMMarkerPlacementAlongLineRandomSize),
				new PlacementType() { name = SymbolRes.Placement_AlongLineWithRandomSize, type = typeof(CIMMarkerPlacementAlongLineRandomSize) }
			},
			{
				typeof(CIMMarkerPlacementAlongLineVariableSize),
				new PlacementType() { name = SymbolRes.Placement_AlongLineWithVariableSize, type = typeof(CIMMarkerPlacementAlongLineVariableSize) }
			},
			{
				typeof(CIMMarkerPlacementAtExtremities),
				new PlacementType() { name = SymbolRes.Placement_AtExtremities, type = typeof(CIMMarkerPlacementAtExtremities) }
			},
			{
				typeof(CIMMarkerPlacementAtMeasuredUnits),
				new PlacementType() { name = SymbolRes.Placement_AtMeasuredUnits, type = typeof(CIMMarkerPlacementAtMeasuredUnits) }
			},
			{
				typeof(CIMMarkerPlacementAtRatioPositions),
				new PlacementType() { name = SymbolRes.Placement_AtRatioPositions, type = typeof(CIMMarkerPlacementAtRatioPositions) }
			},
			{
				typeof(CIMMarkerPlacementOnLine),
				new PlacementType() { name = SymbolRes.Placement_OnLine, type = typeof(CIMMarkerPlacementOnLine) }
			},
			{
				typeof(CIMMarkerPlacementOnVertices),
				new PlacementType() { name = SymbolRes.Placement_OnVertices, type = typeof(CIMMarkerPlacementOnVertices) }
			},
			{
				typeof(CIMMarkerPlacementPolygonCenter),
				new PlacementType() { name = SymbolRes.Placement_AtCenter, type = typeof(CIMMarkerPlacementPolygonCenter) }
			},
			{
				typeof(CIMMarkerPlacementInsidePolygon),
				new PlacementType() { name = SymbolRes.Placement_FillPolygon, type = typeof(CIMMarkerPlacementInsidePolygon) }
			},
			{
				typeof(CIMMarkerPlacementAroundPolygon),
				new PlacementType() { name = SymbolRes.Placement_AroundPolygon, type = typeof(CIMMarkerPlacementAroundPolygon) }
			}
		};
	}

	/// <summary>
	/// Maps a placement to the editor template for its concrete type. Each template comes from a
	/// settable property, and a property left unset makes the selector return null.
	/// </summary>
	public class MarkerPlacementTemplateSelector : DataTemplateSelector
	{
		public DataTemplate NotImplementedDataTemplate { get; set; }
		public DataTemplate FillPolygonDataTemplate { get; set; }
		public DataTemplate AroundPolygonDataTemplate { get; set; }
		public DataTemplate AtCenterDataTemplate { get; set; }
		public DataTemplate AlongLineDataTemplate { get; set; }
		public DataTemplate AlongLineRandomSizeDataTemplate { get; set; }
		public DataTemplate AlongLineVariableSizeDataTemplate { get; set; }
		public DataTemplate AtExtremitiesDataTemplate { get; set; }
		public DataTemplate OnLineDataTemplate { get; set; }
		public DataTemplate OnVerticesDataTemplate { get; set; }
		public DataTemplate AtRatioPositionsDataTemplate { get; set; }
		public DataTemplate AtMeasuredUnitsDataTemplate { get; set; }

		/// <summary>
		/// Accepts either a CIMMarkerPlacement or a MarkerPlacementViewModel, in which case its
		/// Placement is used.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			CIMMarkerPlacement placement = item as CIMMarkerPlacement;
			if (placement == null && item is MarkerPlacementViewModel)
			{
				placement = (item as MarkerPlacementViewModel).Placement;
			}
			if (placement == null)
			{
				// Returned when the item is neither kind or the view model holds no placement.
				return NotImplementedDataTemplate;
			}

			// Every type that BuildNewPlacement can create has a branch here. Any other placement
			// falls through to NotImplementedDataTemplate.
			if (placement is CIMMarkerPlacementInsidePolygon)
				return FillPolygonDataTemplate;
			else if (placement is CIMMarkerPlacementPolygonCenter)
				return AtCenterDataTemplate;
			else if (placement is CIMMarkerPlacementAroundPolygon)
				return AroundPolygonDataTemplate;
			else if (placement is CIMMarkerPlacementAlongLineSameSize)
				return AlongLineDataTemplate;
			else if (placement is CIMMarkerPlacementAlongLineRandomSize)
				return AlongLineRandomSizeDataTemplate;
			else if (placement is CIMMarkerPlacementAlongLineVariableSize)
				return AlongLineVariableSizeDataTemplate;
			else if (placement is CIMMarkerPlacementAtExtremities)
				return AtExtremitiesDataTemplate;
			else if (placement is CIMMarkerPlacementOnLine)
				return OnLineDataTemplate;
			else if (placement is CIMMarkerPlacementOnVertices)
				return OnVerticesDataTemplate;
			else if (placement is CIMMarkerPlacementAtRatioPositions)
				return AtRatioPositionsDataTemplate;
			else if (placement is CIMMarkerPlacementAtMeasuredUnits)
				return AtMeasuredUnitsDataTemplate;
			else
				return NotImplementedDataTemplate;
		}
	}

	/// <summary>
	/// Converts a placement template array into space-separated text for editing and parses the
	/// text back into an array.
	/// </summary>
	public class DashTemplateToStringConverter : IValueConverter
	{
		public DashTemplateToStringConverter() { }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Null and non-array values both display as empty text.
			if (value == null)
			{
				return "";
			}
			else if (value is double[])
			{
				double[] array = value as double[];
				var builder = new StringBuilder();
				for (int i = 0; i < array.Length; ++i)
				{
					// round to prevent the inaccuracies of floats from appearing in the ui
					double accurateValue = Math.Round(array[i] * 10000) / 10000;

					// Rounding to four decimals turns 3.00000000001 into 30000.0000001, which
					// rounds to 30000 and divides back to 3. Math.Round rounds halves to even by
					// default. StringBuilder.Append formats the number with the current culture.
					builder.Append(accurateValue);
					// Every value, the last one included, is followed by a space, so {12, 6} gives
					// "12 6 ". ConvertBack trims that trailing space.
					builder.Append(" ");
				}
				return builder.ToString();
			}
			else
			{
				return "";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is string)
			{
				// Splits on single spaces only. Repeated spaces produce empty tokens, which
				// TryParse rejects and the loop skips.
				string[] toks = (value as string).Trim().Split(' ');
				var list = new List<double>();
				for (int i = 0; i < toks.Length; ++i)
				{
					double result;
					// Unparseable tokens are dropped silently, so "3 x 4" becomes {3, 4}. Parsing
					// uses the current culture, as the formatting in Convert does.
					if (double.TryParse(toks[i], out result))
					{
						list.Add(result);
					}
				}
				// Text containing no number returns null rather than an empty array, and Convert
				// displays that null as empty text.
				if (list.Count == 0)
				{
					return null;
				}
				else
				{
					var array = new double[list.Count];
					for (int i = 0; i < list.Count; ++i)
					{
						array[i] = list[i];
					}
					return array;
				}
			}
			else
			{
				// Values that are not strings convert back to null.
				return null;
			}
		}
	}
}
