using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The levels of detail of a tiling scheme: the map scale of each level, from the first level.
    /// </summary>
    internal class LodInfo
    {
        internal LodInfo(IReadOnlyList<double> scales)
        {
            Scales = scales ?? new List<double>();
        }

        public IReadOnlyList<double> Scales { get; }

        public int MinLevel => 0;

        public int MaxLevel => Scales.Count - 1;

        /// <summary>
        /// The scale of the level; a level outside the scheme is taken as its nearest level.
        /// </summary>
        public double GetScaleForLevel(int level)
        {
            if (Scales.Count == 0)
                return 0;
            return Scales[level < 0 ? 0 : level > MaxLevel ? MaxLevel : level];
        }
    }
}
