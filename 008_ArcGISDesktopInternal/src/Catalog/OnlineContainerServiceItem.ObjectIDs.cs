/*
 * Loads the object IDs for this service item's Url into _oids, first from a cached JSON response
 * and, when that response has none, from a fresh uncached request.
 */
#region Using Statements

using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;

using ArcGIS.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal partial class OnlineContainerServiceItem : PortalItem, IItemManagement, IOnlineFetch
  {
    #region Public methods

    /// <summary>
    /// Returns false only when the uncached request finishes without throwing; it stays true if the
    /// cached response had IDs, was null, or either request threw.
    /// </summary>
    public bool GetOIDs()
    {
      bool useCache = true;

      try
      {
        var response = GetJSONResponse(Url, string.Empty, true, useCache);

        if (response != null && (response.ObjectIDs == null || response.ObjectIDs.Count == 0))
        {
          response = GetJSONResponse(Url, string.Empty, true, false);
          useCache = false;
        }
        if (response != null && response.ObjectIDs != null && response.ObjectIDs.Count > 0)
        {
          // When neither response carries any IDs, _oids keeps its previous value.
          _oids = response.ObjectIDs;
        }
      }
      catch (Exception)
      {
      }

      return useCache;
    }
    #endregion
  }
}
