using System;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>Thrown by a contents node's <c>Validate</c> when its state is not consistent.</summary>
  public class TOCValidationException : Exception
  {
    public TOCValidationException(string message)
      : base(message)
    {
    }
  }
}
