using System;

namespace ArcGIS.Desktop.Core
{
  /// <summary>An Excel workbook's children could not be read; the message is shown with its help topic.</summary>
  internal class ExcelException : Exception
  {
    public ExcelException(string message, string helpContextID = null) : base(message)
    {
      HelpContextID = helpContextID;
    }

    public string HelpContextID { get; }
  }

  /// <summary>An item's children could not be read; the message is shown to the user.</summary>
  internal class GetChildrenException : Exception
  {
    public GetChildrenException(string message, Exception innerException = null) : base(message, innerException) { }
  }
}
