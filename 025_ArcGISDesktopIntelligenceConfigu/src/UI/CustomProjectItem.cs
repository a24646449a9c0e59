/*
 * Wraps a project template file path. FileName takes the text after the last backslash and removes
 * ".aptx", and DisplayName then turns underscores into spaces.
 */
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
  internal sealed class CustomProjectItem
  {
    public string FullPath { get; }

    public string DisplayName => this.FileName?.Replace("_", " ");

    /// <summary>
    /// For example, "C:\t\My_Proj.aptx" gives "My_Proj", and DisplayName gives "My Proj". A null
    /// FullPath throws here, and every ".aptx" in the name is removed, not only a trailing one.
    /// </summary>
    public string FileName => this.FullPath.Split(new[] { @"\" }, System.StringSplitOptions.None)
                                       .LastOrDefault()?
                                       .Replace(".aptx", "");

    public CustomProjectItem(string fullPath)
    {
      this.FullPath = fullPath;
    }
  }
}
