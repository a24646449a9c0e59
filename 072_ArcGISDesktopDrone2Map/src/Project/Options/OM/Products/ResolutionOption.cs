/*
 * Defines a fixed set of resolution choices, each with a display label, an id, a GSD multiplier
 * and a thermal-project flag, plus lookups by id or by multiplier. There are exactly two
 * instances, 1X and 4X, and lookups that match neither fall back to 1X.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products
{
    internal class ResolutionOption
    {
        protected ResolutionOption(string label, string id, double gsdMultiplier, bool isAllowedInThermal)
        {
            Id = id;
            Label = label;
            GsdMultiplier = gsdMultiplier;
            IsAllowedInThermalProject = isAllowedInThermal;
        }

        internal bool IsAllowedInThermalProject { get; private set; }

        internal double GsdMultiplier { get; }

        public string Label { get; }

        public string Id { get; }

        internal DenseMatchingQualityEnum	DenseMatchingQuality { get; }

        public static ResolutionOption Resolution1X { get; } =
            new ResolutionOption(OMProcessingOptionsResource.Resolution1x, "1X", 1.0, true);

        public static ResolutionOption Resolution4X { get; } =
            new ResolutionOption(OMProcessingOptionsResource.Resolution4x, "4X", 4, true);

        /// <summary>
        /// Static initializers run in textual order, so Default and Resolutions must stay below
        /// both instances or they would capture null.
        /// </summary>
        public static ResolutionOption Default { get; } = Resolution1X;

        public static readonly List<ResolutionOption> Resolutions = new List<ResolutionOption>()
        {
            Resolution1X,
            Resolution4X,
        };

        /// <summary>
        /// The id match ignores case under the invariant culture, so "4x" returns Resolution4X; a
        /// null or unknown id returns Default.
        /// </summary>
        public static ResolutionOption GetResolutionOptionForId(string id)
        {
            return Resolutions.FirstOrDefault(x => x.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase)) ??
                   Default;
        }

        /// <summary>
        /// Any multiplier of at least 4 maps to 4X, and anything smaller, including NaN, maps to
        /// 1X; for example, 2.5 gives 1X and 6 gives 4X.
        /// </summary>
        public static ResolutionOption GetResolutionOptionForGsdMultiplier(double gsdMultiplier)
        {
            if (gsdMultiplier >= Resolution4X.GsdMultiplier)
            {
                return Resolution4X;
            }

            return Resolution1X;
        }
    }
}
