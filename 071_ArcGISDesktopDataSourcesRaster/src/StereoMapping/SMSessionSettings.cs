/*
 * Holds one stereo mapping session's state (stereo pair index, query and sort filters, extents,
 * cursor position, stereo separation and cursor settings) and converts it to and from a JSON
 * string. The constructor calls Reset, which restores the pair, query and point fields but leaves
 * the cursor appearance and Z fields at their initializers. FromStr deserializes the JSON, then
 * fills in null filter strings and null points and raises a cursor size below 1. Both conversions
 * pass exceptions to OrthoUtils.ProcessException and return an empty string or null instead of
 * throwing.
 */
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal class SMSessionSettings
  {
    #region Properties

    public string URI
    {
      get { return _uri; }
      // The URI can be set once: only the first non-blank value is kept. For example, setting "a"
      // and then "b" leaves "a", and Reset never clears it.
      set
      {
        if (String.IsNullOrWhiteSpace(_uri) && !String.IsNullOrWhiteSpace(value))
          _uri = value;
      }
    }

    public int CurrentPairIndex { get; set; } = 0;

    public string WhereClause { get; set; } = String.Empty;

    public string SortField { get; set; } = String.Empty;

    public string SortDirection { get; set; } = String.Empty;

    public string QueryExpression { get; set; } = String.Empty;

    public string SelectorViewerExtent { get; set; } = String.Empty;

    public string QueryGeometry { get; set; } = String.Empty;

    public double ModelDisplayResolutionRatio { get; set; } = 0.0f;

    public StPoint CursorPosition { get; set; } = new StPoint();

    public StPoint StereoSeperation { get; set; } = new StPoint();

    /// <summary>
    /// This has no initializer, so it starts null, and FromStr does not replace a null value.
    /// </summary>
    public string CursorColorXML { get; set; }

    public double CursorSize { get; set; } = 1.0f;

    public string CursorType { get; set; } = "XDot";

    public bool UseDefaultZDelta { get; set; } = true;

    public double CursorZDelta { get; set; } = 10.0f;

    public int CursorZDeltaUnitsPECode { get; set; } = -1;

    public double CursorZAccelerationFactor { get; set; } = 15;

    public double CursorZDecelerationFactor { get; set; } = 0.2;

    public bool CursorZScaleSync { get; set; } = false;

    #endregion

    #region Construction

    public SMSessionSettings()
    {
      Reset();
    }

    private string _uri = String.Empty;

    #endregion

    #region Methods

    /// <summary>
    /// Returns the pair index, the query fields and both points to their initial values, but keeps
    /// the URI and the cursor style and Z settings.
    /// </summary>
    public void Reset()
    {
      CurrentPairIndex = 0;

      WhereClause = String.Empty;
      SortField = String.Empty;
      SortDirection = String.Empty;
      QueryExpression = String.Empty;
      SelectorViewerExtent = String.Empty;
      QueryGeometry = String.Empty;

      ModelDisplayResolutionRatio = 0.0f;

      // A new StPoint is all NaN, so IsValid reports these points as unset until real coordinates
      // are assigned.
      CursorPosition = new StPoint();
      StereoSeperation = new StPoint();
    }

    #endregion

    #region Serialization Support

    public string ToStr()
    {
      try
      {
        return RFxEditorUtils.SerializeJSONObject(this);
      }
      catch (Exception ex)
      { OrthoUtils.ProcessException("SMSessionSettings", "ToStr", ex); }

      // An empty string means serialization failed.
      return String.Empty;
    }

    public static SMSessionSettings FromStr(string str)
    {
      SMSessionSettings sidat = null;

      try
      {
        sidat = RFxEditorUtils.DeserializeJSONObject<SMSessionSettings>(str);

        // Null strings become empty, so callers can use these filters without checking for null.
        sidat.WhereClause = sidat.WhereClause ?? String.Empty;
        sidat.SortField = sidat.SortField ?? String.Empty;
        sidat.SortDirection = sidat.SortDirection ?? String.Empty;
        sidat.QueryExpression = sidat.QueryExpression ?? String.Empty;
        sidat.SelectorViewerExtent = sidat.SelectorViewerExtent ?? String.Empty;
        sidat.QueryGeometry = sidat.QueryGeometry ?? String.Empty;

        if (sidat.CursorPosition == null)
          sidat.CursorPosition = new StPoint();

        if (sidat.StereoSeperation == null)
          sidat.StereoSeperation = new StPoint();

        // A size below 1 is raised to 1. For example, 0.5 becomes 1, while 1 or more is kept.
        if (sidat.CursorSize < 1)
          sidat.CursorSize = 1;

        return sidat;
      }
      catch (Exception ex)
      { OrthoUtils.ProcessException("SMSessionSettings", "FromStr", ex); }

      // Null means the string could not be parsed.
      return null;
    }

    #endregion
  }
}
