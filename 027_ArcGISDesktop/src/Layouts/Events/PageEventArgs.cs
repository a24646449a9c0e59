using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Arguments for the PageChanged event.
  /// </summary>
  public class PageEventArgs : EventArgs
  {
    /// <summary>
    /// The current layout page.
    /// </summary>
    public CIMPage OldPage;

    /// <summary>
    /// The new layout page to use.
    /// </summary>
    public CIMPage NewPage;

    /// <summary>
    /// Default constructor
    /// </summary>
    public PageEventArgs() : base() { }

    /// <summary>
    /// Constructor for this class
    /// </summary>
    /// <param name="oldPage">Original layout page</param>
    /// <param name="newPage">New layout page</param>
    /// <remarks>
    /// Using this constructor could result in incorrect values being assigned to the <see cref="Layout"/> and by extension the <see cref="Report"/> properties as they default to the values of <see cref="LayoutView.Active"/>.
    /// Use the other constructor that takes the layoutView parameter for greater accuracy.
    /// </remarks>
    [Obsolete("Use the constructor that takes layout parameter.")]
    public PageEventArgs(CIMPage oldPage, CIMPage newPage)
    {
      // LayoutView.Active is null when no layout view is active, so Layout can be null here and
      // may not be the layout whose page changed.
      this.Layout = LayoutView.Active?.Layout;

      OldPage = oldPage;
      NewPage = newPage;
    }

    internal PageEventArgs(Layout layout, CIMPage oldPage, CIMPage newPage)
    {
      // The layout is passed in rather than read from the active view, so Layout and Report match
      // the layout that raised the event.
      this.Layout = layout;
      OldPage = oldPage;
      NewPage = newPage;
    }

    /// <summary>
    /// The layout associated with the page change event.
    /// </summary>
    public Layout Layout { get; private set; }

    /// <summary>
    /// Evaluated on each read, and null whenever Layout is null; it is never cached on the event.
    /// </summary>
    public ArcGIS.Desktop.Reports.Report Report => Layout?.FindReport();
  }
}
