/*
 * Defines two serializable geodatabase exceptions whose messages begin with a fixed sentence,
 * optionally followed by " - " and caller-supplied detail. The not-found exception can also wrap
 * an inner exception. The partial util class declared here adds no members.
 */
using System;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data
{
  internal sealed partial class GeodatabaseExceptionUtil
  {
  }
}

namespace ArcGIS.Core.Data
{
  [Serializable]
  public class GeodatabaseAttachmentNotEnabledException : GeodatabaseException
  {
    private const string ErrorMessage = "The feature class or table needs to have attachment creation enabled first.";

    public GeodatabaseAttachmentNotEnabledException()
      : base("The feature class or table needs to have attachment creation enabled first.")
    {
    }

    /// <summary>
    /// For example, auxErrorMessage "table locked" yields the fixed sentence followed by " - table
    /// locked"; a null detail leaves the text after the dash empty.
    /// </summary>
    public GeodatabaseAttachmentNotEnabledException(string auxErrorMessage)
      : base(string.Format("{0} - {1}", (object) "The feature class or table needs to have attachment creation enabled first.", (object) auxErrorMessage))
    {
    }
  }

  [Serializable]
  public class GeodatabaseNotFoundOrOpenedException : GeodatabaseException
  {
    private const string ErrorMessage = "Cannot find or open the specified geodatabase or data store.";

    public GeodatabaseNotFoundOrOpenedException()
      : base("Cannot find or open the specified geodatabase or data store.")
    {
    }

    public GeodatabaseNotFoundOrOpenedException(string auxErrorMessage)
      : base(string.Format("{0} - {1}", (object) "Cannot find or open the specified geodatabase or data store.", (object) auxErrorMessage))
    {
    }

    /// <summary>
    /// Keeps the fixed message and hands innerException to the base, preserving the underlying
    /// failure.
    /// </summary>
    public GeodatabaseNotFoundOrOpenedException(Exception innerException)
      : base("Cannot find or open the specified geodatabase or data store.", innerException)
    {
    }
  }
}
