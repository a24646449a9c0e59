/*
 * Works out which style settings and style kinds the layout's current selection can take, by
 * looking at the selected elements and at the selected element parts of the active layout view.
 * Each selection test returns false when there is no selection or no active layout view.
 * GetSelectedSubStyles merges every selected element's GetValidSubStyles into one shared set, and
 * IsSubStyleEnabled checks whether a setting is in that set. AddFrameSubElements builds the
 * background, border and shadow entries for a frame, and AreEquivalent compares two part arrays
 * position by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts;

public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
{
    #region Static methods

    #region Internal methods

    /// <summary>
    /// True only when at least one element is selected and every selected element is a ScaleBar
    /// whose CIM definition is not a CIMDualScaleBar. A selection holding a scale bar and a text
    /// element gives false.
    /// </summary>
    private static bool SelectionIsScaleBars()
    {
        var selections = ElementUtil.SelectedElements;
        // This emptiness check matters because All returns true on an empty sequence. Without it,
        // an empty selection would count as all scale bars, and the same holds for the two tests
        // below.
        if (selections == null || !selections.Any())
        {
            return false;
        }

        return selections.All(
            element => element is ScaleBar && !(element.CIMElement is CIMDualScaleBar));
    }

    /// <summary>
    /// Mirrors SelectionIsScaleBars: every selected element must be a ScaleBar whose CIM element is
    /// a CIMDualScaleBar, so one single-unit bar in the selection makes the result false.
    /// </summary>
    private static bool SelectionIsDualScaleBars()
    {
        var selections = ElementUtil.SelectedElements;
        if (selections == null || !selections.Any())
        {
            return false;
        }

        return selections.All(
            element => element is ScaleBar && element.CIMElement is CIMDualScaleBar);
    }

    /// <summary>
    /// Tests only the ScaleBar IsScaleLine flag on each selected element. It does not check whether
    /// the bar is dual, so both dual and single scale lines pass.
    /// </summary>
    private static bool SelectionIsScaleLine()
    {
        var selections = ElementUtil.SelectedElements;
        if (selections == null || !selections.Any())
        {
            return false;
        }

        return selections.All(element => element is ScaleBar scaleBar && scaleBar.IsScaleLine);
    }

    /// <summary>
    /// Inspects the active layout's selected element parts rather than whole elements. With no
    /// active layout view there is nothing to inspect, so the answer is false.
    /// </summary>
    private static bool SelectionHasPolygonLeader()
    {
        if (LayoutsModule.ActiveLayoutView == null)
        {
            return false;
        }

        // Leaders are CIMExtentIndicator parts
        IEnumerable<CIMExtentIndicator> extentIndicators = LayoutsModule.ActiveLayoutView.Layout.SelectedElementParts.OfType<CIMExtentIndicator>();
        // Without the count check, All would return true for a selection with no leaders. The test
        // that follows relies on the order of the LeaderType enum: every selected leader must rank
        // above LineThroughCenters to count as a polygon-style callout.
        if (extentIndicators == null || extentIndicators.Count() < 1)
        {
            return false;
        }

        // Is leader a polygon style (a callout)
        return extentIndicators.All(ei => LeaderType.LineThroughCenters < ei.LeaderType);
    }

    /// <summary>
    /// Scans the selected map grid parts and returns true at the first CIMGraticule that passes the
    /// GridLines test. Other CIMMapGrid kinds are skipped, and false is returned when none
    /// qualifies.
    /// </summary>
    internal static bool SelectionHasMinorTicks()
    {
        if (LayoutsModule.ActiveLayoutView == null)
        {
            return false;
        }

        // Measured grids are CIMMapGrid parts
        IEnumerable<CIMMapGrid> grids = LayoutsModule.ActiveLayoutView.Layout.SelectedElementParts.OfType<CIMMapGrid>();
        if (grids == null || grids.Count() < 1)
        {
            return false;
        }

        // Test for measured grid with minor ticks
        foreach (CIMMapGrid g in grids)
        {
            CIMGraticule graticule;

            if ((graticule = g as CIMGraticule) != null)
            {
                // A graticule needs three or more GridLines entries to count. When GridLines is
                // null, the lifted comparison null > 2 is false, so that graticule is skipped
                // rather than throwing.
                if (graticule.GridLines?.Length > 2)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Callers may pass the elements to test; null falls back to the current selection. The result
    /// is true as soon as one element passes IsFrameElement, for example a selection of one text
    /// element and one map frame.
    /// </summary>
    internal static bool SelectionHasFrame(Element[] selectedElements = null)
    {
        if (selectedElements == null)
        {
            selectedElements = ElementUtil.SelectedElements;
        }

        if (selectedElements == null || !selectedElements.Any())
        {
            return false;
        }

        return selectedElements.FirstOrDefault(e => IsFrameElement(e)) != null;
    }

    /// <summary>
    /// Collects the distinct GetTypeString values of the given or selected elements. For example,
    /// two TextElements and a Legend give a two-entry set. The work runs under _lockObject, so
    /// concurrent callers build their sets one at a time. With no selection the set is empty.
    /// </summary>
    private static HashSet<string> GetSelectedTypes(Element[] selectedElements)
    {
        lock (_lockObject)
        {
            var itemTypes = new HashSet<string>();
            if (selectedElements == null)
            {
                selectedElements = ElementUtil.SelectedElements;
            }

            if (selectedElements == null || !selectedElements.Any())
            {
                return itemTypes;
            }

            foreach (var e in selectedElements)
            {
                itemTypes.Add(e.GetTypeString());
            }

            return itemTypes;
        }
    }

    /// <summary>
    /// Adds this element's sub-styles to the caller's set, or to a new set when none is passed. The
    /// full type string picks the style item kinds, and SubElement.QuerySubStyles fills the set for
    /// each kind. Because the result is a HashSet, kinds shared by several selected elements are
    /// not duplicated. A type with no matching case adds nothing and gets the set back unchanged.
    /// </summary>
    private HashSet<SubStyle> GetValidSubStyles(HashSet<SubStyle> subStyles = null)
    {
        if (subStyles == null)
        {
            subStyles = new HashSet<SubStyle>();
        }

		const StyleItemType pointTypeValue = StyleItemType.PointSymbol;
		const StyleItemType lineTypeValue = StyleItemType.LineSymbol;
		const StyleItemType polygonTypeValue = StyleItemType.PolygonSymbol;
		const StyleItemType textTypeValue = StyleItemType.TextSymbol;
		const StyleItemType northArrowTypeValue = StyleItemType.NorthArrow;


		// Some types query more than one kind, and the set becomes their union. A LineArrowElement
		// gets line plus point sub-styles, scale lines pair text with line, and scale bars pair
		// text with polygon. An ElevationGuideBar takes polygon, text and line sub-styles.
		switch (GetTypeString())
        {
            case "ArcGIS.Desktop.Layouts.PointElement":
                SubElement.QuerySubStyles(pointTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.LineElement":
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.LineArrowElement":
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                SubElement.QuerySubStyles(pointTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.PolygonElement":
                SubElement.QuerySubStyles(polygonTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.TextElement":
            case "ArcGIS.Desktop.Layouts.ParagraphElement":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

	        case "ArcGIS.Desktop.Layouts.NorthArrow":
				SubElement.QuerySubStyles(northArrowTypeValue, subStyles);
				break;

			case "ArcGIS.Desktop.Layouts.DualScaleLine":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.DualScaleBar":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(polygonTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.ScaleLine":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.ScaleBar":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(polygonTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.Legend":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.TableFrame":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Internal.Layouts.TopoNorthArrow":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Internal.Layouts.MeterReferenceGuide":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.ElevationGuideBar":
                SubElement.QuerySubStyles(polygonTypeValue, subStyles);
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Internal.Layouts.SlopeGuide":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                SubElement.QuerySubStyles(lineTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.ProductGridStreetIndex":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Layouts.GlossaryTable":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;

            case "ArcGIS.Desktop.Internal.Layouts.ProfileFrame":
                SubElement.QuerySubStyles(textTypeValue, subStyles);
                break;
        }

        return subStyles;
    }

    /// <summary>Whether a selected element takes the style setting (a color, a size, a font...).</summary>
    internal static bool IsSubStyleEnabled(SubStyle subStyle) => GetSelectedSubStyles(null).Contains(subStyle);

    /// <summary>Whether a selected element's styles are of the kind (a north arrow's north arrow styles, a polygon's polygon symbols).</summary>
    internal static bool IsShapeStyleEnabled(StyleItemType styleItemType) =>
      ElementUtil.SelectedElements?.Any(e => e.GetStyleType() == styleItemType) ?? false;

    /// <summary>
    /// Builds the union of GetValidSubStyles over the given or selected elements into one set,
    /// which IsSubStyleEnabled then tests for membership.
    /// </summary>
    private static HashSet<SubStyle> GetSelectedSubStyles(Element[] selectedElements, HashSet<string> types = null)
    {
        var subStyles = new HashSet<SubStyle>();
        if (selectedElements == null)
        {
            selectedElements = ElementUtil.SelectedElements;
        }

        if (selectedElements == null || !selectedElements.Any())
        {
            // This early return happens before the extent indicator check below. So when no
            // element is selected, selected leader parts add nothing to the set.
            return subStyles;
        }

        foreach (Element e in selectedElements)
        {
            e.GetValidSubStyles(subStyles);
        }


        IEnumerable<CIMExtentIndicator> ext;
        // Any selected extent indicator part (a leader) adds the polygon symbol sub-styles on top
        // of those from whole elements. This is how a callout leader's fill settings become
        // available.
        if ((ext = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts?.OfType<CIMExtentIndicator>()) != null && 0 < ext.Count())
            SubElement.QuerySubStyles(StyleItemType.PolygonSymbol, subStyles);

        return subStyles;
    }

	/// <summary>
	/// Appends entries to the collection in a fixed order: background (a polygon symbol, left out
	/// when showBackground is false), then border (a line symbol), then shadow (a polygon symbol).
	/// Each entry takes the caller's tab ID and the dock pane's style plug-in view model.
	/// </summary>
	internal static void AddFrameSubElements(ObservableCollection<SubElement> subElements, string backgroundTabID, string borderTabID, string shadowTabID, bool showBackground = true)
    {
        if (showBackground)
        {
            subElements.Add(new SubElement(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.SEBackground, "", "background", backgroundTabID,
                                           StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
        }

        subElements.Add(new SubElement(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.SEBorder, "", "border", borderTabID,
                                       StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));

        subElements.Add(new SubElement(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.SEShadow, "", "shadow", shadowTabID,
                                       StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
    }

	#endregion Internal methods

	#region Private methods

	/// <summary>
	/// True only when both arrays are non-null, non-empty and the same length, and
	/// ElementPart.IsEqual holds at every index. Two empty arrays count as not equivalent. Order
	/// matters: the same parts in a different order give false.
	/// </summary>
	private static bool AreEquivalent(object[] oldParts, object[] newParts)
	{
		if (oldParts == null || newParts == null)
		{
			return false;
		}

		if (oldParts.Length == 0 || newParts.Length == 0)
		{
			return false;
		}

		if (oldParts.Length != newParts.Length)
		{
			return false;
		}

		for (int i = 0; i < newParts.Length; i++)
		{
			if (!ElementPart.IsEqual(newParts[i], oldParts[i]))
			{
				return false;
			}
		}

		return true;
	}

	#endregion Private methods

	#endregion Static methods
}
