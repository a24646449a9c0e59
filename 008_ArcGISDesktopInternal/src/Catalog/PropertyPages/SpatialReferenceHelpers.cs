/*
 * Looks up a coordinate system through the spatial reference service and turns it into two
 * property sets for display: the geographic system's properties and those of the main (vertical or
 * projected) system. The factory-code overload first resolves the well-known text, then hands both
 * values to the overload that branches on the coordinate system category. All service calls run
 * inside QueuedTask.Run and the caller awaits the result. Exceptions are swallowed, so callers get
 * null entries in the tuple rather than a fault. A third method just runs the vertical query on
 * the queued task.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
    class SpatialReferenceHelpers
    {
        #region internal methods

        /// <summary>
        /// Get SpatialReference by WKId
        /// </summary>
        /// <param name="wkid"></param>
        /// <returns>
        /// Tuple with Item1 = Geographic property set, and Item2 = CoordinateSystemInterop property set
        /// </returns>
        internal static async Task<Tuple<INativePropertySet, INativePropertySet>> QuerySpatialReferenceAsync(int wkid)
        {
            var srService = ServiceManager.Find<ISpatialReferenceService>();

            // Fallback text used when the factory-code lookup throws; the category query below
            // then receives this resource string as its text.
            string wkt = PropertyPagesRes.UnknownCoordSys;
            try
            {
                //Get the wkt via WKID
                wkt = await QueuedTask.Run(() =>
                {
                    return srService.QuerySpatialReferenceFromFactoryCode(wkid);
                });
            }
            catch
            {
            }
            // The factory code is passed along with the resolved text, so the second overload sees
            // both even when the lookup failed.
            return await QuerySpatialReferenceAsync(wkid, wkt);
        }


        /// <summary>
        /// Get SpatialReference by WKT
        /// </summary>
        /// <param name="wkid"></param>
        /// <param name="wkt"></param>
        /// <returns>
        /// Tuple with Item1 = Geographic property set, and Item2 = CoordinateSystemInterop property set
        /// </returns>
        internal static async Task<Tuple<INativePropertySet, INativePropertySet>> QuerySpatialReferenceAsync(int wkid, string wkt)
        {
            var srService = ServiceManager.Find<ISpatialReferenceService>();

            // The whole branch runs in one queued task. If any call throws, the catch keeps
            // whichever property sets were filled before the failure.
            return await QueuedTask.Run(() =>
            {
                INativePropertySet geographicPropertySet = null;
                INativePropertySet coordinateSystemPropertySet = null;
                string formattedICSJsonStr = string.Empty;
                try
                {
                    IGeographicCoordinateSystemInterop geographicCoordinateSystemInterop = null;

                    //According to WKT output the right information.
                    var csCategories = srService.QueryCoordinateSystemCategory(wkid, wkt);
                    // A vertical system has no geographic part, so in this branch Item1 stays null
                    // and only Item2 is filled.
                    if (csCategories == CoordinateSystemCategories.VERTICAL)
                    {
                        IVerticalCoordinateSystemInterop verticalCoordinateSystemInterop = srService.QueryVerticalCoordinateSystemInfo(wkid, wkt);
                        if (verticalCoordinateSystemInterop != null)
                            coordinateSystemPropertySet = verticalCoordinateSystemInterop.GetProperties();
                    }
                    else if (csCategories == CoordinateSystemCategories.PROJECTED ||
                        csCategories == CoordinateSystemCategories.DERIVEDPROJECTED)
                    {
                        // Projected and derived projected systems fill both results. Item1 comes
                        // from the geographic system the projection is based on.
                        IProjectedCoordinateSystemInterop projectedCoordinateSystemInterop = srService.QueryProjectedCoordinateSystemInfo(wkid, wkt);
                        if (projectedCoordinateSystemInterop != null)
                        {
                            coordinateSystemPropertySet = projectedCoordinateSystemInterop.GetProperties();
                            geographicCoordinateSystemInterop = projectedCoordinateSystemInterop.GetGeographicCoordinateSystem();
                        }
                    }
                    else if (csCategories == CoordinateSystemCategories.IMAGE)
                    {
                        // Image systems are queried by text alone. The factory code is not used
                        // here.
                        IImageCoordinateSystemInterop imageCoordinateSystemInterop = srService.QueryImageCoordinateSystemInfo(wkt);
                        if (imageCoordinateSystemInterop != null)
                        {
                            formattedICSJsonStr = imageCoordinateSystemInterop.GetFormattedJsonString();

                            var coordinateSystemInterop = imageCoordinateSystemInterop.GetMapCoordinateSystem();
                            // If the map system is projected, both sets are filled as in the
                            // projected branch. If it is geographic, only Item1 is filled. Any
                            // other kind leaves both null, and the formatted JSON is then dropped.
                            if (coordinateSystemInterop is IProjectedCoordinateSystemInterop projectedCoordinateSystemInterop)
                            {
                                coordinateSystemPropertySet = projectedCoordinateSystemInterop.GetProperties();
                                geographicCoordinateSystemInterop = projectedCoordinateSystemInterop.GetGeographicCoordinateSystem();
                            }
                            else if (coordinateSystemInterop is IGeographicCoordinateSystemInterop geographicCoordinateSystemInterop1)
                                geographicCoordinateSystemInterop = geographicCoordinateSystemInterop1;
                        }
                    }
                    else
                    {
                        // Every remaining category, including geographic, is treated as a
                        // geographic system, so only Item1 is filled.
                        geographicCoordinateSystemInterop = srService.QueryGeographicCoordinateSystemInfo(wkid, wkt);
                    }

                    if (geographicCoordinateSystemInterop != null)
                        geographicPropertySet = geographicCoordinateSystemInterop.GetProperties();

                    // The image system's formatted JSON rides along on the geographic set under a
                    // fixed key. Readers of Item1 must look up that same key name.
                    if (!string.IsNullOrEmpty(formattedICSJsonStr))
                    {
                        if (geographicPropertySet != null)
                            geographicPropertySet.AddKeyValue("FormattedICSJsonStr", formattedICSJsonStr);
                    }
                }
                catch
                { }

                // Either item may be null, for example Item1 for a vertical system or both after
                // an exception.
                return new Tuple<INativePropertySet, INativePropertySet>(geographicPropertySet, coordinateSystemPropertySet);
            });
        }

        /// <summary>
        /// Unlike the methods above, this has no catch, so service exceptions reach the awaiting
        /// caller.
        /// </summary>
        internal static Task<IVerticalCoordinateSystemInterop> QueryVerticalCoordinateSystemInfoAsync(int factoryCode, string wkt)
        {
            var srService = ServiceManager.Find<ISpatialReferenceService>();

            return QueuedTask.Run(() =>
            {
                return srService.QueryVerticalCoordinateSystemInfo(factoryCode, wkt);
            });
        }

        #endregion internal methods
    }
}
