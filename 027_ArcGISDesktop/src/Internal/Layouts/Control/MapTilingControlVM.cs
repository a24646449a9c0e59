using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System.Threading.Tasks;
using System.Windows.Controls;
using TilingOptions = ArcGIS.Desktop.Internal.Layouts.DockPanes.TilingOptions;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// Computes tile counts and scales the tiles, page outline and sample map to fit a preview of at
  /// most MaxControlWidth x MaxControlHeight.
  /// </summary>
  public class MapTilingControlVM : ViewModelBase
  {
    private double m_dMarginsLeft;
    private double m_dMarginsTop;
    private double m_dMarginsRight;
    private double m_dMarginsBottom;
    private bool m_bShowMargins;

    private double m_dInitialMarginsLeft;
    private double m_dInitialMarginsTop;
    private double m_dInitialMarginsRight;
    private double m_dInitialMarginsBottom;
    private double m_dInitialMapWidth;
    private double m_dInitialMapHeight;
    /// <summary>
    /// Held in tenths of a millimetre by SetupTiling and widened by overlap in DrawTiling.
    /// </summary>
    private Rect m_InitialMapElements = new Rect(0, 0, 0, 0);
    private double m_dPaperWidth;
    private double m_dPaperHeight;

    private double m_dMarginDeltaLeft;
    private double m_dMarginDeltaTop;
    private double m_dMarginDeltaRight;
    private double m_dMarginDeltaBottom;
    private double m_dMapWidth;
    private double m_dMapHeight;
    private bool m_bMapEq2Paper;

    /// <summary>
    /// Set by SetupTiling; all pixel conversions in CalculateTiles depend on these.
    /// </summary>
    private double m_dpix;
    private double m_dpiy;

    private ArcGIS.Core.CIM.PageOrientation m_layoutOrient;
    private ArcGIS.Core.CIM.PageOrientation m_paperOrient;

    /// <summary>
    /// Wraps the tile counts and the areas they were calculated from
    /// </summary>
    private struct CalculatedTiles
    {
      public CalculatedTiles(int xtiles, int ytiles, Rect? imgArea, Rect? layoutArea)
      {
        HorizontalTiles = xtiles;
        VerticalTiles = ytiles;
        PaperArea = imgArea;
        LayoutArea = layoutArea;
      }
      /// <summary>
      /// The number of horizontal tiles
      /// </summary>
      public int HorizontalTiles { get; private set; }
      /// <summary>
      /// The number of vertical tiles
      /// </summary>
      public int VerticalTiles { get; private set; }
      /// <summary>
      /// Paper size
      /// </summary>
      public Rect? PaperArea { get; private set; }
      /// <summary>
      /// Layout size
      /// </summary>
      public Rect? LayoutArea { get; private set; }
    }

    #region Constructor

    internal MapTilingControlVM()
    {
      this.ControlHeight = this.MaxControlHeight;
      this.ControlWidth = this.MaxControlWidth;
    }

    #endregion Constructor

    #region Private members

    private double _viewHeight;
    private double _viewWidth;
    private int _controlHeight;
    private int _controlWidth;
    private int _maxcontrolHeight = 203;
    private int _maxcontrolWidth = 236;
    private TilingOptions _tilingOptions;
    private int? _tileCount;
    private double _pageOutlineWidth;
    private double _pageOutlineHeight;
    private double _pageOutlineLeft;
    private double _pageOutlineTop;
    private double _sampleElementWidth;
    private double _sampleElementHeight;
    private double _sampleElementLeft;
    private double _sampleElementTop;
    private ObservableCollection<PaperCell> _paperTiles = new ObservableCollection<PaperCell>();

    #endregion Private members

    #region Public properties

    /// <summary>
    /// Maximum visible height of the tiling image
    /// </summary>
    public double ViewHeight
    {
      get
      {
        return _viewHeight;
      }
      set
      {
        SetProperty(ref _viewHeight, value, () => ViewHeight);
      }
    }

    /// <summary>
    /// Maximum visible width of the tiling image
    /// </summary>
    public double ViewWidth
    {
      get
      {
        return _viewWidth;
      }
      set
      {
        SetProperty(ref _viewWidth, value, () => ViewWidth);
      }
    }

    /// <summary>
    /// The maximum height for tiling preview control
    /// </summary>
    public int MaxControlHeight
    {
      get
      {
        return _maxcontrolHeight;
      }
    }

    /// <summary>
    /// The maximum width for tiling preview control
    /// </summary>
    public int MaxControlWidth
    {
      get
      {
        return _maxcontrolWidth;
      }
    }

    /// <summary>
    /// The actual height of the tiling preview control
    /// </summary>
    public int ControlHeight
    {
      get
      {
        return _controlHeight;
      }
      set
      {
        base.SetProperty(ref _controlHeight, value, () => ControlHeight);
      }
    }

    /// <summary>
    /// The actual width of the tiling preview control
    /// </summary>
    public int ControlWidth
    {
      get
      {
        return _controlWidth;
      }
      set
      {
        base.SetProperty(ref _controlWidth, value, () => ControlWidth);
      }
    }

    /// <summary>
    /// Scale to paper or size and scale
    /// </summary>
    internal TilingOptions TileOptions
    {
      get
      {
        return _tilingOptions;
      }
      set
      {
        base.SetProperty(ref _tilingOptions, value, () => TileOptions);
      }
    }

    /// <summary>
    /// Number of tiles 
    /// </summary>
    public int? TileCount
    {
      get
      {
        return _tileCount;
      }
      set
      {
        SetProperty(ref _tileCount, value, () => TileCount);
      }
    }

    /// <summary>
    /// the outline of the page just to the right of the tileing image
    /// </summary>
    public double PageOutlineWidth
    {
      get
      {
        return _pageOutlineWidth;
      }
      set
      {
        base.SetProperty(ref _pageOutlineWidth, value, () => PageOutlineWidth);
      }
    }
    /// <summary>
    /// the outline of the page just to the right of the tiling image
    /// </summary>
    public double PageOutlineHeight
    {
      get
      {
        return _pageOutlineHeight;
      }
      set
      {
        base.SetProperty(ref _pageOutlineHeight, value, () => PageOutlineHeight);
      }
    }
    /// <summary>
    /// the outline of the page just to the right of the tiling image
    /// </summary>
    public double PageOutlineLeft
    {
      get
      {
        return _pageOutlineLeft;
      }
      set
      {
        base.SetProperty(ref _pageOutlineLeft, value, () => PageOutlineLeft);
      }
    }
    /// <summary>
    /// the outline of the page just to the right of the tiling image
    /// </summary>
    public double PageOutlineTop
    {
      get
      {
        return _pageOutlineTop;
      }
      set
      {
        base.SetProperty(ref _pageOutlineTop, value, () => PageOutlineTop);
      }
    }

    /// <summary>
    /// The sample map dat would be displayed within the tiles
    /// </summary>
    public double SampleElementWidth
    {
      get
      {
        return _sampleElementWidth;
      }
      set
      {
        base.SetProperty(ref _sampleElementWidth, value, () => SampleElementWidth);
      }
    }
    /// <summary>
    /// The sample map dat would be displayed within the tiles
    /// </summary>
    public double SampleElementHeight
    {
      get
      {
        return _sampleElementHeight;
      }
      set
      {
        base.SetProperty(ref _sampleElementHeight, value, () => SampleElementHeight);
      }
    }
    /// <summary>
    /// The sample map dat would be displayed within the tiles
    /// </summary>
    public double SampleElementLeft
    {
      get
      {
        return _sampleElementLeft;
      }
      set
      {
        base.SetProperty(ref _sampleElementLeft, value, () => SampleElementLeft);
      }
    }
    /// <summary>
    /// The sample map dat would be displayed within the tiles
    /// </summary>
    public double SampleElementTop
    {
      get
      {
        return _sampleElementTop;
      }
      set
      {
        base.SetProperty(ref _sampleElementTop, value, () => SampleElementTop);
      }
    }

    /// <summary>
    /// The collection of paper tiles which define the page layout
    /// </summary>
    public ObservableCollection<PaperCell> PaperTiles
    {
      get
      {
        return _paperTiles;
      }
      internal set
      {
        base.SetProperty(ref _paperTiles, value, () => PaperTiles);
      }
    }

    #endregion Public properties

    #region Private and internal methods

    /// <summary>
    /// Clears the fields and paper tile list
    /// </summary>
    internal void Clear()
    {
      // Only the bound values are reset, not the tiling fields. PaperTiles is cleared in place, so
      // bindings keep the same collection.
      TileCount = 0;
      PageOutlineTop = 0;
      PageOutlineLeft = 0;
      PageOutlineWidth = 0;
      PageOutlineHeight = 0;
      SampleElementTop = 0;
      SampleElementLeft = 0;
      SampleElementWidth = 0;
      SampleElementHeight = 0;
      PaperTiles.Clear();
    }

    /// <summary>
    /// Prepare for drawing the various elements for tiling
    /// </summary>
    /// <param name="layout">Layout being tiled</param>
    /// <param name="paperSize">Paper dimensions</param>
    /// <param name="margins">Printer margin deltas</param>
    /// <param name="dpix">DPI resolution of x-axis</param>
    /// <param name="dpiy">DPI resolution of y-axis</param> 
    internal void SetupTiling(ArcGIS.Desktop.Layouts.Layout layout, Size? paperSize, PrinterMargins? margins, double dpix, double dpiy)
    {
      //Save the DPI
      m_dpix = dpix;
      m_dpiy = dpiy;
      double intialMapWidth;
      double intialMapHeight;
      if (layout != null)
      {
        // convert the page width into mm * 10 so it matches the paper width and height. 
        // This is needed for InferOrientation() to return correct value.
        double pageWidthIn3mm = PageUtil.Convert(layout.Page.Width, layout.Page.Units, PageUtil.Millimeters) * 10;
        double pageHeightIn3mm = PageUtil.Convert(layout.Page.Height, layout.Page.Units, PageUtil.Millimeters) * 10;

        // infer page orientation.
        m_layoutOrient = PageUtil.InferOrientation(pageWidthIn3mm, pageHeightIn3mm);
        
        if (paperSize.HasValue)
          m_paperOrient = PageUtil.InferOrientation(paperSize.Value.Width, paperSize.Value.Height);
        else
          m_paperOrient = PageOrientation.Portrait;

        if (TileOptions == TilingOptions.ScaleToPaper) // set the paper size to sample map size
        {
          double width = (paperSize.HasValue ? paperSize.Value.Width : 0);
          double height = (paperSize.HasValue ? paperSize.Value.Height : 0);

          // When layout and paper orientation differ, the sample area is halved along the paper's
          // long side. Example: portrait paper 2100x2970 under a landscape layout becomes
          // 2100x1485.
          if (m_layoutOrient == PageOrientation.Landscape && m_paperOrient == PageOrientation.Portrait)
            height /= 2.0; 
          else if (m_layoutOrient == PageOrientation.Portrait && m_paperOrient == PageOrientation.Landscape)
            width /= 2.0;
              
          m_InitialMapElements = new Rect(0, 0, width, height);
        }
        else 
          m_InitialMapElements = new Rect(0, 0, pageWidthIn3mm, pageHeightIn3mm);
      }
      else
        m_InitialMapElements = new Rect(0, 0, (paperSize.HasValue ? paperSize.Value.Width : 0), (paperSize.HasValue ? paperSize.Value.Height : 0));

      // With no layout these stay zero. Outside paper-sized mode GetScaledSizes then returns empty
      // rects and nothing is drawn.
      intialMapWidth = 0;
      intialMapHeight = 0;

      if (layout != null)
      {
        LinearUnit pageunits = layout.Page.Units;
        double pageWidth = layout.Page.Width;
        double pageHeight = layout.Page.Height;

        intialMapWidth = PageUtil.Convert(pageWidth, pageunits, PageUtil.Millimeters) * 10;
        intialMapHeight = PageUtil.Convert(pageHeight, pageunits, PageUtil.Millimeters) * 10;
      }
      // The current and initial margins get the same values here. So margin_old equals margin_new
      // in GetScaledSizes, and its margin rescale branch is skipped until SetPaperMargins is
      // called with other values. Right and Bottom land in the width and height slots of those
      // rects.
      SetPaperMargins(false, 0, 0, intialMapWidth, intialMapHeight);
      SetInitialPaperMargins(0, 0, intialMapWidth, intialMapHeight);
      SetInitialMapSize(intialMapWidth, intialMapHeight);

      //Calculate new values for this run.
      double paperWidth = (paperSize.HasValue ? paperSize.Value.Width : 0);
      double paperHeight = (paperSize.HasValue ? paperSize.Value.Height : 0);
      SetPaperSize(paperWidth, paperHeight);
      // Deltas are reset first so that a null margins argument never keeps the values from an
      // earlier run.
      SetMarginDeltas(0, 0, 0, 0);
      if (margins.HasValue)
        SetMarginDeltas(margins.Value.DeltaLeft, margins.Value.DeltaTop, margins.Value.DeltaRight, margins.Value.DeltaBottom);

      if (TileOptions == TilingOptions.ScaleToPaper)
        // creates a paper image with the same ratio as the map/page element area, and plots the page layout relative to how tiles will map it.
        SetMapSize(-1, -1);
      else
        SetMapSize(intialMapWidth, intialMapHeight);
    }

    /// <summary>
    /// Draw tiling
    /// </summary>
    /// <param name="layout">Layout to be tiled.  OK to be null if this is for the map frame instead of layout</param>
    /// <param name="tileRange">>enumnerated range of tiles to print</param>
    /// <param name="overlap">horizontal and vertical overlap in between tiles.</param>
    /// <param name="paperImageArea">Size of paper image</param>
    /// <remarks>
    /// This method assumes the following class vars have been set from SetupTiling();
    /// m_InitialMapElements
    /// m_dPaperWidth
    /// m_dPaperHeight
    /// m_dMarginsLeft
    /// m_dMarginsTop
    /// m_dMarginsRight
    /// m_dMarginsBottom
    /// m_dMapWidth
    /// m_dMapHeight
    /// m_bMapEq2Paper
    /// </remarks>
    internal void DrawTiling(ArcGIS.Desktop.Layouts.Layout layout, string tileRange, double overlap, Rect paperImageArea)
    {
      // In paper-sized mode a zero paper dimension returns without touching the tiles or outline,
      // so the previous preview stays on screen.
      if (m_bMapEq2Paper)
      {
        if (m_dPaperWidth == 0 || m_dPaperHeight == 0)
          return;
      }

      double dMapWidth;
      double dMapHeight;
      if (m_bMapEq2Paper)
      {
        dMapWidth = m_dPaperWidth;
        dMapHeight = m_dPaperHeight;
      }
      else
      {
        dMapWidth = m_dMapWidth;
        dMapHeight = m_dMapHeight;
      }
      double dPaperWidth = m_dPaperWidth;
      double dPaperHeight = m_dPaperHeight;

      // Printer margin deltas reduce the paper only when the map size differs from the paper size.
      // In paper-sized mode the full sheet is used.
      if (dMapWidth != m_dPaperWidth || dMapHeight != m_dPaperHeight)
        {
          dPaperWidth -= m_dMarginDeltaLeft + m_dMarginDeltaRight;
          dPaperHeight -= m_dMarginDeltaTop + m_dMarginDeltaBottom;
        }

      CalculatedTiles tiles = CalculateTiles(layout, paperImageArea, overlap);

      if (overlap > 0)
      {
        LinearDisplayUnit unit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Page) as LinearDisplayUnit;
        ArcGIS.Core.Internal.CIM.LinearUnit im = unit != null ? unit.LinearUnit : null;
        if (im != null)
        {
          //But first add back in the missing overlap for total page height of width.
          double dOverlapZones = PageUtil.Convert(overlap, im, PageUtil.Millimeters) * 10.0;
          if (tiles.HorizontalTiles > 1)
          {
            // One overlap is added per interior seam, so n tiles add n-1 overlaps. Example: 3
            // tiles and a 5 mm overlap add 50 * 2 = 100 tenths of a millimetre.
            double dAddedOverlap = dOverlapZones * (tiles.HorizontalTiles - 1);
            dMapWidth += dAddedOverlap;
            // m_InitialMapElements is widened in place. DrawTiling therefore relies on a fresh
            // SetupTiling before each call; otherwise the added overlap builds up across calls.
            m_InitialMapElements = new Rect(m_InitialMapElements.Left, m_InitialMapElements.Top, m_InitialMapElements.Width + dAddedOverlap, m_InitialMapElements.Height);
          }
          if (tiles.VerticalTiles > 1)
          {
            double dAddedOverlap = dOverlapZones * (tiles.VerticalTiles - 1);
            dMapHeight += dAddedOverlap;
            m_InitialMapElements = new Rect(m_InitialMapElements.Left, m_InitialMapElements.Top, m_InitialMapElements.Width, m_InitialMapElements.Height + dAddedOverlap);
          }
        }
      }

      // =============== Init for drawing ===============
      // Max Area for all elements, doubles for estimation
      Rect rAvailablePreviewArea = new Rect(0, 0, Math.Abs(this.MaxControlWidth), Math.Abs(this.MaxControlHeight));
      // Six pixels are kept for the border. Centring still uses the full area above.
      Rect rPreviewArea = new Rect(0, 0, Math.Abs(this.MaxControlWidth - 6), Math.Abs(this.MaxControlHeight - 6)); // Border
      Rect rScaled_PaperPos;
      Rect rScaled_PageLayout;
      Rect rScaled_SampleMap;
      Rect rScaled_Margin;

      Point ptTopLeft = new Point(0, 0);

      // The outputs are positional. rScaled_PageLayout receives what GetScaledSizes calls
      // paperPos, and rScaled_PaperPos receives its pageLayoutPos. Keep this pairing in mind when
      // reading either side.
      GetScaledSizes(rPreviewArea, dMapWidth, dMapHeight, dPaperWidth, dPaperHeight, tiles.HorizontalTiles, tiles.VerticalTiles, out rScaled_PageLayout, out rScaled_PaperPos, out rScaled_SampleMap, out rScaled_Margin);

      int xTiles = tiles.HorizontalTiles;
      int yTiles = tiles.VerticalTiles;

      TileCount = xTiles * yTiles;

      // The grid, or the paper outline if that is larger, is centred in the full control area.
      // Example: width 236 with three 60 px tiles gives (236 - 180) / 2 = 28.
      ptTopLeft.X = Math.Round((rAvailablePreviewArea.Right - Math.Max(rScaled_PageLayout.Right * xTiles, rScaled_PaperPos.Right)) / 2);
      ptTopLeft.Y = Math.Round((rAvailablePreviewArea.Bottom - Math.Max(rScaled_PageLayout.Bottom * yTiles, rScaled_PaperPos.Bottom)) / 2);

      rScaled_PaperPos = NormalizeRect(rScaled_PaperPos);
      rScaled_PageLayout = NormalizeRect(rScaled_PageLayout);
      rScaled_SampleMap = NormalizeRect(rScaled_SampleMap);
      rScaled_Margin = NormalizeRect(rScaled_Margin);

      // Position
      double left = ptTopLeft.X;
      double top = ptTopLeft.Y;

      PaperTiles.Clear();
      // Parse the tile range to determine which tiles will be printed, cull the rest
      int[] tilesToDisplay;
      // An empty range shows only tile 1, and "all" matches case-insensitively. Any other text
      // must validate within 1..xTiles*yTiles, or it falls back to tile 1.
      if (String.IsNullOrWhiteSpace(tileRange))
        tilesToDisplay = new int[] { 1 };
      else if (tileRange.Equals("all", StringComparison.OrdinalIgnoreCase))
        tilesToDisplay = Enumerable.Range(1, xTiles * yTiles).ToArray();
      else
      {
        RangeRuleWrapper rangeRule = new RangeRuleWrapper(1, xTiles * yTiles);
        var rangeRuleCheck = new ValidRangeRule { Wrapper = rangeRule };
        var culture = Thread.CurrentThread.CurrentCulture;
        System.Windows.Controls.ValidationResult result = rangeRuleCheck.Validate(tileRange, culture, out tilesToDisplay);
        if (!result.IsValid)
          tilesToDisplay = new int[] { 1 };
      }
      // sort it ascending
      Array.Sort(tilesToDisplay);

      if (rScaled_PageLayout.Width > 0 && rScaled_PageLayout.Height > 0)
      {
        // Position to draw from
        double width = rScaled_PageLayout.Bottom - rScaled_PageLayout.Top;
        double height = rScaled_PageLayout.Right - rScaled_PageLayout.Left;
        double topPos = top;
        double leftPos = left;
        //Counter will keep track of each tile we make
        int j = 0;
        // Tiles are numbered from 1 in row-major order. j advances for hidden tiles too, so a
        // number always names the same position; in a 3x2 grid the first tile of row two is 4.
        for (int i = 0; i < yTiles; ++i)
        {
          double leftPosReset = leftPos;
          for (int k = 0; k < xTiles; k++)
          {
            ++j;
            if (tilesToDisplay.Contains(j))
            {
              PaperTiles.Add(new PaperCell(Math.Round(leftPosReset), Math.Round(topPos), Math.Round(rScaled_PageLayout.Right), Math.Round(rScaled_PageLayout.Bottom), Colors.White));
            }
            leftPosReset += height;
          }
          topPos += width;
        }
      }

      left = ptTopLeft.X;
      top = ptTopLeft.Y;

      // If the scaled paper is empty, the outline keeps its previous values; Clear resets them.
      if (rScaled_PaperPos.Width > 0 && rScaled_PaperPos.Height > 0)
      {
        PageOutlineTop = top + rScaled_PaperPos.Top;
        PageOutlineLeft = left + rScaled_PaperPos.Left;
        PageOutlineWidth = rScaled_PaperPos.Width;
        PageOutlineHeight = rScaled_PaperPos.Height;
      }

      if (rScaled_SampleMap.Width > 0 && rScaled_SampleMap.Height > 0)
      {
        double x = rScaled_PaperPos.Left + rScaled_SampleMap.Left;
        double y = rScaled_PaperPos.Bottom - rScaled_SampleMap.Top;
        // The sample rect's Width and Height are read as far edges, matching how GetScaledSizes
        // fills them from Right and Bottom. The extent is therefore Width - Left. y is measured up
        // from the paper's bottom edge.
        double right = x + (rScaled_SampleMap.Width - rScaled_SampleMap.Left);
        double bottom = y - (rScaled_SampleMap.Height - rScaled_SampleMap.Top);

        // 20 pixels are kept below the view. The clamps below keep the sample inside ViewWidth and
        // above ptPos.
        Point ptPos = new Point((ControlWidth - ViewWidth) / 2, ControlHeight - (ViewHeight + 20));

        if (right - x > ViewWidth)
          right -= (right - x) - ViewWidth;

        // If y lies above ptPos.Y, bottom collapses onto y, giving zero height rather than a
        // negative one.
        if (ptPos.Y > bottom)
        {
          if (y - ptPos.Y < 0)
            bottom = y;
          else
            bottom = ptPos.Y;
        }

        if (ptPos.X > x)
        {
          if (right - ptPos.X < 0)
            x = right;
          else
            x = ptPos.X;
        }

        Point rScaled_SampleMapPos = new Point(left, top);

        rScaled_SampleMapPos.Offset(x, bottom);

        Size rScaled_SampleMapSize = new Size(Math.Abs(right - x), Math.Abs(y - bottom));
        // If the offset rect lies wholly above or left of the origin, the unoffset edges are used
        // instead.
        if (rScaled_SampleMapPos.X + rScaled_SampleMapSize.Width > 0 && rScaled_SampleMapPos.Y + rScaled_SampleMapSize.Height > 0)
        {
          SampleElementLeft = rScaled_SampleMapPos.X;
          SampleElementTop = rScaled_SampleMapPos.Y;
        }
        else
        {
          SampleElementTop = bottom;
          SampleElementLeft = x;
        }
        SampleElementWidth = Math.Abs(right - x);
        SampleElementHeight = Math.Abs(y - bottom);

        if (TileOptions == TilingOptions.ScaleToPaper)
        {
          // The sample is centred in the first tile. With a landscape layout on portrait paper the
          // vertical shift goes up instead of down.
          if (m_layoutOrient == PageOrientation.Landscape && m_paperOrient == PageOrientation.Portrait)
            SampleElementTop -= (rScaled_PageLayout.Height - SampleElementHeight) / 2;
          else
            SampleElementTop += (rScaled_PageLayout.Height - SampleElementHeight) / 2;
          SampleElementLeft += (rScaled_PageLayout.Width - SampleElementWidth) / 2;
          return;
        }
      }
      else
      {
        SampleElementLeft = 0;
        SampleElementTop = 0;
        SampleElementWidth = 0;
        SampleElementHeight = 0;
      }

    }

    private CalculatedTiles CalculateTiles(ArcGIS.Desktop.Layouts.Layout layout, Rect paperImageArea, double overlap)
    {
      // With no layout or no linear display unit, the result is a single tile with no areas.
      if (layout == null)
        return new CalculatedTiles(1, 1, null, null);
      LinearDisplayUnit unit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Page) as LinearDisplayUnit;
      ArcGIS.Core.Internal.CIM.LinearUnit im = unit != null ? unit.LinearUnit : null;
      if (im == null)
        return new CalculatedTiles(1, 1, null, null);

      Rect paperArea = ConvertToPixels(paperImageArea, im);
      Rect layoutArea = new Rect(0, 0, layout.Page.Width, layout.Page.Height);
      Rect layoutAreaInPixels = ConvertToPixels(layoutArea, layout.Page.Units);

      // if tiling based on paper size the result will always be 1(x),1(y)
      if (TileOptions == TilingOptions.ScaleToPaper) // calculate the size of the page that willo be tiled based on map dimensions and print quality
        return new CalculatedTiles(1, 1, new Rect?(paperArea), new Rect?(layoutAreaInPixels));

      // size of the overlap in pixels
      Size areaPixelsize = new Size(
                                     Math.Round(PageUtil.Convert(
                                      overlap, im, PageUtil.Inches)
                                      * m_dpix, 2, MidpointRounding.ToEven),
                                     Math.Round(PageUtil.Convert(
                                      overlap, im, PageUtil.Inches)
                                      * m_dpiy, 2, MidpointRounding.ToEven)
                                     );

      // With a zero border this rounds the area to whole pixels. Convert.ToInt32 rounds half to
      // even and throws OverflowException outside the int range.
      Rect layoutAreaDoubled = RoundArea(layoutAreaInPixels, 0);
      Size doubleLayoutArea = new Size(layoutAreaDoubled.Width - layoutAreaDoubled.Left, layoutAreaDoubled.Height - layoutAreaDoubled.Top);
      Rect paperAreaDoubled = RoundArea(paperArea, 0);
      Size doublePaperArea = new Size(paperAreaDoubled.Width - paperAreaDoubled.Left, paperAreaDoubled.Height - paperAreaDoubled.Top);

      // find the whole area take in removes 2 * the paper border
      doubleLayoutArea = new Size(doubleLayoutArea.Width - (long)(2 * paperArea.X), doubleLayoutArea.Height - (long)(2 * paperArea.Y));

      // Only when the layout exceeds the paper in either direction is tiling computed; otherwise
      // one tile is enough.
      if (doubleLayoutArea.Width > doublePaperArea.Width || doubleLayoutArea.Height > doublePaperArea.Height)
      {
        // remove the overlap and divide the area by image size to find number of tiles needed

        if (doubleLayoutArea.Width > areaPixelsize.Width)
          doubleLayoutArea = new Size(doubleLayoutArea.Width - areaPixelsize.Width / 1, doubleLayoutArea.Height);
        if (doubleLayoutArea.Height > areaPixelsize.Height)
          doubleLayoutArea = new Size(doubleLayoutArea.Width, doubleLayoutArea.Height - areaPixelsize.Height / 1);

        Size newDoublePaperArea = doublePaperArea;

        if (newDoublePaperArea.Width > areaPixelsize.Width)
          newDoublePaperArea = new Size(newDoublePaperArea.Width - areaPixelsize.Width * 1, newDoublePaperArea.Height);
        if (newDoublePaperArea.Height > areaPixelsize.Height)
          newDoublePaperArea = new Size(newDoublePaperArea.Width, newDoublePaperArea.Height - areaPixelsize.Height * 1);

        //Add 1 to get a round number, becasue the edges of the tiles don't count.
        double horizTiles = (doubleLayoutArea.Width + newDoublePaperArea.Width - 1) / newDoublePaperArea.Width;
        double vertTiles = (doubleLayoutArea.Height + newDoublePaperArea.Height - 1) / newDoublePaperArea.Height;
        return new CalculatedTiles((int)horizTiles, (int)vertTiles, new Rect?(paperArea), new Rect?(layoutAreaInPixels));
      }
      // otherwise just return that 1 tile is enough
      else
        return new CalculatedTiles(1, 1, new Rect?(paperArea), new Rect?(layoutAreaInPixels));
    }

    /// <summary>
    /// With border b, the origin moves by -b and each size grows by b.
    /// </summary>
    private Rect RoundArea(Rect area, double border, int decimals = 2)
    {
      // get the areas left corner, round it out.  Uses border to create an overlap
      return new Rect(Convert.ToInt32(area.Left - border), Convert.ToInt32(area.Top - border), Convert.ToInt32(area.Width + border), Convert.ToInt32(area.Height + border));
    }

    /// <summary>
    /// Convert the Inch units into pixels
    /// </summary>
    /// <param name="area">Rect containing width and height of area in inches</param>
    /// <param name="fromUnits">The unit the area is in</param>
    /// <returns>Rect area of the converted pixels</returns>
    private Rect ConvertToPixels(Rect area, ArcGIS.Core.Internal.CIM.LinearUnit fromUnits)
    {
      return new Rect(   PageUtil.Convert(area.Left, fromUnits, PageUtil.Inches) * m_dpix,
                         PageUtil.Convert(area.Top, fromUnits, PageUtil.Inches) * m_dpiy,
                         PageUtil.Convert(area.Width, fromUnits, PageUtil.Inches) * m_dpix,
                         PageUtil.Convert(area.Height, fromUnits, PageUtil.Inches) * m_dpiy);
    }

    /// <summary>
    /// This overload converts Right and Bottom, not Width and Height. The two give the same result
    /// only for rects at the origin, as with the layout area at 700.
    /// </summary>
    private Rect ConvertToPixels(Rect area, LinearUnit fromUnits)
    {
      return new Rect(   PageUtil.Convert(  area.Left,    fromUnits, PageUtil.Inches) * m_dpix,
                         PageUtil.Convert(  area.Top,     fromUnits, PageUtil.Inches) * m_dpiy,
                         PageUtil.Convert(  area.Right,   fromUnits, PageUtil.Inches) * m_dpix,
                         PageUtil.Convert(  area.Bottom,  fromUnits, PageUtil.Inches) * m_dpiy);
    }

    /// <summary>
    /// Returns the same corners with each axis ordered, so the size is never negative.
    /// </summary>
    private Rect NormalizeRect(Rect r)
    {
      double xmin = 0;
      double xmax = 0;
      double ymin = 0;
      double ymax = 0;

      if (r.Left > r.Right)
      {
        xmin = r.Right;
        xmax = r.Left;
      }
      else
      {
        xmin = r.Left;
        xmax = r.Right;
      }
      if (r.Top > r.Bottom)
      {
        ymin = r.Bottom;
        ymax = r.Top;
      }
      else
      {
        ymin = r.Top;
        ymax = r.Bottom;
      }

      return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
    }

    /// <summary>
    /// Set as much of the calibration settings as we have calculated.
    /// </summary>
    /// <param name="MapWidth">Derived Map Width</param>
    /// <param name="MapHeight">Derived Map Height</param>
    private void SetMapSize(double MapWidth, double MapHeight)
    {
      // Any value of -1 or below in either dimension selects paper-sized mode, clearing the map
      // size to zero.
      if (MapWidth > -1 && MapHeight > -1)
      {
        m_dMapWidth = MapWidth;
        m_dMapHeight = MapHeight;
        m_bMapEq2Paper = m_dMapWidth == m_dPaperWidth && m_dMapHeight == m_dPaperHeight;
        return;
      }

      m_dMapWidth = m_dMapHeight = 0;
      m_bMapEq2Paper = true;
    }

    /// <summary>
    /// Set the paper margin deltas.
    /// </summary>
    /// <param name="MarginDeltaLeft">The left margin delta</param>
    /// <param name="MarginDeltaTop">The top margin delta</param>
    /// <param name="MarginDeltaRight">The right margin delta</param>
    /// <param name="MarginDeltaBottom">The bottom margin delta</param>
    private void SetMarginDeltas(double MarginDeltaLeft, double MarginDeltaTop, double MarginDeltaRight, double MarginDeltaBottom)
    {
      m_dMarginDeltaLeft = MarginDeltaLeft;
      m_dMarginDeltaTop = MarginDeltaTop;
      m_dMarginDeltaRight = MarginDeltaRight;
      m_dMarginDeltaBottom = MarginDeltaBottom;
    }

    /// <summary>
    /// Set the paper size
    /// </summary>
    /// <param name="PaperWidth">The paper width</param>
    /// <param name="PaperHeight">The paper height</param>
    private void SetPaperSize(double PaperWidth, double PaperHeight)
    {
      m_dPaperWidth = PaperWidth;
      m_dPaperHeight = PaperHeight;
    }

    /// <summary>
    /// Set the intial map image size
    /// </summary>
    /// <param name="InitialMapWidth">The initial map width</param>
    /// <param name="InitialMapHeight">The initial map height</param>
    private void SetInitialMapSize(double InitialMapWidth, double InitialMapHeight)
    {
      m_dInitialMapWidth = InitialMapWidth;
      m_dInitialMapHeight = InitialMapHeight;
    }

    /// <summary>
    /// Set the intial paper margins.
    /// </summary>
    /// <param name="MarginsLeft">Lower left margin</param>
    /// <param name="MarginsTop">upper right margin</param>
    /// <param name="MarginsRight">Lower left margin</param>
    /// <param name="MarginsBottom">upper right margin</param>
    private void SetInitialPaperMargins(double MarginsLeft, double MarginsTop, double MarginsRight, double MarginsBottom)
    {
      m_dInitialMarginsLeft = MarginsLeft;
      m_dInitialMarginsTop = MarginsTop;
      m_dInitialMarginsRight = MarginsRight;
      m_dInitialMarginsBottom = MarginsBottom;
    }


    /// <summary>
    /// Draw the Paper and Map Elements in a PaperTileControl
    /// Will fit them to the preview area so you need to pass in
    /// the available preview area.
    /// </summary>
    /// <param name="showMargins">Is the Paper Showing Margins</param>
    /// <param name="MarginsLeft">Lower left margin</param>
    /// <param name="MarginsTop">Lower left margin</param>
    /// <param name="MarginsRight">Upper right margin</param>
    /// <param name="MarginsBottom">Upper right margin</param>
    private void SetPaperMargins(bool showMargins, double MarginsLeft, double MarginsTop, double MarginsRight, double MarginsBottom)
    {
      m_dMarginsLeft = MarginsLeft;
      m_dMarginsTop = MarginsTop;
      m_dMarginsRight = MarginsRight;
      m_dMarginsBottom = MarginsBottom;
      m_bShowMargins = showMargins;
    }

    /// <summary>
    /// Calculate the map size based on its sub elements bounds
    /// </summary>
    /// <param name="layout">A layout with elements in it.</param>
    /// <param name="outUnits">The units the bounds will be calculated in</param>
    /// <param name="factor">Multiply each value by this amount to get to aou unit type from Points</param>
    private Task<Rect> GetMapElementDimensions(ArcGIS.Desktop.Layouts.Layout layout, ArcGIS.Core.Internal.CIM.LinearUnit outUnits, int factor = 1)
    {
      Rect initRect = new Rect(0, 0, 0, 0);

      if (layout == null)
      {
        return Task.FromResult<Rect>(initRect);
      }

      // Element placement is read inside QueuedTask.Run, the SDK's worker thread for layout
      // access.
      return QueuedTask.Run<Rect>(() =>
       {
         // Extreme sentinels let the first element set each bound. With no elements, each bound
         // falls back to the page edge or zero.
         double dMinX = double.MaxValue;
         double dMaxY = double.MinValue;
         double dMaxX = double.MinValue;
         double dMinY = double.MaxValue;
         foreach (Element element in layout.Elements)
         {
           ServiceContracts.Placement p =
             element.QueryPlacement(ServiceContracts.ElementPlacementOptions.RotatedGraphic, true);
           dMinX = Math.Min(dMinX, p.left);
           dMinY = Math.Min(dMinY, p.bottom);

           dMaxY = Math.Max(dMaxY, p.bottom + p.height);
           dMaxX = Math.Max(dMaxX, p.left + p.width);
         }

         if (dMinX == double.MaxValue)
           dMinX = 0;
         if (dMaxY == double.MinValue)
           dMaxY = layout.Page.Height;
         if (dMaxX == double.MinValue)
           dMaxX = layout.Page.Width;
         if (dMinY == double.MaxValue)
           dMinY = 0;

         // After the swap dMaxY holds the lowest bottom and dMinY the highest top, so the rect's
         // Top is the lowest edge.
         double dTempY = dMaxY;
         dMaxY = dMinY;
         dMinY = dTempY;

         LinearUnit unit = layout.Page.Units;

         // Scale them according to the preview area and calculate placement
         dMinX = PageUtil.Convert(dMinX, unit, outUnits) * factor;
         dMaxY = PageUtil.Convert(dMaxY, unit, outUnits) * factor;
         dMaxX = PageUtil.Convert(dMaxX, unit, outUnits) * factor;
         dMinY = PageUtil.Convert(dMinY, unit, outUnits) * factor;

         // Returns the dimensions
         return new Rect(dMinX, dMaxY, Math.Abs(dMaxX - dMinX), Math.Abs(dMinY - dMaxY));
       });

    }

    /// <summary>
    /// Governs the size that each of the elements will use to draw the tiling layout
    /// </summary>
    /// <param name="windowSize">The Paper Area</param>
    /// <param name="dMapWidth">The Map Area Width</param>
    /// <param name="dMapHeight">The Map Area Height</param>
    /// <param name="dPaperWidth">The Paper Width</param>
    /// <param name="dPaperHeight">The Paper Height</param>
    /// <param name="xTiles">The number of TIles horizontally</param>
    /// <param name="yTiles">The number of TIles vertically</param>
    /// <param name="paperPos">The Paper Position</param>
    /// <param name="pageLayoutPos">The Map Area Position</param>
    /// <param name="sampleMapPos">The sample map position</param>
    /// <param name="marginPos">The position of the margins</param>
    private void GetScaledSizes(Rect windowSize, double dMapWidth, double dMapHeight, double dPaperWidth, double dPaperHeight, int xTiles, int yTiles, out Rect paperPos, out Rect pageLayoutPos, out Rect sampleMapPos, out Rect marginPos)
    {

      // Initial parameters
      paperPos = new Rect(0, 0, 0, 0);
      pageLayoutPos = new Rect(0, 0, 0, 0);
      sampleMapPos = new Rect(0, 0, 0, 0);
      marginPos = new Rect(0, 0, 0, 0);

      // A dimension under 1 leaves every output as an all-zero rect. DrawTiling's positive-size
      // checks then skip tiles, outline and sample.
      if (dMapWidth < 1 || dMapHeight < 1 || dPaperWidth < 1 || dPaperHeight < 1)
        return;

      double w = 0, h = 0;
      Rect initMapPos = new Rect(m_InitialMapElements.Left, m_InitialMapElements.Top, m_InitialMapElements.Width, m_InitialMapElements.Height);
      if (TileOptions == TilingOptions.ScaleToPaper)
      {
        Rect margin_old = new Rect(m_dInitialMarginsLeft,
                                   m_dInitialMarginsTop,
                                  m_dInitialMarginsRight,
                                   m_dInitialMarginsBottom);
        Rect margin_new = new Rect(m_dMarginsLeft,
                                   m_dMarginsTop,
                                   Math.Abs(m_dMarginsRight),
                                   Math.Abs(m_dMarginsBottom));
        if (!margin_old.Equals(margin_new))
        {

          if (margin_new.Width > 0 && margin_new.Height > 0)
          {
            double scaleRatioX = margin_new.Width / margin_old.Width;
            double scaleRatioY = margin_new.Height / margin_old.Height;

            Rect layoutMargin = new Rect(initMapPos.Left, initMapPos.Top, initMapPos.Width, initMapPos.Height);

            double newLeft = (layoutMargin.Left - margin_old.Left) * scaleRatioX;
            double newRight = (margin_old.Right - layoutMargin.Right) * scaleRatioX;
            double newTop = (layoutMargin.Top - margin_old.Top) * scaleRatioY;
            double newBottom = (margin_old.Bottom - layoutMargin.Bottom) * scaleRatioY;

            // shift is the smallest scaled gap between the layout and the old margins on any side.
            // The new margin rect is shrunk by that amount on every side.
            double shift = Math.Min(Math.Min(newLeft, newRight), Math.Min(newTop, newBottom));
            Rect marginRect = new Rect(margin_new.Left, margin_new.Top, Math.Abs(margin_new.Width), Math.Abs(margin_new.Height));
            marginRect.Inflate(new Size(-shift, -shift));

            margin_new = marginRect;
            margin_old = layoutMargin;

            // rescale margins
            scaleRatioX = margin_new.Width / margin_old.Width;
            scaleRatioY = margin_new.Height / margin_old.Height;

            double scale;
            double ltLeft = 0;
            double ltTop = 0;
            // This is fit-and-centre on the tighter axis. Example: new margins 100x50 and old
            // 200x200 give ratios 0.5 and 0.25, so the scale is 0.25 and ltLeft = (100 - 50) / 2 =
            // 25.
            if (scaleRatioX < scaleRatioY)
            {
              scale = scaleRatioX;
              ltTop = (margin_new.Height - (margin_old.Height * scale)) / 2;
            }
            else
            {
              scale = scaleRatioY;
              ltLeft = (margin_new.Width - (margin_old.Width * scale)) / 2;
            }
          
            layoutMargin.Offset(-margin_old.Left, -margin_old.Top);
            layoutMargin = new Rect(layoutMargin.Left * scale, layoutMargin.Top * scale, Math.Abs(layoutMargin.Right * scale), Math.Abs(layoutMargin.Bottom * scale));

            layoutMargin.Offset(ltLeft + margin_new.Left, ltTop + margin_new.Top);
            initMapPos = layoutMargin;
          }
        }
      }

      for (int i = 0; i < 2; i++) // iterate once to calculate a close fit then again a bit different
      {
        // Sample Map ratio
        double ratio = dMapWidth / dMapHeight;

        // First scale out by width
        if (ratio * windowSize.Height > windowSize.Width)
        {
          w = windowSize.Width; // Ok, we've got full width, go for it
          h = w / ratio; // Height must have the same ratio
        }
        else
        {
          h = windowSize.Height; // We've got full height
          w = h * ratio; // Set the appropriate width based on ratio
        }

        // Now scale the same way paperHeight/paperWidth is scaled
        double w1 = w * dPaperWidth / dMapWidth * xTiles;
        double h1 = h * dPaperHeight / dMapHeight * yTiles;

        // Check if scaled paper size fits to the window. If it doesnt rescale and recalc
        // the sample map size
        if (w1 > windowSize.Width || h1 > windowSize.Height)
        {
          w1 /= windowSize.Width;
          h1 /= windowSize.Height;

          // Find max to scale and secure window bounds
          if (w1 < h1)
            w1 = h1;

          // Scale and recalc sizes
          if (w1 > 0)
          {
            w /= w1;
            h /= w1;
          }
        }

        // Bounds
        pageLayoutPos.Width = Math.Abs(Math.Floor(w));
        pageLayoutPos.Height = Math.Abs(Math.Floor(h));

        paperPos.Width = Math.Abs(Math.Floor(w) * dPaperWidth / dMapWidth);
        paperPos.Height = Math.Abs(Math.Floor(h) * dPaperHeight / dMapHeight);

        // A second pass runs only when the first result spills past the window. That pass swaps
        // the paper and map roles and seeds pageLayoutPos from the previous paperPos. After it,
        // dMapWidth and dMapHeight hold the original paper size, so the sample and margin scaling
        // below divide by that.
        if (i > 0 || !(pageLayoutPos.Right > windowSize.Width || paperPos.Right > windowSize.Width || pageLayoutPos.Bottom > windowSize.Height || paperPos.Bottom > windowSize.Height))
          break;

        Rect rScaled_PaperPos = new Rect(paperPos.X, paperPos.Y, Math.Abs(paperPos.Width), Math.Abs(paperPos.Height));
        paperPos = pageLayoutPos;
        pageLayoutPos = new Rect(Math.Round(rScaled_PaperPos.X), Math.Round(rScaled_PaperPos.Y), Math.Abs(Math.Round(rScaled_PaperPos.Width)), Math.Abs(Math.Round(rScaled_PaperPos.Height)));
        double tmp = dPaperWidth;
        dPaperWidth = dMapWidth;
        dMapWidth = tmp;
        tmp = dPaperHeight;
        dPaperHeight = dMapHeight;
        dMapHeight = tmp;

        // Run a second iteration for exact calculations
      }

      // In paper-sized mode the possibly rescaled initMapPos supplies true sizes. Otherwise
      // m_InitialMapElements' Right and Bottom fill the size slots, and margins scale the same
      // way.
      if (TileOptions == TilingOptions.ScaleToPaper)
        sampleMapPos = new Rect(Math.Floor(initMapPos.Left * w / dMapWidth),
                                Math.Floor(initMapPos.Top * h / dMapHeight),
                                Math.Abs(Math.Floor(initMapPos.Width * w / dMapWidth)),
                                Math.Abs(Math.Floor(initMapPos.Height * h / dMapHeight)));
      else
        sampleMapPos = new Rect(Math.Floor(m_InitialMapElements.Left * w / dMapWidth),
                                Math.Floor(m_InitialMapElements.Top * h / dMapHeight),
                                Math.Abs(Math.Floor(m_InitialMapElements.Right * w / dMapWidth)),
                                Math.Abs(Math.Floor(m_InitialMapElements.Bottom * h / dMapHeight)));

      // Margin is always calculated with the same ratio as Map E.g. Map is scaled by .5 so does margin
      marginPos = new Rect(Math.Floor(m_dMarginsLeft * w / dMapWidth),
                            Math.Floor(m_dMarginsTop * h / dMapHeight),
                            Math.Abs(Math.Floor(m_dMarginsRight * w / dMapWidth)),
                            Math.Abs(Math.Floor(m_dMarginsBottom * h / dMapHeight)));

    }

    #endregion
  }
}
