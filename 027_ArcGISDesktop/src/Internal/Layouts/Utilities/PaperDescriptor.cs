using System.Text;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Describes one paper size for the page gallery: dimensions in its own units, a caption, a
  /// localized description, an optional thumbnail and an orientation.
  /// </summary>
  internal partial class PaperDescriptor : PropertyChangedBase
  {
    public PaperDescriptor(string caption, string description, PaperSizes paperID,
                           double width, double height,
                           bool bLandscape,
                           LinearUnit units,
                           string group,
                           bool bThumbnail)
    {
      this.Caption = caption;
      // A null description is built from the size and units; an empty one is kept as given.
      this.Description = description ?? CreateDescription(width, height, units);
      this.PaperID = paperID;
      this.Width = width;
      this.Height = height;
      // Landscape is set after Width and Height, and its setter may swap them so they agree with
      // the requested orientation.
      this.Landscape = bLandscape;
      this.Units = units;
      //bLandscape is here to support screens
      this.Group = group;
      if (bThumbnail)
      {
        //we want inches to create the thumbnail.
        var inches = PageUtil.Inches;
        // Thumbnails are sized from inches whatever the paper's units, so pages in different units
        // draw at consistent proportions.
        var thumbWidth =  PageUtil.Convert(this.Width, units, inches);
        var thumbHeight= PageUtil.Convert(this.Height, units, inches);
        this.Thumbnail = ImageUtil.CreatePageIcon(64, 48, thumbWidth, thumbHeight);
      }
    }
    protected string _description;

    protected virtual string CreateDescription(double width, double height, LinearUnit units)
    {
      String widthString = width.ToString(CultureInfo.CurrentCulture);
      String heightString = height.ToString(CultureInfo.CurrentCulture);
      if (String.IsNullOrEmpty(widthString) || String.IsNullOrEmpty(heightString))
      {
        return "";
      }

      string symbol;
      // Inches use their own format and symbol; every other unit takes the abbreviation of its
      // page display unit.
      if (units.WKID == 109008) // inches
      {
        //special case inches - as ""
        return String.Format(Resources.PageSizeFormatInches, widthString, Resources.SymbolInches, heightString, Resources.SymbolInches);
      }
      
      var env = Core.DisplayUnitEnvironment.GetEnvironment;
      symbol = env.GetDisplayUnit(units.WKID, Core.DisplayUnitType.Page)?.AbbreviationName;

      // Units with no page display unit or abbreviation get an empty description instead of a
      // malformed one.
      if (String.IsNullOrEmpty(symbol))
      {
        return "";
      }
      return String.Format(Resources.PageSizeFormat, widthString, symbol, heightString, symbol);
    }

    public virtual PaperDescriptor Clone()
    {
      // The shallow copy shares Units and the thumbnail image with the original.
      return base.MemberwiseClone() as PaperDescriptor;
    }


    private System.Windows.Media.ImageSource _thumbnail = null;
    private bool _landscape;

    public string Caption { get; set; }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        NotifyPropertyChanged(nameof(Description));
      }
    }

    public PaperSizes PaperID { get; set; }

    /// <summary>
    /// width of the page
    /// </summary>
    public double Width { get; set; }

    /// <summary>
    /// height of the page
    /// </summary>
    public double Height { get; set; }

    public LinearUnit Units { get; set; }

    public ImageSource Thumbnail
    {
      get
      {
        return _thumbnail;
      }
      private set
      {
        // The thumbnail is stored as a concurrent read-only image, so a null value cannot be
        // assigned.
        _thumbnail = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetConcurrentReadOnlyImage(value);
      }
    }

    /// <summary>
    /// used by page gallary
    /// </summary>
    public string Group { get; set; }

    public override string ToString()
    {
      return Caption;
    }

    /// <summary>
    /// determines whether the paper descriptor is in Landscape or Portrait.
    /// Setting to true or false will call <see cref="PageUtil.InferOrientation"/> to determine 
    /// the orientation and switch the page's metrics if necessary.
    /// </summary>
    public bool Landscape
    {
      get
      {
        return _landscape;
      }
      set
      {
        _landscape = value;
        var orientation = _landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
        //setting the orientation will ensure the width and height are 
        //set correctly based on the orientation 
        if (PageUtil.InferOrientation(Width, Height) == orientation)
        {
          return; //set already
        }
        //invert the width and height of the paper
        var width = Width;
        Width = Height;
        Height = width;
      }
    }

    /// <summary>
    /// create a CIMPage and run on the CIM thread
    /// </summary>
    /// <returns></returns>
    public Task<CIMPage> ToPageAsync()
    {
      return QueuedTask.Run(() =>
                             {
                               return ToPage();
                             });
    }

    public CIMPage ToPage()
    {
      // Throws unless called on the CIM thread; ToPageAsync is the entry point from other threads.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      CIMPage page = new CIMPage();
      try
      {
        page.Width = Width;
        page.Height = Height;
        page.Units = Units == null ? null : CIMGeomertyHelper.ToCoreUnit(Units) as ArcGIS.Core.Geometry.LinearUnit;
      }
      catch (Exception)
      {
        // Any failure while filling the page yields null rather than an exception.
        page = null;
      }
      return page;
    }
  }
}
