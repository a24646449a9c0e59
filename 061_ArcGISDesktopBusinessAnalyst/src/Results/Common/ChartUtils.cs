/*
 * Loads chart themes from .ctx XML files in the install tree and picks the one that matches the
 * application's theme. Each theme is read once and kept in a static field, and a failed read
 * returns null, so the next access tries again.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Framework;
using System.IO;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  internal class ChartUtils
  {
    #region Themes
    private static ChartTheme _darkTheme = null;
    private static ChartTheme Dark
    {
      get
      {
        if (_darkTheme != null)
          return _darkTheme;

        _darkTheme = GetThemeFile("Dark.ctx");

        return _darkTheme;
      }
    }

    private static ChartTheme _lightTheme = null;
    private static ChartTheme Light
    {
      get
      {
        if (_lightTheme != null)
          return _lightTheme;

        _lightTheme = GetThemeFile("Light_BarChart.ctx");

        return _lightTheme;
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The folder is the parent of the executable's directory, so an executable in &lt;root&gt;\bin
    /// reads &lt;root&gt;\Resources\Charts\styles\PredefinedGallery\&lt;fileName&gt;. A missing
    /// file or any exception yields null.
    /// </summary>
    private static ChartTheme GetThemeFile(string fileName)
    {
      ChartTheme chartTheme = null;
      try
      {
        var aboveFolder = System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName));
        var themePath = System.IO.Path.Combine(aboveFolder.FullName, "Resources", "Charts", "styles", "PredefinedGallery", fileName);
        if (System.IO.File.Exists(themePath))
        {
          chartTheme = XmlUtil.DeserializeXML<ChartTheme>(File.ReadAllText(themePath), false);
        }
      }
      catch  { }

      return chartTheme;
    }

    #endregion

    internal static ChartTheme GetThemeDefault()
    {
      // Any application theme other than Dark uses the light bar-chart theme.
      return FrameworkApplication.ApplicationTheme != ApplicationTheme.Dark ? Light : Dark;
    }
  }
}
