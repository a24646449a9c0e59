/*
 * Adapts a geoprocessing result to the generic response type, exposing its success state and its
 * messages.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.GP
{
    internal class GeoprocessingResponse : GenericD2MResponse
    {
        public readonly IGPResult GpResult;
        /// <summary>
        /// A null result counts as failure, and so does one that failed or was canceled.
        /// </summary>
        public override bool Success => GpResult != null && !GpResult.IsFailed && !GpResult.IsCanceled;

        /// <summary>
        /// This and Errors return null, not an empty sequence, when there is no result.
        /// </summary>
        public IEnumerable<IGPMessage> Messages => GpResult?.Messages;

        internal GeoprocessingResponse(IGPResult gpResult) 
        {
            GpResult = gpResult;

        }

        public IEnumerable<IGPMessage> Errors => GpResult?.ErrorMessages;
    }

}
