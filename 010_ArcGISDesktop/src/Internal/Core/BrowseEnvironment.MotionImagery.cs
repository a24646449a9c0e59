using System;

namespace ArcGIS.Desktop.Internal.Core
{
  public partial class BrowseEnvironment
  {
    /// <summary>
    /// When set, whether a path the user chose counts as an existing file of the kind the browse
    /// asks for (for example a package of a given extension).
    /// </summary>
    public Func<string, bool> OutputFileExists { get; set; }
  }
}
