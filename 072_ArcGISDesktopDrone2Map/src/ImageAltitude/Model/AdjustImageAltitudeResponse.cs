/*
 * Carries the outcome of an image altitude adjustment: the images that were adjusted, those that
 * were not, and the Success, Cancelled and ZError flags.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.ImageAltitude.Model
{
    internal class AdjustImageAltitudeResponse
    {
        public List<ProjectImageInfo> UnadjustedImages { get; private set; }
        public List<ProjectImageInfo> AdjustedImages { get; private set; }
        public bool Cancelled { get; private set; }
        public bool ZError { get; private set; }
        public bool Success { get; private set; }

        /// <summary>
        /// Every argument is optional, so a bare call yields a failed response with both flags
        /// clear and two empty lists. Success is taken only from its argument, never from the
        /// lists.
        /// </summary>
        public AdjustImageAltitudeResponse(List<ProjectImageInfo> adjustedImages = null, List<ProjectImageInfo> unadjustedImages = null, bool success = false, bool cancelled = false, bool zerror = false)
        {
            // Null lists become new empty ones, so callers can iterate both without checking for
            // null.
            AdjustedImages = adjustedImages != null ? adjustedImages : new List<ProjectImageInfo>();
            UnadjustedImages = unadjustedImages != null ? unadjustedImages : new List<ProjectImageInfo>();
            Success = success;
            Cancelled = cancelled;
            ZError = zerror;
        }
    }
}
