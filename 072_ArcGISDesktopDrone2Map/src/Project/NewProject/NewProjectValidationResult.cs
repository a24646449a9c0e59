/*
 * Holds the projected envelope of the project images and derives from it the area in square
 * kilometres and whether that area exceeds a limit.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    internal class NewProjectValidationResult
    {
        /// <summary>
        /// Divisor applied to the envelope's area in its own units, which are square metres for the
        /// Web Mercator envelope the validator sets.
        /// </summary>
        private const double SquareMetersToSquareKilometers = 1e6;
        private const int MaxProjectAreaSquareKilometers = 500;

        private Envelope _projectEnvelope;
        internal Envelope ProjectEnvelope
        {
            get => _projectEnvelope;
            set => _projectEnvelope = value;
        }

        internal double ProjectAreaSquareKilometers
        {
            get
            {
                // With no envelope the area is 0, so the project is never reported as too large
                // for a non-negative limit.
                if (_projectEnvelope == null)
                    return 0;

                return _projectEnvelope.Area / SquareMetersToSquareKilometers;
            }
        }

        internal bool IsProjectLargerThanExpected
        {
            get
            {
                // The limit is read on each call through D2MRegistryUtils.GetDevIntValue under the
                // name NewProjectMaxArea, with 500 as the fallback. Example: an area of
                // 600,000,000 square metres gives 600, which is above 500.
                var maxProjectAreaSquareKilometers = D2MRegistryUtils.GetDevIntValue("NewProjectMaxArea", MaxProjectAreaSquareKilometers);
                return ProjectAreaSquareKilometers > maxProjectAreaSquareKilometers;
            }
        }
    }
}
