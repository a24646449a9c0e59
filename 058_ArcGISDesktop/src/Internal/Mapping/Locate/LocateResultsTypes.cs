using System;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  /// <summary>A candidate location as a row of a find provider's block of results.</summary>
  public class CandidateLocationViewModel
  {
  }

  /// <summary>Raised when a find provider's group of results is expanded or collapsed.</summary>
  public class GroupExpanderEventArgs : EventArgs
  {
  }

  /// <summary>The default symbol a layer symbol item starts from.</summary>
  public class DefaultSymbolItemInfo
  {
  }
}
