/*
 * Builds the choice lists for the enum-valued properties of marker placements, pairing each
 * offered value with its localized name from SymbolRes. Each list is a property with an expression
 * body, so every read builds a new list that a caller can change without affecting other callers.
 * The values are boxed to object, so lists of different enums share one type and one editor can
 * bind to any of them.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Models.Utilities;
using LocalRes = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The choices of the marker placements' enumerator properties, each value with its name.</summary>
  public static class PlacementItems
  {
    /// <summary>
    /// Boxing the enum value into object lets every list below share the KeyValuePair&lt;object,
    /// string&gt; type, whatever enum it holds.
    /// </summary>
    private static KeyValuePair<object, string> Item(object value, string name) => new KeyValuePair<object, string>(value, name);

    /// <summary>
    /// Members in this block are static extensions of Util, so callers reach them as
    /// Util.PlacementEndingsItems and so on, although the code lives in this class.
    /// </summary>
    extension(Util)
    {
      // The order of the items is the order the list returns, with NoConstraint first and Custom
      // last.
      public static List<KeyValuePair<object, string>> PlacementEndingsItems => new()
      {
        Item(PlacementEndings.NoConstraint, LocalRes.SymbolRes.Endings_NoConstraint),
        Item(PlacementEndings.WithMarkers, LocalRes.SymbolRes.Endings_WithMarkers),
        Item(PlacementEndings.WithFullGap, LocalRes.SymbolRes.Endings_WithFullGap),
        Item(PlacementEndings.WithHalfGap, LocalRes.SymbolRes.Endings_WithHalfGap),
        Item(PlacementEndings.Custom, LocalRes.SymbolRes.Endings_Custom)
      };

      // Reuses the Endings_ strings of PlacementEndings, so SimplePlacementEndings.Marker shows
      // the WithMarkers text and Unconstrained shows the NoConstraint text.
      public static List<KeyValuePair<object, string>> PlacementVariableEndingsItems => new()
      {
        Item(SimplePlacementEndings.Marker, LocalRes.SymbolRes.Endings_WithMarkers),
        Item(SimplePlacementEndings.Unconstrained, LocalRes.SymbolRes.Endings_NoConstraint)
      };

      // Holds a single item, so Medium is the only randomization this list offers.
      public static List<KeyValuePair<object, string>> AlongLineRandomizationItems => new()
      {
        Item(PlacementRandomlyAlongLineRandomization.Medium, LocalRes.SymbolRes.Randomization_Medium)
      };

      public static List<KeyValuePair<object, string>> SizeVariationMethodItems => new()
      {
        Item(SizeVariationMethod.IncreasingThenDecreasing, LocalRes.SymbolRes.Variation_IncreasingThenDecreasing),
        Item(SizeVariationMethod.Random, LocalRes.SymbolRes.Variation_Random)
      };

      // Lists eight positions: the four sides first, then the four corners.
      public static List<KeyValuePair<object, string>> PlacementAroundPolygonPositionItems => new()
      {
        Item(PlacementAroundPolygonPosition.Top, LocalRes.SymbolRes.AroundPolygonPosition_Top),
        Item(PlacementAroundPolygonPosition.Bottom, LocalRes.SymbolRes.AroundPolygonPosition_Bottom),
        Item(PlacementAroundPolygonPosition.Left, LocalRes.SymbolRes.AroundPolygonPosition_Left),
        Item(PlacementAroundPolygonPosition.Right, LocalRes.SymbolRes.AroundPolygonPosition_Right),
        Item(PlacementAroundPolygonPosition.TopLeft, LocalRes.SymbolRes.AroundPolygonPosition_TopLeft),
        Item(PlacementAroundPolygonPosition.TopRight, LocalRes.SymbolRes.AroundPolygonPosition_TopRight),
        Item(PlacementAroundPolygonPosition.BottomLeft, LocalRes.SymbolRes.AroundPolygonPosition_BottomLeft),
        Item(PlacementAroundPolygonPosition.BottomRight, LocalRes.SymbolRes.AroundPolygonPosition_BottomRight)
      };

      // The names are shortened: JustBegin maps to Extremities_Begin and JustEnd maps to
      // Extremities_End.
      public static List<KeyValuePair<object, string>> ExtremityPlacementItems => new()
      {
        Item(ExtremityPlacement.Both, LocalRes.SymbolRes.Extremities_Both),
        Item(ExtremityPlacement.JustBegin, LocalRes.SymbolRes.Extremities_Begin),
        Item(ExtremityPlacement.JustEnd, LocalRes.SymbolRes.Extremities_End),
        Item(ExtremityPlacement.None, LocalRes.SymbolRes.Extremities_None)
      };

      // Holds a single item, LineMiddle.
      public static List<KeyValuePair<object, string>> PlacementOnLineRelativeToItems => new()
      {
        Item(PlacementOnLineRelativeTo.LineMiddle, LocalRes.SymbolRes.RelativeTo_Middle)
      };

      // Holds a single item, OnPolygon.
      public static List<KeyValuePair<object, string>> PlacementPolygonCenterMethodItems => new()
      {
        Item(PlacementPolygonCenterMethod.OnPolygon, LocalRes.SymbolRes.CenterMethod_OnPolygon)
      };

      // Unlike the other lists, the grid types use the unprefixed Fixed and Random strings.
      public static List<KeyValuePair<object, string>> MakerPatternFillPlacementItems => new()
      {
        Item(PlacementGridType.Fixed, LocalRes.SymbolRes.Fixed),
        Item(PlacementGridType.Random, LocalRes.SymbolRes.Random)
      };

      // RemoveIfCenterOutsideBoundary is labelled by the shorter resource name
      // Clip_RemoveIfCenterOutside.
      public static List<KeyValuePair<object, string>> MarkerPatternFillClipItems => new()
      {
        Item(PlacementClip.ClipAtBoundary, LocalRes.SymbolRes.Clip_ClipAtBoundary),
        Item(PlacementClip.RemoveIfCenterOutsideBoundary, LocalRes.SymbolRes.Clip_RemoveIfCenterOutside),
        Item(PlacementClip.DoNotTouchBoundary, LocalRes.SymbolRes.Clip_DoNotTouchBoundary),
        Item(PlacementClip.DoNotClip, LocalRes.SymbolRes.Clip_DoNotClip)
      };
    }
  }
}
