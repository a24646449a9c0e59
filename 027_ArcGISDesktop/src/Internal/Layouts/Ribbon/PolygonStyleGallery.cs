/*
 * Ribbon style galleries for layout elements. Each one ties a StyleItemType to the shared base and
 * uses Applies to decide which style XML belongs to it, either through the base IsSymbol<T> check
 * or by comparing the XML root element name. Most galleries read and write their insert default
 * XML through LayoutsModule.InsertDefaults. SetCurrentTool chooses the creation tool to activate.
 * The InLine subclasses only call a constructor with true, which reaches the base as isInLine, and
 * IsEnabled then depends on the element's shape style only when _isInLine is set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	#region static image dropdowns (for polygons)

	/// <summary>
	/// Selects the isInLine constructor with true, so IsEnabled follows the element's polygon shape
	/// style. The line, point, arrowhead, text, scale bar, legend and table frame InLine classes
	/// below follow the same pattern.
	/// </summary>
	internal class PolygonStyleGalleryInLine : PolygonStyleGallery
	{
		public PolygonStyleGalleryInLine() : base(true) { }
	}

    internal class PolygonStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// The parameterless form passes true as the second base argument with an empty filter. The
        /// overload passes false and forwards searchFilter, so the two forms differ in more than
        /// inline mode.
        /// </summary>
        public PolygonStyleGallery()
            : base(StyleItemType.PolygonSymbol, true, "")
        { }

        public PolygonStyleGallery(bool isInLine, string searchFilter = "")
            : base(StyleItemType.PolygonSymbol, false, searchFilter, isInLine)
        { }

        protected override void SetCurrentTool()
        {
            // Reactivates the last polygon creation tool recorded by NewElementToolBase, and falls
            // back to the rectangle tool when that is null or empty.
            FrameworkApplication.CurrentTool = string.IsNullOrEmpty(NewElementToolBase.LastPolygonTool)
              ? "esri_layouts_newRectangleTool"
              : NewElementToolBase.LastPolygonTool;
        }

        /// <summary>
        /// The getter yields null when InsertDefaults is null, but the setter has no such guard, so
        /// assigning a default requires InsertDefaults to be set.
        /// </summary>
        protected override string DefaultStyle
        {
            get { return LayoutsModule.InsertDefaults?.DefaultPolygonSymbolXml; }
            set { LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = value; }
        }

        protected override bool Applies(string xml)
        {
            // An item belongs here only when the base IsSymbol check finds a CIMPolygonSymbol in
            // its XML.
            return IsSymbol<CIMPolygonSymbol>(xml);
        }

        public override bool IsEnabled()
        {
            // Outside inline mode the gallery is always enabled; in inline mode it depends on
            // whether the element allows a polygon shape style.
            return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.PolygonSymbol);
        }

        /// <summary>
        /// Uses the container as group for items outside .stylx styles,
        /// then sorts the items by container and style ID.
        /// </summary>
        /// <param name="items">List of style items.</param>
        public override void SortItems(ref List<StyleItemInternal> items)
        {
            // A null list returns early. Otherwise the ref parameter is reassigned to a new list
            // built by OrderBy, so the caller sees a new list rather than the original sorted in
            // place.
            if (items == null)
                return;

            // Regrouping changes each item in place before the sort. For example, a container
            // ending in "Mine.STYLX" still counts as a .stylx file because the test lowercases
            // first, so that item keeps its group.
            foreach (var item in items)
            {
                // keep the group for .stylx containers, use the container otherwise
                var isBox = item.Container?.ToLower().Contains(".stylx") ?? false;
                // A null container gives isBox false, so that item's group becomes null. OrderBy
                // then places null containers first, and equal container and ID pairs keep their
                // original order because the sort is stable.
                item.Group = isBox ? item.Group : item.Container;
            }

            // sort by container first, then by ID
            items = items.OrderBy(i => i.Container).ThenBy(i => i.ID).ToList();
        }
    }

	#endregion

	#region static image dropdowns (for lines)

	internal class LineStyleGalleryInLine : LineStyleGallery
	{
		public LineStyleGalleryInLine() : base(true) { }
	}

	internal class LineStyleGallery : LayoutStyleGalleryBase
	{
		/// <summary>
		/// Same constructor split as the polygon gallery: true with an empty filter here, false
		/// plus the caller's filter in the overload.
		/// </summary>
		public LineStyleGallery()
			: base(StyleItemType.LineSymbol, true, "")
		{}

		public LineStyleGallery(bool isInLine, string searchFilter = "")
			: base(StyleItemType.LineSymbol, false, searchFilter, isInLine)
		{ }

		protected override void SetCurrentTool()
		{
			// Reuses the last line tool recorded by NewElementToolBase, or the plain line tool
			// when none is recorded.
			FrameworkApplication.CurrentTool = string.IsNullOrEmpty(NewElementToolBase.LastLineTool)
			  ? "esri_layouts_newLineTool"
			  : NewElementToolBase.LastLineTool;
		}

	    protected override string DefaultStyle
	    {
            // Reads and writes the line symbol default; as with polygons, only the getter
            // tolerates a null InsertDefaults.
            get { return LayoutsModule.InsertDefaults?.DefaultLineSymbolXml; }
            set { LayoutsModule.InsertDefaults.DefaultLineSymbolXml = value; }
        }

        protected override bool Applies(string xml)
	    {
	        // Accepts only XML that the base IsSymbol check reads as a CIMLineSymbol.
	        return IsSymbol<CIMLineSymbol>(xml);
	    }

        public override bool IsEnabled()
        {
	        // Inline mode ties enablement to the element's line shape style.
	        return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LineSymbol);
	    }
	}

	#endregion

	#region static image dropdowns (for points)

	internal class PointStyleGalleryInLine : PointStyleGallery
	{
		public PointStyleGalleryInLine() : base(true) { }
	}

	internal class PointStyleGallery : LayoutStyleGalleryBase
	{
		/// <summary>
		/// This form leaves the base's search filter at its default, while the inline form passes
		/// an empty string explicitly.
		/// </summary>
		public PointStyleGallery()
			: base(StyleItemType.PointSymbol, true)
		{}

		public PointStyleGallery(bool isInLine)
			: base(StyleItemType.PointSymbol, false, "", isInLine)
		{}

		protected override void SetCurrentTool()
		{
			// Assigns the point tool only when it is not already current, whereas the polygon and
			// line galleries assign unconditionally.
			if (FrameworkApplication.CurrentTool != "esri_layouts_newPointTool")
				FrameworkApplication.CurrentTool = "esri_layouts_newPointTool";
		}

        protected override string DefaultStyle
        {
            // The getter tolerates a null InsertDefaults; the setter does not.
            get { return LayoutsModule.InsertDefaults?.DefaultPointSymbolXml; }
            set { LayoutsModule.InsertDefaults.DefaultPointSymbolXml = value; }
        }

        protected override bool Applies(string xml)
	    {
	        // Accepts only XML that the base IsSymbol check reads as a CIMPointSymbol.
	        return IsSymbol<CIMPointSymbol>(xml);
	    }

        public override bool IsEnabled()
        {
	        return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.PointSymbol);
	    }
   }

	#endregion

	#region static image dropdowns (for arrowheads)

	internal class ArrowheadStyleGalleryInLine : ArrowheadStyleGallery
	{
		public ArrowheadStyleGalleryInLine() : base(true) { }
	}

	/// <summary>
	/// Lists point symbols narrowed by the "Arrowhead" search filter in both constructors. It
	/// overrides neither DefaultStyle nor SetCurrentTool, so the base versions apply to it.
	/// </summary>
	internal class ArrowheadStyleGallery : LayoutStyleGalleryBase
    {
        public ArrowheadStyleGallery()
          : base(StyleItemType.PointSymbol, true, "Arrowhead")
        { }

        public ArrowheadStyleGallery(bool isInLine)
            : base(StyleItemType.PointSymbol, false, "Arrowhead", isInLine)
        { }

        protected override bool Applies(string xml)
        {
            return IsSymbol<CIMPointSymbol>(xml);
        }

        public override bool IsEnabled()
        {
            // In inline mode this follows the element's point shape style, the same test as the
            // point gallery.
            return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.PointSymbol);
        }
    }

	#endregion

	#region dropdown

	internal class TextStyleGalleryInLine : TextStyleGallery
	{
		public TextStyleGalleryInLine() : base(true) { }
	}

    internal class TextStyleGallery : LayoutStyleGalleryBase
    {
        public TextStyleGallery()
            : base(StyleItemType.TextSymbol, true)
        {
            // _isText is assigned after the base constructor has finished, so the base constructor
            // always sees it at its prior value.
            _isText = true;
        }

        public TextStyleGallery(bool isInLine)
    : base(StyleItemType.TextSymbol, false, "", isInLine)
        {
            _isText = true;
        }

        protected override void SetCurrentTool()
        {
          // Reuses the last text tool recorded by NewElementToolBase, or the rectangle paragraph
          // tool when none is recorded.
          FrameworkApplication.CurrentTool = string.IsNullOrEmpty(NewElementToolBase.LastTextTool)
              ? "esri_layouts_newRectangleParagraphTool"
              : NewElementToolBase.LastTextTool;
        }

      protected override string DefaultStyle
      {
        get { return LayoutsModule.InsertDefaults?.DefaultTextSymbolXml; }
        set { LayoutsModule.InsertDefaults.DefaultTextSymbolXml = value; }
      }

      protected override bool Applies(string xml)
      {
        // Accepts only XML that the base IsSymbol check reads as a CIMTextSymbol.
        return IsSymbol<CIMTextSymbol>(xml);
      }

      public override bool IsEnabled()
      {
          // The default style should always be available regardless
          if (_setDefault)
              return true;

          // don't allow changing the default style of a text that's being inline edited
          // or if the set element style disallows text font style.
          return !LayoutsModule.IsInlineEditing && Element.IsSubStyleEnabled(SubStyle.FontName);
      }

      /// <summary>
      /// The text gallery is the only one in this file that overrides this property, and it returns
      /// true.
      /// </summary>
      protected override bool FitSizeForSymbol { get { return true; } }
    }

	#endregion

	#region static image dropdowns (north arrows)

	internal class AviationNorthArrowStyleGalleryInLine : NorthArrowStyleGallery
	{
		/// <summary>
		/// Passes true for inline mode plus the CIM type name that the base receives as its filter.
		/// The topo, compass rose and marker InLine classes below differ only in that name.
		/// </summary>
		public AviationNorthArrowStyleGalleryInLine() : base(true, nameof(CIMAviationNorthArrow)) { }
	}

	internal class TopoNorthArrowStyleGalleryInLine : NorthArrowStyleGallery
	{
        public TopoNorthArrowStyleGalleryInLine() : base(true, nameof(CIMTopoNorthArrow)) { }
	}

	internal class TopoCompassRoseStyleGalleryInLine : NorthArrowStyleGallery
	{
        public TopoCompassRoseStyleGalleryInLine() : base(true, nameof(CIMTopoCompassRose)) { }
	}

    internal class NorthArrowStyleGalleryInLine : NorthArrowStyleGallery
    {
        public NorthArrowStyleGalleryInLine() : base(true, nameof(CIMMarkerNorthArrow)) { }
    }

	internal class NorthArrowStyleGallery : LicensedLayoutStyleGallery
    {
        /// <summary>
        /// The last base argument is a CIM type filter. The parameterless form passes an empty one,
        /// while the inline form forwards filterCIMType from the InLine subclasses.
        /// </summary>
        public NorthArrowStyleGallery()
            : base(StyleItemType.NorthArrow, true, "", false, true, "")
        {
            // Registers CIM type names against license codes. The overload repeats the same three
            // registrations, so the two constructors must be kept in step.
            AddLicensedStyle(nameof(CIMTopoNorthArrow), 
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.TopographicMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.ProductionMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.Defense);
			AddLicensedStyle(nameof(CIMTopoCompassRose),
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.TopographicMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.ProductionMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.Defense);
			AddLicensedStyle(nameof(CIMAviationNorthArrow),
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.aviationcharting);
		}

        public NorthArrowStyleGallery(bool isInLine, string filterCIMType = "")
        : base(StyleItemType.NorthArrow, false, "", isInLine, false, filterCIMType)
        {
			AddLicensedStyle(nameof(CIMTopoNorthArrow),
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.TopographicMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.ProductionMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.Defense);
			AddLicensedStyle(nameof(CIMTopoCompassRose),
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.TopographicMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.ProductionMapping,
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.Defense);
			AddLicensedStyle(nameof(CIMAviationNorthArrow),
                             ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseCode.aviationcharting);
		}

      protected override string DefaultStyle
      {
        get { return LayoutsModule.InsertDefaults?.DefaultNorthArrowStyleXml; }
        set { LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml = value; }
      }

      protected override bool Applies(string xml)
      {
        // Null or empty XML never applies.
        if (string.IsNullOrEmpty(xml))
          return false;

        string rootElementName = string.Empty;
        // If the root name cannot be read, the exception is swallowed and the name stays empty, so
        // malformed XML yields a false or lookup result instead of an exception.
        try {
          rootElementName = XmlUtil.GetRootElementName(xml);
        }
        catch (Exception) { }

        // Marker north arrows always apply. The topo, compass rose and aviation types apply only
        // when their names are keys in _licensedElements.
        return rootElementName == nameof(CIMMarkerNorthArrow) || _licensedElements.ContainsKey(rootElementName);
      }

      public override bool IsEnabled()
      {
          return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.NorthArrow);
      }

      protected override void SetCurrentTool()
      {
          // Always selects the north arrow tool, whichever style is the default.
          FrameworkApplication.CurrentTool = "esri_layouts_newNorthArrowTool";
      }
    }

	#endregion

	#region static image dropdowns (for scale bars)

	internal class ScaleBarStyleGalleryInLine : ScaleBarStyleGallery
	{
		public ScaleBarStyleGalleryInLine() : base(true) { }
	}

	internal class ScaleBarStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// Only this form sets _staticImage; the inline form leaves it at whatever the base set.
        /// </summary>
        public ScaleBarStyleGallery()
            : base(StyleItemType.ScaleBar, true, "", false, true, false)
        {
            _staticImage = true;
        }

        public ScaleBarStyleGallery(bool isInLine)
            : base(StyleItemType.ScaleBar, false, "", isInLine)
        { }

        protected override string DefaultStyle
        {
            get { return LayoutsModule.InsertDefaults?.DefaultScaleBarStyleXml; }
            set { LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml = value; }
        }

        protected override void SetCurrentTool()
        {
            // Uses a plain substring test. Any default XML that mentions CIMDualScaleBar selects
            // the dual scale bar tool, while a null default or any other XML selects the ordinary
            // scale bar tool.
            string currentDefaultStyleXML = LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml;
            if (currentDefaultStyleXML != null && currentDefaultStyleXML.Contains("CIMDualScaleBar"))
            {
                FrameworkApplication.CurrentTool = "esri_layouts_newDualScaleBarTool";
            }
            else
            {
                FrameworkApplication.CurrentTool = "esri_layouts_newScaleBarTool";
            }
        }

        protected override bool Applies(string xml)
        {
          if (string.IsNullOrEmpty(xml))
            return false;

          string rootElementName = string.Empty;
          try {
            // Unreadable XML leaves the name empty, which matches none of the three names below,
            // so Applies returns false.
            rootElementName = XmlUtil.GetRootElementName(xml);
          }
          catch (Exception) { }
          
          // Only these three root names are accepted into the gallery.
          return rootElementName == "CIMScaleLine" ||
                   rootElementName == "CIMSingleFillScaleBar" ||
                   rootElementName == "CIMDoubleFillScaleBar";
        }

        public override bool IsEnabled()
        {
          return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.ScaleBar);
        }

        public override void SortItems(ref List<StyleItemInternal> items)
        {
            // only sort for metric regions
            if (!ArcGIS.Desktop.Internal.Framework.RegionHelper.CurrentRegionFromCulture.IsMetric)
                return;

            // Sorts the caller's list in place by Group in descending order, so groups "B" and "A"
            // come out B first. List.Sort is not stable, so items within one group may change
            // their relative order.
            if (items == null)
                return;

            // sort by group in descending order
            items.Sort((i1, i2) => i2.Group.CompareTo(i1.Group));
        }
    }

	#endregion

	#region model based and FIS tools

	internal class LegendStyleGalleryInLine : LegendStyleGallery
	{
		public LegendStyleGalleryInLine() : base(true) { }
	}

	internal class LegendStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// Both legend constructors set _staticImage true and _selectOnRefresh false; only the base
        /// arguments differ.
        /// </summary>
        public LegendStyleGallery()
            : base(StyleItemType.Legend, true, "", false, true, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        public LegendStyleGallery(bool isInLine)
            : base(StyleItemType.Legend, false, "", isInLine, false, false)
      {
         _staticImage = true;
         _selectOnRefresh = false;
      }

        protected override string DefaultStyle
        {
            get { return LayoutsModule.InsertDefaults?.DefaultLegendStyleXml; }
            set { LayoutsModule.InsertDefaults.DefaultLegendStyleXml = value; }
        }

        protected override void SetCurrentTool()
        {
            // Always selects the legend tool.
            FrameworkApplication.CurrentTool = "esri_layouts_newLegendTool";
        }

        protected override bool Applies(string xml)
        {
          // Same pattern as the scale bar gallery: empty or unreadable XML falls through to a
          // false result.
          if (string.IsNullOrEmpty(xml))
            return false;

          string rootElementName = string.Empty;
          try {
            rootElementName = XmlUtil.GetRootElementName(xml);
          }
          catch (Exception) { }


          // Only a CIMLegend root applies.
          return rootElementName == "CIMLegend";
        }

        public override bool IsEnabled()
        {
          return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.Legend);
        }
    }

	internal class LegendItemStyleGalleryInLine : LegendItemStyleGallery
	{
		public LegendItemStyleGalleryInLine() : base(true) { }
	}

	internal class LegendItemStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// Unlike the legend gallery, both constructors pass false as the second base argument. The
        /// gallery overrides neither DefaultStyle nor SetCurrentTool.
        /// </summary>
        public LegendItemStyleGallery()
            : base(StyleItemType.LegendItem, false, "", false, true, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        public LegendItemStyleGallery(bool isInLine)
            : base(StyleItemType.LegendItem, false, "", isInLine, false, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        protected override bool Applies(string xml)
        {
            // Empty XML never applies, and a parse failure leaves an empty name that matches
            // nothing.
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootElementName = string.Empty;
            try {
                rootElementName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception) { }


            // Only a CIMLegendItem root applies.
            return rootElementName == "CIMLegendItem";
        }

        public override bool IsEnabled()
        {
          return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LegendItem);
        }
    }

	internal class TableFrameStyleGalleryInLine : TableFrameStyleGallery
	{
		public TableFrameStyleGalleryInLine() : base(true) { }
	}

	internal class TableFrameStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// Same flag settings as the legend gallery: _staticImage true and _selectOnRefresh false
        /// in both constructors.
        /// </summary>
        public TableFrameStyleGallery()
            : base(StyleItemType.TableFrame, true, "", false, true, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        public TableFrameStyleGallery(bool isInLine)
    : base(StyleItemType.TableFrame, false, "", isInLine, false, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        protected override string DefaultStyle
        {
            // Reads and writes the table frame default XML; only the getter tolerates a null
            // InsertDefaults.
            get { return LayoutsModule.InsertDefaults?.DefaultTableFrameStyleXml; }
            set { LayoutsModule.InsertDefaults.DefaultTableFrameStyleXml = value; }
        }

        protected override void SetCurrentTool()
        {
          // Always selects the table frame tool.
          FrameworkApplication.CurrentTool = "esri_layouts_newTableFrameTool";
        }

        protected override bool Applies(string xml)
        {
          if (string.IsNullOrEmpty(xml))
            return false;

          string rootElementName = string.Empty;
          try {
            rootElementName = XmlUtil.GetRootElementName(xml);
          }
          catch (Exception) { }


          // Only a CIMTableFrame root applies; empty or unreadable XML gives false.
          return rootElementName == "CIMTableFrame";
        }

        public override bool IsEnabled()
        {
          return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.TableFrame);
        }
    }

	internal class TableFrameFieldStyleGalleryInLine : TableFrameFieldStyleGallery
	{
		public TableFrameFieldStyleGalleryInLine() : base(true) { }
	}

    internal class TableFrameFieldStyleGallery : LayoutStyleGalleryBase
    {
        /// <summary>
        /// Mirrors the legend item gallery: false as the second base argument, and no default or
        /// tool override.
        /// </summary>
        public TableFrameFieldStyleGallery()
            : base(StyleItemType.TableFrameField, false, "", false, true, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        public TableFrameFieldStyleGallery(bool isInLine)
            : base(StyleItemType.TableFrameField, false, "", isInLine, false, false)
        {
            _staticImage = true;
            _selectOnRefresh = false;
        }

        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootElementName = string.Empty;
            try {
                rootElementName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception) { }


            // Only a CIMTableFrameField root applies; empty or unreadable XML gives false.
            return rootElementName == "CIMTableFrameField";
        }

        public override bool IsEnabled()
        {
            // In inline mode this follows whether the element allows a table frame field shape
            // style.
            return !_isInLine || Element.IsShapeStyleEnabled(StyleItemType.TableFrameField);
        }
    }
	#endregion

	/// <summary>
	/// Follows the InLine pattern of the galleries above by calling its base constructor with true.
	/// </summary>
	internal class MeterReferenceStyleGalleryInLine : MeterReferenceStyleGallery
	{
		public MeterReferenceStyleGalleryInLine() : base(true) { }
	}
}
